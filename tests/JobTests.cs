/*
 * Play-through tests load the example's scenes through a host, step frames and time with
 * Host.Frame and Host.Run, and then check chapter, HUD, inventory, saved prefs and positions.
 * PlayTest sets up every test the same way. It registers the scenes, clears the analytics log, and
 * writes the starting chapter into the "State" pref before a scene loads, so the game reads it as
 * a saved game. Enter stands in for physics contact by sending trigger or collision messages in
 * both directions between the player's collider and the target's. Said, Shown and SceneObject read
 * a speech bubble, count the active HUD icons and fetch scene objects for the assertions.
 */
using System.Linq;
using CharacterInfectingBehavior;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;

// Tests that play the example's scenes as the host does.
public abstract class PlayTest : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts with the scenes registered
    /// and an empty analytics log.
    /// </summary>
    protected PlayTest()
    {
        Scenes.RegisterAll();
        AnalyticsEvent.Sent.Clear();
    }

    /// <summary>
    /// The player is looked up by tag on every access rather than cached, so it still resolves
    /// after a test loads another scene.
    /// </summary>
    protected static CharacterController2D Player =>
        GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController2D>();
    protected static GameManager Gm => GameManager.Instance;
    protected static string Chapter => GameStateManager.Instance.Current.Name;
    protected static string Scene => SceneManager.GetActiveScene().name;

    // Loads the scene as a saved game at that chapter would.
    protected static void Play(string scene, string chapter = "Intro")
    {
        // The chapter is written before the load because the game reads "State" while the scene
        // starts. RuleTests show that an unknown name falls back to "Intro".
        PlayerPrefs.SetString("State", chapter);
        Host.LoadFirstScene(scene);
    }

    /// <summary>
    /// First throws when no component of type T has the name, so a missing object fails the test at
    /// lookup. If two objects share the name, the first one found wins.
    /// </summary>
    protected static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().First(c => c.name == name);

    // The player meets the named object (its collider or its first child's), as the host delivers it.
    protected static void Enter(string name, bool collision = false)
    {
        // GetComponentInChildren checks the object itself before its children, so a collider on
        // the named object takes precedence.
        var target = Find<Transform>(name).GetComponentInChildren<Collider2D>();
        var player = Player.GetComponent<Collider2D>();
        // The message goes to both sides, target first, so scripts on either the player or the
        // object react to the one meeting.
        if (collision)
        {
            // Each side's Collision2D names the other side's collider, as a real contact between
            // the two would.
            target.SendMessage("OnCollisionEnter2D", new Collision2D(player));
            player.SendMessage("OnCollisionEnter2D", new Collision2D(target));
        }
        else
        {
            target.SendMessage("OnTriggerEnter2D", player);
            player.SendMessage("OnTriggerEnter2D", target);
        }
    }

    // The line the NPC's bubble shows, or null.
    protected static string Said(string npc)
    {
        var talk = Find<Transform>(npc).GetComponentInChildren<CharacterTalkingBehavior>();
        // Returns null once the bubble is hidden, which lets tests assert that a line has ended.
        return talk.SpeechBubble.activeSelf ? talk.SpeechBubble.GetComponentInChildren<Text>().text : null;
    }

    /// <summary>
    /// Counts the active children of a HUD bar, so a player with 5 health shows 5 heart icons.
    /// </summary>
    protected static int Shown(GameObject bar) =>
        Enumerable.Range(0, bar.transform.childCount).Count(i => bar.transform.GetChild(i).gameObject.activeSelf);

    /// <summary>
    /// Returns null when the game manager does not find the name.
    /// </summary>
    protected static GameObject SceneObject(string name) => Gm.FindSceneObject(name, out var go) ? go : null;
}

public class JobTests : PlayTest
{
    /// <summary>
    /// Without a save, 0_Start leads to 1_Intro with 0 coins, an empty inventory and chapter Intro.
    /// With a save, it resumes 2_House with 4 coins, the Map and ReadyForBreakfast.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Start_LoadsTheSavedSceneAndState(bool saved)
    {
        if (saved)
        {
            Play("2_House", "ReadyForBreakfast");
            Inventory.Instance.TryToAdd("Map");
            Player.coins = 4;
            Gm.SaveGameSate();
            // The host is reset after saving, so only the saved prefs carry state into the second
            // start.
            Host.Reset();
        }

        Host.LoadFirstScene("0_Start");
        // One frame lets 0_Start hand over to the scene it chooses.
        Host.Frame();

        Assert.Equal(saved ? "2_House" : "1_Intro", Scene);
        Assert.Equal(saved ? "4" : "0", Gm.UICoins.text);
        Assert.Equal(6, Shown(Gm.UIHealth));
        Assert.Equal(saved ? "[1] Map" : "[0] ", Inventory.Instance.Describe());
        Assert.Equal(saved ? "ReadyForBreakfast" : "Intro", Chapter);
        // Breakfast is only checked on the saved path, where the chapter is ReadyForBreakfast.
        Assert.True(!saved || SceneObject("Breakfast").activeSelf);
    }

    [Fact]
    public void Talk_FacesThePlayerAndShowsTheLineForItsTime()
    {
        Play("2_House");
        var finished = 0;
        var talk = Find<Transform>("Spartess").GetComponentInChildren<CharacterTalkingBehavior>();
        // A fresh event holds only this test's listener, so finished counts just the end of this
        // line.
        talk.OnFinishedTalking = new UnityEngine.Events.UnityEvent();
        talk.OnFinishedTalking.AddListener(() => finished++);

        Enter("Spartess");

        Assert.StartsWith("You don't look well.", Said("Spartess"));
        Assert.True(Find<SpriteRenderer>("Spartess").flipX);
        Assert.True(SceneObject("Elixir").activeSelf);
        // The line is still shown at 12.9 s and gone by 13.1 s, and the finished event fires
        // exactly once.
        Host.Run(12.9f);
        Assert.NotNull(Said("Spartess"));
        Host.Run(0.2f);
        Assert.Null(Said("Spartess"));
        Assert.Equal(1, finished);
    }

    [Fact]
    public void Story_AdvancesThroughTalkSleepItemsAndDoors()
    {
        // Starting at FindFood with the Pig held, talking to Spartess hands the pig over, which
        // leaves the inventory and appears in the house. Sleeping and talking again reach
        // ReadyForBreakfast, and eating breakfast reaches ReadyForTheOracle with satiation 10.
        Play("2_House", "FindFood");
        Inventory.Instance.TryToAdd("Pig");

        Enter("Spartess");
        Assert.Equal("GotoSleepAfterFood", Chapter);
        Assert.False(Inventory.Instance.Contains("Pig"));
        Assert.True(SceneObject("Pig").activeSelf);
        Enter("Bed");
        Assert.Equal("SleepingAfterFood", Chapter);
        Host.Run(3.1f);
        Enter("Spartess");
        Assert.Equal("ReadyForBreakfast", Chapter);
        Host.Frame();
        Enter("BreakfastFood");
        Host.Run(1);
        Assert.Equal("ReadyForTheOracle", Chapter);
        Assert.Equal(10, Player.satiation);
        // Going through a door changes the scene but keeps the chapter.
        Enter("From_2_House_to_1_Intro");
        Host.Frame();

        Assert.Equal("1_Intro", Scene);
        Assert.Equal("ReadyForTheOracle", Chapter);
    }

    [Fact]
    public void Sleep_PassesTheDaySavesAndWakesWithAHeart()
    {
        Play("2_House", "GotoSleepAfterFood");
        // One heal counted before bed does not reduce the next day's quota, which is 13 again
        // after sleeping.
        InfectedNpcManager.Instance.CountHealed("4_Town/Sick");

        Enter("Bed");

        Assert.Equal(2, Gm.CurrentDay);
        Assert.Equal(13, InfectedNpcManager.Instance.InfectedNpcToHeal);
        Assert.Equal(2, PlayerState.Read().CurrentDay);
        // The continue copy of the chapter shows that going to bed also saves a continue point.
        Assert.Equal("SleepingAfterFood", GameStateManager.Output("CONTINUE_"));
        Assert.False(Player.CanMove);
        Assert.True(SceneObject("Blackout").activeSelf);
        Host.Run(3.1f);
        Assert.True(Player.CanMove);
        // The player starts with 6 hearts (see the Start test), so waking adds one to reach 7.
        Assert.Equal(7, Player.health);

        // After a host reset, a fresh start from 0_Start shows the "Day 2" title fading toward
        // full alpha within 3.6 s.
        Host.Reset();
        Host.LoadFirstScene("0_Start");
        Host.Run(3.6f);
        var title = Find<Text>("LevelText");
        Assert.Equal("Day 2", title.text);
        Assert.Equal(1, title.TargetAlpha);
    }

    [Fact]
    public void Vitals_TickHurtsAndTheHudFollows()
    {
        Play("1_Intro");
        // Ten viruses make one tick cost a heart (6 to 5) and fill all ten virus icons. The first
        // heart's animator also speeds up to 3.5.
        Player.viruses = 10;

        Player.GetComponent<Tick>().Execute();

        Assert.Equal(5, Player.health);
        Assert.Equal(5, Shown(Gm.UIHealth));
        Assert.Equal(10, Shown(Gm.UIVirus));
        Assert.Equal(3.5f, Gm.UIHealth.transform.GetChild(0).GetComponent<Animator>().speed);
        // NearDeath cuts the HUD to one heart and one satiation icon and raises OnCritical.
        Gm.NearDeath();
        Assert.Equal(1, Shown(Gm.UIHealth));
        Assert.Equal(1, Shown(Gm.UISatiation));
        Assert.True(Gm.UIHealth.GetComponent<Animator>().GetBool("OnCritical"));
    }

    [Fact]
    public void Collect_PricesCoinsAndItemsThatFlyToTheHud()
    {
        Play("3_Market");
        // AtOracle marks this map as the oracle's map, which the last assertion checks through
        // IsOracleMapCollected.
        Scenes.Collectable<CollectableToHealth>("Heart", null, 1, 0);
        Scenes.Collectable<CollectMap>("Map", null, 2, 0).AtOracle = true;
        Host.Frame();
        Enter("PigStall");
        // Entering the stall shows the pig's price of 3, which the three coins below pay exactly.
        Assert.Equal("3", Said("PigStall"));

        for (var i = 1; i <= 3; i++)
        {
            Enter("Coin" + i);
        }
        Assert.Equal("3", Gm.UICoins.text);
        Enter("Pig");
        Assert.Equal("0", Gm.UICoins.text);
        // ComeForward moves the pig's sprite to the Animation sorting layer. The pig is not in the
        // inventory yet because it only arrives after its flight to the HUD.
        Find<Collectable>("Pig").ComeForward();
        Assert.Equal(SortingLayer.NameToID("Animation"), Find<SpriteRenderer>("Pig").sortingLayerID);
        Assert.False(Inventory.Instance.Contains("Pig"));
        Enter("Heart");
        Enter("Map");
        // One second lets the pig, heart and map finish their flights before the final checks.
        Host.Run(1);

        Assert.Equal("[2] Pig Map", Inventory.Instance.Describe());
        // Unity's bool conversion is false for both null and destroyed objects, so this passes
        // when the pig is gone from the scene.
        Assert.False(SceneObject("Pig"));
        // Two Coin objects remain after the three collected above.
        Assert.Equal(2, Object.FindObjectsOfType<Coin>().Length);
        Assert.Equal(7, Shown(Gm.UIHealth));
        Assert.True(Gm.IsOracleMapCollected);
    }

    [Fact]
    public void Inventory_InGameTestCasePasses()
    {
        InventoryTest test = null;
        Load(() =>
        {
            // The in-game InventoryTest needs one UI prefab per item. Each prefab is a
            // "90_"-prefixed holder with an Image child named after the item, placed under the
            // Inventory's UIInventoryPrefabs.
            var prefabs = Level().GetComponent<Inventory>().UIInventoryPrefabs.transform;
            foreach (var item in new[] { "Food", "Heart", "Virus_1" })
            {
                Scenes.Ui(item, Scenes.Ui("90_" + item, prefabs, 0, 0).transform, 0, 0, typeof(Image));
            }
            test = Make<InventoryTest>("InventoryTest");
        });

        test.Run();

        // The in-game test reports green when it passes.
        Assert.Equal(Color.green, test.result);
    }

    [Fact]
    public void Save_ContinueRestoresTheContinuePointAndResetClears()
    {
        Play("2_House", "FindFood");
        Player.coins = 5;
        Inventory.Instance.TryToAdd("Map");
        // This snapshot of 5 coins and the Map becomes the continue point. The later save with 9
        // coins and the Pig writes only the normal save.
        Gm.SaveGameStateToContinue();
        Player.coins = 9;
        Inventory.Instance.TryToAdd("Pig");
        GameStateManager.Instance.ChangeState("GotoSleepAfterFood");
        Gm.SaveGameSate();
        Assert.Equal(9, PlayerState.Read().Coins);
        Assert.Equal("[2] Map Pig", Inventory.Output());
        Gm.GetPlayerStats(out var viruses, out var coins, out var hearts, out var foods);
        // The stats come back as viruses, coins, hearts and foods, so this player has 2 viruses, 9
        // coins, 6 hearts and 8 food.
        Assert.Equal(new[] { 2f, 9f, 6f, 8f }, new[] { viruses, coins, hearts, foods });

        // Restoring the continue point brings back the snapshot: 5 coins, scene 2_House, only the
        // Map, and chapter FindFood.
        PlayerState.ResetToContinueState();

        var state = PlayerState.Read();
        Assert.Equal(5, state.Coins);
        Assert.Equal("2_House", state.SceneToLoadOnApplicationStart);
        Assert.Equal("[1] Map", Inventory.Output());
        Assert.Equal("FindFood", GameStateManager.Output());
        // ToString writes one "Key:value" line per field, each ending in a newline.
        Assert.Contains("Coins:5\n", state.ToString());
        // Reset returns to the defaults of 0 coins and 10 health.
        PlayerState.Reset();
        Assert.Equal(0, PlayerState.Read().Coins);
        Assert.Equal(10, PlayerState.Read().Health);
    }

    [Fact]
    public void Doors_LeadToTheMatchingDoorAndLeavingTheHouseSetsTheContinuePoint()
    {
        Play("2_House");

        // Each door places the player at the matching door of the next scene: x 8 in 1_Intro after
        // leaving the house, then x -8 in 3_Market.
        Enter("From_2_House_to_1_Intro");
        Host.Frame();
        Assert.Equal("1_Intro", Scene);
        Assert.Equal(new Vector3(8, 0), Player.transform.position);
        Enter("From_1_Intro_to_3_Market");
        Host.Frame();
        Assert.Equal("3_Market", Scene);
        Assert.Equal(new Vector3(-8, 0), Player.transform.position);

        // Leaving the house set the continue point, so restoring it and starting again lands at
        // the house door at x -8.
        PlayerState.ResetToContinueState();
        Host.LoadFirstScene("0_Start");
        Host.Frame();
        Assert.Equal("2_House", Scene);
        Assert.Equal(new Vector3(-8, 0), Player.transform.position);
    }

    [Fact]
    public void Checkpoints_TheLatestSetterIsWhereAnInjuryPutsThePlayerBack()
    {
        Load(() =>
        {
            var gm = Level();
            // The respawner array lists the setters, at x 3 and x 6, that the injury below can
            // return the player to.
            gm.Respawners = new Respawner[]
            {
                Scenes.Make("SetterA", null, 3, 0, typeof(CharacterRespawnSetter), typeof(Animator), typeof(Collider2D))
                    .GetComponent<CharacterRespawnSetter>(),
                Scenes.Make("SetterB", null, 6, 0, typeof(CharacterRespawnSetter), typeof(Animator), typeof(Collider2D))
                    .GetComponent<CharacterRespawnSetter>()
            };
            Scenes.Make("Spikes", null, 9, 0, typeof(SpikeCollision), typeof(Collider2D));
        }, "4_Road");
        var a = Find<Animator>("SetterA");
        var b = Find<Animator>("SetterB");

        Enter("SetterA");
        Enter("SetterB");
        // Touching B deactivates A and records B as the latest checkpoint.
        Assert.False(a.GetBool("Active"));
        Assert.True(b.GetBool("Active"));
        Assert.Equal("SetterB", PlayerState.Read().LatestCheckpoint);
        Player.transform.position = new Vector3(9, 0);
        // Spikes cost one heart (6 to 5) and freeze the player. After 1.1 s the player is back at
        // B's x of 6 and B plays Respawn.
        Enter("Spikes", true);
        Assert.Equal(5, Player.health);
        Assert.False(Player.CanMove);
        Host.Run(1.1f);

        Assert.Equal(new Vector3(6, 0), Player.transform.position);
        Assert.True(Player.CanMove);
        Assert.True(b.GetBool("Respawn"));
    }

    /// <summary>
    /// Each hazard type sets its own InjuryType on the player's animator. Only Drowning and
    /// LavaCollision get a Splash, which parents the player to the hazard and adds one child.
    /// </summary>
    [Theory]
    [InlineData(typeof(DeathZone), InjuryType.FALL)]
    [InlineData(typeof(Drowning), InjuryType.DROWN)]
    [InlineData(typeof(LavaCollision), InjuryType.LAVA)]
    [InlineData(typeof(SpikeCollision), InjuryType.SPIKE)]
    [InlineData(typeof(FireCollision), InjuryType.FIRE)]
    public void Hazards_HurtThePlayerWhoRespawnsAndDestroyOthers(System.Type type, InjuryType injury)
    {
        PlayerCollision hazard = null;
        var called = 0;
        Load(() =>
        {
            Level();
            hazard = Scenes.Make("Hazard", null, 5, 0, type, typeof(Collider2D)).GetComponent<PlayerCollision>();
            hazard.Callback = new UnityEngine.Events.UnityEvent();
            hazard.Callback.AddListener(() => called++);
            var splash = Host.Prefab(() => new GameObject("Splash"));
            if (hazard is Drowning drowning)
            {
                drowning.Splash = splash;
            }
            if (hazard is LavaCollision lava)
            {
                lava.Splash = splash;
            }
            // Rock is a second collider that enters the hazard, to check that non-player objects
            // are destroyed rather than hurt.
            Make<Collider2D>("Rock");
        });
        var splashing = hazard is Drowning || hazard is LavaCollision;
        Player.transform.position = new Vector3(5, 0);

        Enter("Hazard");
        hazard.SendMessage("OnTriggerEnter2D", Find<Collider2D>("Rock"));
        Host.Frame();

        Assert.Equal(5, Player.health);
        Assert.Equal((int)injury, Player.GetComponent<Animator>().GetInteger("InjuryType"));
        // The callback fires once even though both the player and the rock entered.
        Assert.Equal(1, called);
        Assert.Equal(splashing, Player.transform.parent == hazard.transform);
        Assert.Equal(splashing, Player.transform.childCount == 1);
        Assert.DoesNotContain(Object.FindObjectsOfType<Collider2D>(), c => c.name == "Rock");
        // After 1 s the player is unparented and back at (0, 0) with control restored, since the
        // level has no respawn setter.
        Host.Run(1);
        Assert.Null(Player.transform.parent);
        Assert.Equal(new Vector3(0, 0), Player.transform.position);
        Assert.True(Player.CanMove);
    }

    [Fact]
    public void Enemy_HurtsUnlessStunnedByAJumpOnItsHead()
    {
        Load(() =>
        {
            Level();
            var enemy = Scenes.Make("Enemy", null, 3, 0, typeof(Enemy), typeof(Animator), typeof(Collider2D));
            Scenes.Make("Head", enemy.transform, 0, 1, typeof(EnemyStun), typeof(Collider2D));
        });

        // Landing on the head bounces the player up at 10 and stuns the enemy, so touching its
        // body right after costs nothing (health stays 6).
        Enter("Head", true);
        Assert.Equal(10, Player.GetComponent<Rigidbody2D>().velocity.y);
        Enter("Enemy", true);
        Assert.Equal(6, Player.health);
        // After 3.1 s the stun has worn off, so contact costs a heart with the SWORD injury.
        Host.Run(3.1f);
        Enter("Enemy", true);

        Assert.Equal(5, Player.health);
        Assert.Equal((int)InjuryType.SWORD, Player.GetComponent<Animator>().GetInteger("InjuryType"));
    }

    [Fact]
    public void GameOver_TheLastHeartLostLeadsToContinue()
    {
        Play("2_House");
        Player.coins = 3;
        // The continue point holds 3 coins. The 7 coins set afterwards are lost when the last
        // heart goes.
        Gm.SaveGameStateToContinue();
        Player.coins = 7;
        Player.health = 1;

        // With 1 health, any injury ends the game and adds one to the lives-lost stat.
        Player.Injury(InjuryType.FALL);
        Host.Frame();
        Assert.Equal("GameOver", Scene);
        Assert.Equal(1, PlayerState.Read().StatsLivesLost);
        Find<Button>("PlayAgainButton").onClick.Invoke();
        Host.Frame();

        // Play Again restores the continue point, so the player is back in 2_House with 3 coins.
        Assert.Equal("2_House", Scene);
        Assert.Equal("3", Gm.UICoins.text);
    }

    [Fact]
    public void Menus_LoadALevelAndQuit()
    {
        Play("1_Intro");
        var menu = Make<MenuButtonLoadLevel>("Menu");
        // The menu is given a play button before the first frame runs.
        menu._playAgainButton = Make<Button>("PlayButton");
        Host.Frame();

        menu.LoadLevel("3_Market");
        Host.Frame();
        Assert.Equal("3_Market", Scene);
        Gm.Quit();
        // Quit goes through the host, which records the request instead of closing anything.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Pause_StopsTimeAndShowsTheMapThatKeepsItsPlace()
    {
        Play("1_Intro");
        var menu = Gm.PauseManager.gameObject;

        // Escape toggles the pause menu, with time scale 0 while paused and 1 after. There is no
        // MapButton until the Map is held.
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.activeSelf);
        Assert.DoesNotContain(Object.FindObjectsOfType<Button>(), b => b.name == "MapButton");
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(menu.activeSelf);

        Inventory.Instance.TryToAdd("Map");
        // After the Map is added, releasing the Menu button and running a frame bring up the pause
        // menu, now with a MapButton.
        CrossPlatformInputManager.SetButtonUp("Menu");
        Host.Frame();
        Find<Button>("MapButton").onClick.Invoke();
        // Holding left for two frames scrolls the map to x 100. Closing the map and resuming saves
        // that position.
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.Frame();
        Host.Frame();
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        Find<Button>("BackButton").onClick.Invoke();
        Find<Button>("ResumeButton").onClick.Invoke();
        Assert.Equal(new Vector3(100, 0), PauseManager.ReadLastMapPosition());

        SceneManager.LoadScene("2_House");
        Host.Frame();
        // Opening the map in another scene puts the image back at the saved (100, 0).
        Gm.PauseManager.ShowMap();
        Assert.Equal(new Vector2(100, 0), Find<RectTransform>("MapImage").anchoredPosition);
    }

    [Fact]
    public void Infected_InfectTheUnmaskedShowCirclesAndStayHealed()
    {
        GameObject circle = null;
        // The town is a local function so the test can build it a second time from the saved
        // state.
        void Town() => Load(() =>
        {
            Level();
            var talk = Scenes.Npc("Sick", 3, false, false);
            circle = Scenes.Make("Circle", talk.transform.parent, 0, 2);
            talk.gameObject.AddComponent<InfectedNpc>().YellowCircle = circle;
            Scenes.Collectable<CollectThermometer>("Thermometer", null, 1, 0);
            Scenes.Collectable<CollectPotion>("Potion", null, 2, 0);
        }, "4_Town");
        Town();
        Assert.False(circle.activeSelf);

        // An unmasked contact with the sick NPC raises viruses to 4, and a second contact while
        // masked adds none.
        Enter("Sick");
        Assert.Equal(4, Player.viruses);
        Player.WearMask(true);
        Enter("Sick");
        Assert.Equal(4, Player.viruses);
        // The thermometer shows the yellow circles, and the potion clears the player's viruses.
        Enter("Thermometer");
        Host.Run(1);
        Assert.True(circle.activeSelf);
        Enter("Potion");
        Host.Run(1);
        Assert.Equal(0, Player.viruses);
        Assert.Equal("13", Gm.UIVirusCountText.text);
        // Touching the NPC after the potion heals it. The daily count drops from 13 to 12 and its
        // circle hides.
        Enter("Sick");
        Assert.Equal("12", Gm.UIVirusCountText.text);
        Assert.False(circle.activeSelf);
        Gm.SaveGameSate();
        // After saving, the rebuilt town keeps the NPC at NONE and the healed total at 1.
        Town();

        Assert.Equal(InfectionLevels.NONE, Object.FindObjectsOfType<InfectedNpc>().Single().Level);
        Assert.Equal(1, InfectedNpcManager.Instance.AllHealedNpcs);
    }

    [Fact]
    public void Moving_WalkJumpAndDoubleJumpAfterThePowerUp()
    {
        Play("1_Intro");
        // The stand-in has no gravity: a refused jump leaves the velocity at zero.
        Vector2 Jump()
        {
            var body = Player.GetComponent<Rigidbody2D>();
            body.velocity = Vector2.zero;
            CrossPlatformInputManager.SetButtonDown("Jump");
            Host.Frame();
            return body.velocity;
        }

        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        // A jump while holding left gives velocity (-5, 10) and flips the sprite.
        Assert.Equal(new Vector2(-5, 10), Jump());
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        // A second jump in the air is refused.
        Assert.Equal(0, Jump().y);
        Scenes.Collectable<CollectableToInventory>("PowerUp", null, 1, 0);
        Host.Frame();
        Enter("PowerUp");
        Host.Run(1);
        // The power-up is saved before changing scene so it carries into 2_House.
        Gm.SaveGameSate();
        SceneManager.LoadScene("2_House");
        Host.Frame();

        // After the collision with the Bed, the power-up allows two jumps and refuses a third.
        Enter("Bed", true);
        Assert.Equal(10, Jump().y);
        Assert.Equal(10, Jump().y);
        Assert.Equal(0, Jump().y);
    }

    [Fact]
    public void Poses_TheMaskAndTheVictories()
    {
        Play("1_Intro");
        Scenes.Collectable<CollectMask>("Mask", null, 1, 0);
        Scenes.Collectable<CollectRose>("Rose", null, 2, 0);
        Scenes.Make("Trophy", null, 3, 0, typeof(Victory), typeof(Collider2D));
        Host.Frame();
        var animator = Player.GetComponent<Animator>();

        Assert.False(Player.HasMaskOn);
        // Collecting the mask takes a second. AnimateCamera then carries the Masked flag onto the
        // camera animator, even for another trigger.
        Enter("Mask");
        Host.Run(1);
        Gm.AnimateCamera("OnSleep");
        Assert.True(Player.HasMaskOn);
        Assert.True(Camera.main.GetComponent<Animator>().GetBool("Masked"));
        // The rose plays the victory pose, freezing the player for about 3 s, and then adds the
        // rose to the inventory.
        Enter("Rose");
        Assert.False(Player.CanMove);
        Assert.True(animator.GetBool("Victory"));
        Host.Run(3.1f);
        Assert.True(Player.CanMove);
        Assert.True(Inventory.Instance.Contains("Rose"));
        // The trophy's victory pose still holds the player after 5 s.
        Enter("Trophy");
        Host.Run(5);
        Assert.False(Player.CanMove);
        Assert.True(animator.GetBool("Victory"));

        // The mask held is worn in the next scene.
        Enter("From_1_Intro_to_2_House");
        Host.Frame();
        Assert.True(Player.HasMaskOn);
        var sick = Find<Transform>("Father").GetComponentInChildren<CharacterTalkingBehavior>().gameObject
            .AddComponent<InfectedNpc>();
        sick.Level = InfectionLevels.HIGH;
        sick.YellowCircle = new GameObject("Circle");
        Host.Frame();
        var viruses = Player.viruses;
        // A highly infected NPC adds no viruses to a masked player.
        Enter("Father");
        Assert.Equal(viruses, Player.viruses);
        // Sleeping keeps the camera's Masked flag.
        Gm.Sleep();
        Assert.True(Camera.main.GetComponent<Animator>().GetBool("Masked"));
    }

    [Fact]
    public void Analytics_ReceivesChapterChangesItemsAndScreens()
    {
        Play("3_Market");
        // Coin2 is untraceable, so only Coin1 produces an ItemCollected event.
        Find<Coin>("Coin2").IsTraceable = false;

        Enter("Coin1");
        Enter("Coin2");
        GameStateManager.Instance.ChangeState("FindFood");
        Make<CreditsTextBlockManager>("Thanks", null, typeof(Animator)).Show();
        // Once the Analytics instance is destroyed, the second chapter change is no longer
        // recorded. The expected log therefore has exactly three events.
        Object.Destroy(Analytics.Instance);
        Host.Frame();
        GameStateManager.Instance.ChangeState("GotoSleepAfterFood");

        Assert.Equal(new[] { "ItemCollected ItemName=Coin1", "StateChange OldState=Intro NewState=FindFood",
            "screen_visit screen_name=Thanks" },
            AnalyticsEvent.Sent.Select(e => e.Name + " " + string.Join(" ", e.Parameters.Select(p => p.Key + "=" + p.Value))));
    }

    [Fact]
    public void BeatTheGame_ThePoseThenTheCredits()
    {
        Play("2_House");
        // A bare Credits scene is registered so the final scene change has somewhere to go.
        Host.RegisterScene("Credits", () => new GameObject("Credits"));

        Gm.BeatTheGame();
        Assert.False(Player.CanMove);
        Assert.True(Player.GetComponent<Animator>().GetBool("Victory"));
        // The camera turns to Victory after 1.6 s, and the credits load after about 7 s more.
        Host.Run(1.6f);
        Assert.True(Camera.main.GetComponent<Animator>().GetBool("Victory"));
        Host.Run(7);

        Assert.Equal("Credits", Scene);
        // Beating the game records From_Any_Level_to_Credits as the latest checkpoint.
        Assert.Equal("From_Any_Level_to_Credits", PlayerState.Read().LatestCheckpoint);
    }
}
