/*
 * Builds every scene's object hierarchy in code and registers each builder with Host under its
 * scene name. Level creates what the three playable scenes share and returns the GameManager; each
 * scene then fills that manager's Respawners and SceneObjects. Start and GameOver build their few
 * objects directly. The helpers at the end build on one another: Ui adds a RectTransform to Make,
 * Button and Prefab build on Ui, and Npc, Collectable and Door build on Make.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as Unity's scene files would hold them. Load them through the host
/// (Host.LoadFirstScene or SceneManager.LoadScene), so that every object exists before Awake.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The names of the inventory images built under UIInventoryPrefabs. Each index becomes a
    /// two-digit prefix on the image's holder, e.g. index 3 gives "03_Mask".
    /// </summary>
    private static readonly string[] Items =
    {
        "Pig", "Thermometer", "Map", "Mask", "Potion", "Rose", "Fire", "PowerUp", "Hydria", "HydriaCracked",
        "HydriaFilled", "Ship", "TreeItem", "Shield1", "Shield2", "Shield3"
    };

    /// <summary>
    /// These names are the ones loads are called with, e.g. "0_Start" from Program.
    /// </summary>
    public static void RegisterAll()
    {
        Host.RegisterScene("0_Start", Start);
        Host.RegisterScene("1_Intro", Intro);
        Host.RegisterScene("2_House", House);
        Host.RegisterScene("3_Market", Market);
        Host.RegisterScene("GameOver", GameOver);
    }

    public static void Start()
    {
        Make("OnApplicationStart", null, 0, 0, typeof(OnApplicationStart));
    }

    public static void Intro()
    {
        var gm = Level();
        Npc("Adviser", 3, false, true);
        // The door to the house stands at x 8 and the door to the market at x -8. SceneObjects is
        // set to an empty array rather than left null.
        gm.Respawners = new Respawner[] { Door("1_Intro", "2_House", 8), Door("1_Intro", "3_Market", -8) };
        gm.SceneObjects = new GameObject[0];
    }

    public static void House()
    {
        var gm = Level();
        Npc("Spartess", 2, true, false);
        Npc("Father", -2, false, true);
        // The bed's Sleep also serves as the first Respawner below. Its trigger collider lets
        // "enter Bed" reach it.
        var bed = Make("Bed", null, 6, 3, typeof(Sleep), typeof(Collider2D));
        var breakfast = Make("Breakfast", null, -4, 0);
        // The food sits inside Breakfast, which is switched off after it is filled, so both stay
        // hidden until Breakfast is activated. The elixir, bath and blackout are likewise built
        // inactive.
        Collectable<CollectableToSatiation>("BreakfastFood", breakfast.transform, 0, 0).SatitionValue = 2;
        breakfast.SetActive(false);
        var elixir = Collectable<CollectableToHeal>("Elixir", null, 6, 4);
        elixir.HealingValue = 2;
        elixir.gameObject.SetActive(false);
        var pig = Make("Pig", null, -5, 0, typeof(SpriteRenderer));
        var thermometer = Collectable<CollectThermometer>("Thermometer", null, 4, 4);
        thermometer.AtHouse = true;
        var bath = Make("Bath Water", null, 8, 4, typeof(TakeBath), typeof(Collider2D));
        bath.SetActive(false);
        // The blackout's clip ends with the event that wakes the player.
        var blackout = Ui("Blackout", null, 540, 960, typeof(Image), typeof(Animator), typeof(BlackoutController),
            typeof(GainHeartAtSleep));
        // Pairs the "Play" trigger, which BlackoutController.Play sets, with the
        // WakeUpPlayerWithHeart event that GainHeartAtSleep on the same object handles.
        blackout.GetComponent<Animator>().AddTriggerEvent("Play", "WakeUpPlayerWithHeart", 3);
        blackout.SetActive(false);
        // The house title that Program's report lists while its text is visible.
        Ui("LevelText", null, 540, 1500, typeof(Text), typeof(HouseLevelTextLoader)).GetComponent<Text>().text = "Home";
        // Either the bed or the door back to the intro can place the player.
        gm.Respawners = new Respawner[] { bed.GetComponent<Sleep>(), Door("2_House", "1_Intro", -8) };
        // The GameManager is given this scene's objects, inactive ones included.
        gm.SceneObjects = new[] { elixir.gameObject, pig, thermometer.gameObject, breakfast, bath, blackout };
    }

    public static void Market()
    {
        var gm = Level();
        // Npc returns the talking child, so its parent is the PigStall object itself, which then
        // also gets the StallPricer.
        var stall = Npc("PigStall", 4, false, false).transform.parent;
        stall.gameObject.AddComponent<StallPricer>();
        // The pig hangs one unit above the stall, with a Price of 3.
        var pig = Collectable<CollectableToInventory>("Pig", stall, 0, 1);
        pig.Price = 3;
        // Five coins stand at x -1 to -5, named Coin1 to Coin5, so "enter Coin3" touches the one
        // at x -3.
        for (var i = 1; i <= 5; i++)
        {
            Collectable<Coin>("Coin" + i, null, -i, 0);
        }
        gm.Respawners = new Respawner[] { Door("3_Market", "1_Intro", -8) };
        gm.SceneObjects = new[] { pig.gameObject };
    }

    public static void GameOver()
    {
        // This scene has no Level, so it needs its own EventSystem. Its only button calls
        // GameOverManager.Continue.
        Make("EventSystem", null, 0, 0, typeof(EventSystem));
        var manager = Make("GameOverManager", null, 0, 0, typeof(GameOverManager)).GetComponent<GameOverManager>();
        manager.PlayAgainButton = Button("PlayAgainButton", manager.transform, manager.Continue);
    }

    /// <summary>
    /// What every level holds: the camera, the player, the HUD with the inventory and the pause
    /// menu, the touch controls, the event system and the managers. The scene sets the returned
    /// manager's Respawners and SceneObjects.
    /// </summary>
    public static GameManager Level()
    {
        var camera = Make("Main Camera", null, 0, 0, typeof(Camera), typeof(Animator));
        camera.tag = "MainCamera";
        var player = Make("Player", null, 0, 0, typeof(CharacterController2D), typeof(Tick), typeof(Rigidbody2D),
            typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer), typeof(Collider2D));
        // The tag lets Program.Contact and FindGameObjectWithTag callers find the player.
        player.tag = "Player";
        player.GetComponent<CharacterController2D>().PlaceItemSFX = new AudioClip();
        Make("MobileInput", null, 0, 0).tag = "GameController";
        Make("EventSystem", null, 0, 0, typeof(EventSystem));

        // UI positions are screen pixels, as on an overlay canvas.
        var hud = Ui("HUD", null, 0, 0).transform;
        // The virus count shares its spot with UIVirus. The report shows one or the other,
        // depending on whether UIVirus is active.
        var virusCount = Ui("UIVirusCount", hud, 100, 1710);
        var items = Ui("UIInventoryImages", hud, 980, 1850);
        var prefabs = Ui("UIInventoryPrefabs", hud, 0, 0);
        for (var i = 0; i < Items.Length; i++)
        {
            // Each image sits in a holder named by its index, e.g. "04_Potion" holding "Potion".
            Ui(Items[i], Ui($"{i:00}_{Items[i]}", prefabs.transform, 0, 0).transform, 0, 0, typeof(Image));
        }
        // Switched off so the images stay out of sight and out of FindObjectsOfType, which Program
        // uses to find things by name.
        prefabs.SetActive(false);

        var menu = Ui("PauseMenu", hud, 540, 960, typeof(PauseManager));
        ((RectTransform)menu.transform).sizeDelta = new Vector2(1080, 1920);
        var pause = menu.GetComponent<PauseManager>();
        Button("ResumeButton", menu.transform, pause.Play);
        Button("MapButton", menu.transform, pause.ShowMap);
        Button("QuitButton", menu.transform, pause.Quit);
        Button("BackButton", menu.transform, pause.Pause);
        var map = Ui("MapImage", menu.transform, 0, 0, typeof(Image)).GetComponent<Image>();
        // The map is twice the menu's size in each direction.
        map.preferredWidth = 2160;
        map.preferredHeight = 3840;
        var arrows = Ui("Arrows", menu.transform, 0, 0).transform;
        // Each arrow image sits inside a holder named for its direction, e.g. Up holding ArrowUp.
        foreach (var direction in new[] { "Up", "Right", "Down", "Left" })
        {
            Ui("Arrow" + direction, Ui(direction, arrows, 0, 0).transform, 0, 0, typeof(Image));
        }

        // All four managers share one object. Its Analytics becomes Analytics.Instance in Awake if
        // no instance is set yet.
        var manager = Make("GameManager", null, 0, 0, typeof(GameManager), typeof(GameStateManager),
            typeof(Inventory), typeof(Analytics));
        var gm = manager.GetComponent<GameManager>();
        gm.InitialHealth = 6;
        gm.InitialSatiation = 8;
        gm.InitialVirus = 2;
        gm.UICoins = Ui("UICoins", hud, 100, 1850, typeof(Text)).GetComponent<Text>();
        gm.UIHealth = Ui("UIHealth", hud, 300, 1850, typeof(Animator));
        // The icon templates are made through Host.Prefab instead of being placed in the HUD.
        gm.UIHealthImage = Prefab("Heart", typeof(Image), typeof(Animator));
        gm.UISatiation = Ui("UISatiation", hud, 300, 1780, typeof(Animator));
        gm.UISatiationImage = Prefab("Food", typeof(Image));
        gm.UIVirus = Ui("UIVirus", hud, 100, 1710);
        gm.UIVirusImage = Prefab("Virus", typeof(Image));
        gm.UIVirusCount = virusCount;
        gm.UIVirusCountText = Ui("UIVirusCountText", virusCount.transform, 0, 0, typeof(Text)).GetComponent<Text>();
        // The bed image sits 60 pixels to the right of the count text.
        gm.UIVirusCountBed = Ui("UIVirusCountBed", virusCount.transform, 60, 0, typeof(Image));
        gm.PauseManager = pause;
        var inventory = manager.GetComponent<Inventory>();
        inventory.UIInventoryImages = items.transform;
        inventory.UIInventoryPrefabs = prefabs;
        return gm;
    }

    /// <summary>
    /// An NPC: the parent holds Character, the child "Talk" the talking trigger and the speech
    /// bubble with its Text.
    /// </summary>
    public static CharacterTalkingBehavior Npc(string name, float x, bool isSpartess, bool isAdviser)
    {
        // The NPC stands at height 0 at the given x, and the role flags go to its Character.
        var npc = Make(name, null, x, 0, typeof(Character), typeof(Animator), typeof(SpriteRenderer));
        var character = npc.GetComponent<Character>();
        character.IsSpartess = isSpartess;
        character.IsAdviser = isAdviser;
        var talk = Make("Talk", npc.transform, 0, 0, typeof(CharacterTalkingBehavior), typeof(Collider2D))
            .GetComponent<CharacterTalkingBehavior>();
        // The bubble floats 2 units above the talker. Program's report reads its Text whenever the
        // bubble is active in the hierarchy.
        talk.SpeechBubble = Make("SpeechBubble", talk.transform, 0, 2);
        Make("Text", talk.SpeechBubble.transform, 0, 0, typeof(Text));
        return talk;
    }

    /// <summary>
    /// A pickup with its animator; the collect clip's event "OnCollected" starts the flight.
    /// </summary>
    public static T Collectable<T>(string name, Transform parent, float x, float y) where T : Collectable
    {
        // Make turns the collider into a trigger, so "enter NAME" can reach every collectable.
        var item = Make(name, parent, x, y, typeof(T), typeof(Animator), typeof(SpriteRenderer), typeof(Collider2D));
        item.GetComponent<Animator>().AddTriggerEvent("OnCollected", "StartMoving", 0.3f);
        return item.GetComponent<T>();
    }

    public static ChangeSceneOnCollide Door(string here, string there, float x)
    {
        // The name pairs with the return door in the other scene. For example, Door("1_Intro",
        // "2_House", 8) is named From_1_Intro_to_2_House; ChangeSceneOnCollide inverts that to
        // From_2_House_to_1_Intro, the house's door back.
        var door = Make($"From_{here}_to_{there}", null, x, 0, typeof(ChangeSceneOnCollide), typeof(Collider2D))
            .GetComponent<ChangeSceneOnCollide>();
        door.TargetLevel = there;
        return door;
    }

    /// <summary>
    /// A new object; a Collider2D among the components is a trigger.
    /// </summary>
    public static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
    {
        var go = new GameObject(name, components);
        // With worldPositionStays false, the local position set next is what counts. A null parent
        // leaves the object at the root, where x and y are world coordinates.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        var collider = go.GetComponent<Collider2D>();
        if (collider != null)
        {
            // Every collider built here is a trigger, the player's and the talk zones included, so
            // contacts arrive as trigger messages.
            collider.isTrigger = true;
        }
        return go;
    }

    /// <summary>
    /// A UI object, with a RectTransform.
    /// </summary>
    public static GameObject Ui(string name, Transform parent, float x, float y, params Type[] components)
    {
        var types = new Type[components.Length + 1];
        // Listing RectTransform makes the new object's transform a RectTransform, which the
        // PauseMenu cast in Level relies on.
        types[0] = typeof(RectTransform);
        components.CopyTo(types, 1);
        return Make(name, parent, x, y, types);
    }

    private static GameObject Prefab(string name, params Type[] components)
    {
        // Host.Prefab receives the builder itself rather than a built object.
        return Host.Prefab(() => Ui(name, null, 0, 0, components));
    }

    private static Button Button(string name, Transform parent, UnityAction click)
    {
        var button = Ui(name, parent, 0, 0, typeof(Button)).GetComponent<Button>();
        // The added listener is what Program's click command invokes.
        button.onClick.AddListener(click);
        return button;
    }
}
