/*
 * Drives story progress through a registry of named states. Each state is a nested GameState
 * subclass whose hooks return either the name of the next state or an empty string. Callers use
 * OnEncounter, OnInteraction, OnSleep and OnEnteredScene. Each of these first hands the event to
 * Current and switches through ChangeState when a name comes back; interactions and scene entry
 * that cause no switch then apply shared rules. Scene objects are shown or hidden by name through
 * GameManager.Instance.FindSceneObject, mostly based on Inventory contents and on comparisons of
 * state Ids. The current state name is stored in PlayerPrefs under Key, optionally prefixed, and
 * read back in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The nested states reach shared behaviour through the static helpers below.
/// PrepareBathAndBreakfast also needs Instance to be set, because it starts its coroutine on it.
/// </summary>
public class GameStateManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the saved state name. Any prefix passed to Save, Clear, Output or
    /// RestoreFrom is put in front of it, so a prefix "Slot1" uses the key "Slot1State".
    /// </summary>
    private const string Key = "State";
    private const string MainPrefsPrefix = "";
    /// <summary>
    /// Compared with character.Name in OnEncounter to pick the NPC that gets the shield dialogue.
    /// </summary>
    private const string NpcTalkingAboutShields = "TalkingAboutShieldsNpc";

    /// <summary>
    /// Assigned only by the first Awake that finds it null. A later manager still builds its own
    /// states but does not replace this reference.
    /// </summary>
    public static GameStateManager Instance;

    /// <summary>
    /// Maps each GameState.Name to its single instance. It is filled in Awake and read by
    /// ChangeState and the Id comparisons. Indexing it with a name that was never registered throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, GameState> _states;

    public GameState Current { get; set; }

    /// <summary>
    /// Every state is registered before the save is read, because both the saved-name lookup and
    /// the fallback to Intro index _states.
    /// </summary>
    private void Awake()
    {
        // GetComponent returns a GameStateManager on this GameObject, normally this one.
        if (Instance == null)
        {
            Instance = GetComponent<GameStateManager>();
        }

        _states = new Dictionary<string, GameState>();
        Register(new Intro());
        Register(new FindFood());
        Register(new GotoSleepAfterFood());
        Register(new SleepingAfterFood());
        Register(new ReadyForBreakfast());
        Register(new ReadyForTheOracle());
        Register(new FindTheOracle());
        Register(new FindTheCrackedHydria());
        Register(new GotoSleepAfterCrackedHydria());
        Register(new SleepingAfterCrackedHydria());
        Register(new ReadyForSecondBreakfast());
        Register(new ReadyForFixedHydria());
        Register(new FindFixedHydria());
        Register(new FindTheFalls());
        Register(new CollectFilledHydria());
        Register(new GotoSleepAfterFilledHydria());
        Register(new SleepingAfterFilledHydria());
        Register(new GoWashYourself());
        Register(new AfterWashing());
        Register(new ReadyForThirdBreakfast());
        Register(new ReadyForRose());
        Register(new FindRose());
        Register(new GotoSleepAfterRose());
        Register(new SleepingAfterRose());
        Register(new ReadyForPotion());
        Register(new GoHealThePeople());
        Register(new GotoSleepAfterHealingPeople());
        Register(new SleepingAfterHealingPeople());

        // Reads the saved name and defaults to "Intro" when the key does not exist. A stored name
        // with no registered state, such as the empty value RestoreFrom copies from a missing
        // slot, logs an error and falls back to Intro.
        var stateName = PlayerPrefs.GetString(Key, "Intro");
        if (_states.TryGetValue(stateName, out var state))
        {
            Current = state;
        }
        else
        {
            Debug.LogError("I could not find a registered state named '" + stateName + "'. Assuming state 'Intro'.");
            // This lookup needs a state registered under the name "Intro"; without one, this line
            // throws instead of recovering.
            Current = _states["Intro"];
        }
    }

    /// <summary>
    /// Start runs after the Awake calls of the scene, so _states and Current already exist. It
    /// applies the scene setup, and any scene-driven transition, for the scene the game starts in.
    /// </summary>
    private void Start()
    {
        OnEnteredScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException when two states report the same Name, so every
    /// registered name must be unique.
    /// </summary>
    private void Register(GameState gameState)
    {
        _states.Add(gameState.Name, gameState);
    }

    /// <summary>
    /// Only the name is written. On the next Awake it must still match a registered state's Name,
    /// or the game falls back to Intro.
    /// </summary>
    public void Save(string keyPrefix = "")
    {
        PlayerPrefs.SetString(keyPrefix + Key, Current.Name);
    }

    /// <summary>
    /// The unprefixed key is always removed. A non-null prefix also removes that slot's key; an
    /// empty prefix names the same key again.
    /// </summary>
    public static void Clear(string extraKeyPrefix = null)
    {
        PlayerPrefs.DeleteKey(Key);
        if (extraKeyPrefix != null)
        {
            PlayerPrefs.DeleteKey(extraKeyPrefix + Key);
        }
    }

    /// <summary>
    /// Returns the stored name for the prefix, or an empty string when PlayerPrefs has no such key.
    /// </summary>
    public static string Output(string keyPrefix = "")
    {
        return PlayerPrefs.GetString(keyPrefix + Key);
    }

    /// <summary>
    /// Copies a prefixed slot into the main key without touching Current, so the copy only takes
    /// effect when Awake next reads the key. A missing slot copies an empty string, which Awake
    /// replaces with Intro after logging an error.
    /// </summary>
    public static void RestoreFrom(string keyPrefix)
    {
        PlayerPrefs.SetString(Key, PlayerPrefs.GetString(keyPrefix + Key));
    }

    /// <summary>
    /// Order matters here. Shared Pythia and shield lines come first, then the current state's
    /// handler and any transition, and TryToSaySomething is called last, after the state may
    /// already have changed.
    /// </summary>
    public void OnEncounter(CharacterTalkingBehavior character)
    {
        // Progress hints are tested from the latest threshold down, and the chain is else-if, so
        // only one applies. Example: if Current.Id is below GotoSleepAfterRose's Id but at least
        // AfterWashing's, the ship hint is given. Below GotoSleepAfterCrackedHydria's Id no hint
        // comes from here, and only the state handler speaks.
        if (character.IsPythia)
        {
            // IsMapIntroduced is set right after the map line, so that line is spoken once. That
            // one time it takes the place of any progress hint.
            if (!GameManager.Instance.IsMapIntroduced &&
                Inventory.Instance.Contains("Map") &&
                GameManager.Instance.IsOracleMapCollected)
            {
                character.TryToSay("I see you found the map.\nYou can use it anytime\nby taking a PAUSE.");
                GameManager.Instance.IsMapIntroduced = true;
            }
            else if (Current.Id >= _states["GotoSleepAfterRose"].Id)
            {
                // In the latest tier the hint depends on whether the PowerUp item is already
                // carried.
                if (!Inventory.Instance.Contains("PowerUp"))
                {
                    character.TryToSay("You need the potion\nfound in the volcano\nafter the Citadel\nto cure ALL the people.");
                }
                else
                {
                    character.TryToSay("Not even the Gods\nsave 15 people a day.");
                }
            }
            else if (Current.Id >= _states["AfterWashing"].Id)
            {
                // The AfterWashing tier switches on the ship flag, not on inventory.
                if (!GameManager.Instance.IsShipOnTheRiver)
                {
                    character.TryToSay("You need wood to make a ship.\nWood from a very humid place.");
                }
                else
                {
                    character.TryToSay("You can find the healing rose and\na special elixir across the river Eurotas.");
                }
            }
            else if (Current.Id >= _states["GotoSleepAfterFilledHydria"].Id)
            {
                // In the tier from GotoSleepAfterFilledHydria's Id up to AfterWashing's, the hint
                // depends on holding the Map.
                if (!Inventory.Instance.Contains("Map"))
                {
                    character.TryToSay("The location of the map\nis beyond me and my knowledge.");
                }
                else
                {
                    character.TryToSay("There are hidden paths\nin the Citadel underground.");
                }
            }
            else if (Current.Id >= _states["GotoSleepAfterCrackedHydria"].Id)
            {
                // In the earliest tier the hint depends on whether the Thermometer has been picked
                // up.
                if (!Inventory.Instance.Contains("Thermometer"))
                {
                    character.TryToSay("I hid a magical artifact in your house.\nIt can show you the evil within.");
                }
                else
                {
                    character.TryToSay("If you seek for wealth,\nand not for health,\nthe Maze is your place");
                }
            }
        }

        // This check is separate from the Pythia block, so every character is tested against both.
        // Before FindRose's Id the NPC only teases; from then on it asks for the shields until all
        // three are in the inventory.
        if (NpcTalkingAboutShields.Equals(character.Name))
        {
            if (Current.Id < _states["FindRose"].Id)
            {
                character.TryToSay("Are you afraid\nof the dark?");
            }
            else if (!Inventory.Instance.ContainsAll("Shield1", "Shield2", "Shield3"))
            {
                character.TryToSay("Could you please\nbring me the 3 shields?\nI will reward well");
            }
            else
            {
                character.TryToSay("I changed my mind.\nYou can keep the shields");
            }
        }

        // Current may speak here and returns the next state's name. The switch happens after all
        // the shared lines above have been tried.
        var newState = Current.OnEncounter(character);
        if (!string.IsNullOrEmpty(newState))
        {
            ChangeState(newState);
        }

        character.TryToSaySomething();
    }

    /// <summary>
    /// A transition returned by the state takes precedence: the Fire and PowerUp effects run only
    /// when Current returned no name. Example: in FindTheFalls, touching "FillPoint" switches to
    /// CollectFilledHydria and nothing else here runs.
    /// </summary>
    public void OnInteraction(GameObject other)
    {
        var newState = Current.OnInteraction(other);
        if (!string.IsNullOrEmpty(newState))
        {
            ChangeState(newState);
        }
        else if ("Fire".Equals(other.name))
        {
            // The fire effect applies only if a scene object named Darkness exists. In scenes
            // without it, touching Fire does nothing here.
            if (GameManager.Instance.FindSceneObject("Darkness", out var darkness))
            {
                darkness.GetComponent<DarkenAsIWalk>().OnFireCollected();
            }
        }
        else if ("PowerUp".Equals(other.name))
        {
            // This applies the power-up when it is first picked up; OnEnteredScene applies it
            // again on later scene entries.
            GameManager.Instance.OnPowerUpCollected();
        }
    }

    /// <summary>
    /// GameManager.Sleep runs only when the state names a successor, so sleep is accepted only in
    /// states whose OnSleep returns one, such as GotoSleepAfterFood. The state changes before Sleep
    /// is called.
    /// </summary>
    public void OnSleep(CharacterController2D player)
    {
        var newState = Current.OnSleep(player);
        if (!string.IsNullOrEmpty(newState))
        {
            ChangeState(newState);
            GameManager.Instance.Sleep();
        }
    }

    /// <summary>
    /// Also called from Start for the first scene. The scene setup below runs only when the state's
    /// OnEnteredScene returned no name. Many state hooks enable objects and still return empty, so
    /// both their setup and this shared setup apply.
    /// </summary>
    public void OnEnteredScene(string sceneName)
    {
        var newState = Current.OnEnteredScene(sceneName);
        if (!string.IsNullOrEmpty(newState))
        {
            ChangeState(newState);
        }
        else
        {
            // Scene names are matched with Contains in this order, so a name containing several
            // keywords is handled only by the first branch that matches.
            if (sceneName.Contains("Oracle"))
            {
                // When Fire is already carried, the fire effect is applied again on entry. The
                // Fire pickup itself is then hidden by the next call.
                if (Inventory.Instance.Contains("Fire") &&
                    GameManager.Instance.FindSceneObject("Darkness", out var darkness))
                {
                    darkness.GetComponent<DarkenAsIWalk>().OnFireCollected();
                }
                // EnableOrDisableInventoryItem keeps a pickup visible only while it is not in the
                // inventory, so collected items do not reappear on re-entry.
                EnableOrDisableInventoryItem("Fire");
                // The map is tracked by a GameManager flag rather than by inventory, so it stays
                // hidden once IsOracleMapCollected is set.
                EnableOrDisableObjectAtSceneOnCondition("Map", !GameManager.Instance.IsOracleMapCollected);
                EnableOrDisableInventoryItem("Shield2");
            }
            else if (sceneName.Contains("House"))
            {
                // The house pig appears for any state whose Id is above FindFood's. The
                // thermometer stays until its collected flag is set.
                EnableOrDisableObjectAtSceneOnCondition("Pig", Current.Id > _states["FindFood"].Id);
                EnableOrDisableObjectAtSceneOnCondition("Thermometer", !GameManager.Instance.IsHouseThermometerCollected);
                // When GameManager.IsComingFromSleep() is true and Current is
                // SleepingAfterHealingPeople, the bath and breakfast are placed with no delay and
                // no sound.
                if (GameManager.Instance.IsComingFromSleep() && Current == _states["SleepingAfterHealingPeople"])
                {
                    PrepareBathAndBreakfast(0, false);
                }
            }
            else if (sceneName.Contains("Market"))
            {
                // The market pig is offered up to FindFood's Id and only while not carried; the
                // rose below follows the same rule with FindRose. The Ship pickup and
                // ShipOnTheRiver are never both active, because Ship also requires
                // IsShipOnTheRiver to be false.
                EnableOrDisableObjectAtSceneOnCondition(
                    "Pig",
                    Current.Id <= _states["FindFood"].Id && !Inventory.Instance.Contains("Pig"));
                EnableOrDisableObjectAtSceneOnCondition(
                    "Ship",
                    !GameManager.Instance.IsShipOnTheRiver && !Inventory.Instance.Contains("Ship"));
                EnableOrDisableObjectAtSceneOnCondition("ShipOnTheRiver", GameManager.Instance.IsShipOnTheRiver);
                EnableOrDisableObjectAtSceneOnCondition(
                    "Rose",
                    Current.Id <= _states["FindRose"].Id && !Inventory.Instance.Contains("Rose"));
                EnableOrDisableInventoryItem("PowerUp");
                EnableOrDisableInventoryItem("Shield1");
            }
            else if (sceneName.Contains("Falls"))
            {
                // The tree item is offered until the ship is on the river or in the inventory, or
                // until the item itself is carried.
                EnableOrDisableObjectAtSceneOnCondition(
                    "TreeItem",
                    !GameManager.Instance.IsShipOnTheRiver &&
                    !Inventory.Instance.Contains("Ship") &&
                    !Inventory.Instance.Contains("TreeItem"));
            }
            else if (sceneName.Contains("Maze"))
            {
                EnableOrDisableObjectAtSceneOnCondition("Mask", !GameManager.Instance.IsMazeMaskCollected);
            }
            else if (sceneName.Contains("Intro"))
            {
                // From FindTheFalls's Id on, the ready food stall replaces the worker. The two
                // objects are always toggled to opposite states.
                var readyToEat = Current.Id >= _states["FindTheFalls"].Id;
                EnableOrDisableObjectAtSceneOnCondition("Food Stall Ready", readyToEat);
                EnableOrDisableObjectAtSceneOnCondition("Man At Work", !readyToEat);
            }
            else if (sceneName.Contains("Road"))
            {
                EnableOrDisableInventoryItem("Shield3");
            }

            // This runs after every scene branch, including scene names that match none, so the
            // power-up effect is restored on each entry that causes no transition.
            if (Inventory.Instance.Contains("PowerUp"))
            {
                GameManager.Instance.OnPowerUpCollected();
            }
        }
    }

    /// <summary>
    /// Defaults to no sound. Used for pickups that should simply stay hidden once collected.
    /// </summary>
    private static void EnableOrDisableInventoryItem(string itemName)
    {
        EnableOrDisableInventoryItem(itemName, false);
    }

    private static void EnableOrDisableInventoryItem(string itemName, bool playSFX)
    {
        EnableOrDisableObjectAtSceneOnCondition(itemName, !Inventory.Instance.Contains(itemName), playSFX);
    }

    /// <summary>
    /// Defaults to no sound; the three-argument overload does the work.
    /// </summary>
    private static void EnableOrDisableObjectAtSceneOnCondition(string gameObjectName, bool condition)
    {
        EnableOrDisableObjectAtSceneOnCondition(gameObjectName, condition, false);
    }

    /// <summary>
    /// Does nothing when no object of that name is found, so callers can toggle objects that exist
    /// only in some scenes. The sound plays only when enabling with playSFX, never when hiding.
    /// </summary>
    private static void EnableOrDisableObjectAtSceneOnCondition(string gameObjectName, bool condition, bool playSFX)
    {
        if (GameManager.Instance.FindSceneObject(gameObjectName, out var gameObject))
        {
            gameObject.SetActive(condition);
            if (condition && playSFX)
            {
                GameManager.Instance.ItemPlaced();
            }
        }
    }

    /// <summary>
    /// Static so the nested states can call it. It starts the coroutine on Instance, so Instance
    /// must be set.
    /// </summary>
    private static void PrepareBathAndBreakfast(float secondsToStart, bool playSFX)
    {
        Instance.StartCoroutine(PrepareBathAndBreakfastAsCoroutine(secondsToStart, playSFX));
    }

    /// <summary>
    /// Waits secondsToStart, then enables Bath Water silently and Breakfast with the optional
    /// sound. Example: GotoSleepAfterHealingPeople passes 5, so both appear five seconds after its
    /// OnSleep runs.
    /// </summary>
    private static IEnumerator PrepareBathAndBreakfastAsCoroutine(float secondsToStart, bool playSFX)
    {
        yield return new WaitForSeconds(secondsToStart);
        EnableOrDisableObjectAtSceneOnCondition("Bath Water", true);
        EnableOrDisableObjectAtSceneOnCondition("Breakfast", true, playSFX);
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for an unregistered name before Current is assigned,
    /// so a bad name leaves Current unchanged. Analytics receives the old and new names only when
    /// Analytics.Instance evaluates true.
    /// </summary>
    public void ChangeState(string newState)
    {
        var oldState = Current.Name;
        Current = _states[newState];
        if (Analytics.Instance)
        {
            Analytics.Instance.OnStateChange(oldState, newState);
        }
    }

    #region States
    /// <summary>
    /// Entry state. Talking to the Spartess places the elixir with a sound and moves to FindFood.
    /// Talking to the Adviser only reports health and keeps the state.
    /// </summary>
    private class Intro : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("You don't look well.\nThere is an elixir upstairs.\nGo drink it. I need you\nfor an errand.");
                EnableOrDisableObjectAtSceneOnCondition("Elixir", true, true);
                return "FindFood";
            }
            else if (character.IsAdviser)
            {
                // The player is looked up by the Player tag on each Adviser encounter.
                var playerController = GameObject
                    .FindGameObjectWithTag("Player")
                    .GetComponent<CharacterController2D>();

                if (playerController.IsHungry(1))
                {
                    character.TryToSay("You look hungry.\nYou're losing\nhealth.", false);
                }
                else if (playerController.IsFull())
                {
                    character.TryToSay("Now that you are\nsatiated you will\nslowly recover\nyour health.");
                }
                else
                {
                    character.TryToSay("You look better now.");
                }
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The Spartess takes the pig through Inventory.Use. On success the pig object is shown with a
    /// sound and the state moves to GotoSleepAfterFood; otherwise she asks for pork and the state
    /// stays.
    /// </summary>
    private class FindFood : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                if (Inventory.Instance.Use("Pig"))
                {
                    character.TryToSay("Well done!\nNow you can rest.");
                    EnableOrDisableObjectAtSceneOnCondition("Pig", true, true);
                    return "GotoSleepAfterFood";
                }

                character.TryToSay("We need to stock up food.\nCould you please bring me\npork from the Market?");
            }
            else if (character.IsAdviser)
            {
                // The Father test comes before the generic Adviser lines, so a character named
                // Father gets only the wife line here.
                if ("Father".Equals(character.Name))
                {
                    character.TryToSay("You should listen to your wife.", false);
                }
                else if (!Inventory.Instance.Contains("Thermometer"))
                {
                    character.TryToSay("Only staying home\nyou can get better.\nAnd you can get even more\nif you know where to look...", false);
                }
                else
                {
                    character.TryToSay("Only staying home\nyou can get better.", false);
                }
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Waits for the player to sleep. OnSleep always returns SleepingAfterFood, which makes the
    /// manager also call GameManager.Sleep.
    /// </summary>
    private class GotoSleepAfterFood : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("You should rest now.\nYour bed is waiting upstairs...", false);
            }

            return string.Empty;
        }

        public override string OnSleep(CharacterController2D player)
        {
            return "SleepingAfterFood";
        }
    }

    /// <summary>
    /// On waking, the next talk with the Spartess lays out breakfast with a sound and moves to
    /// ReadyForBreakfast.
    /// </summary>
    private class SleepingAfterFood : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                EnableOrDisableObjectAtSceneOnCondition("Breakfast", true, true);
                character.TryToSay("Good morning, sunshine!\nThere is breakfast in the kitchen.\nI will be waiting for you here.");
                return "ReadyForBreakfast";
            }

            return string.Empty;
        }
    }

    private class ReadyForBreakfast : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Did you have your\nbreakfast already?", false);
            }

            return string.Empty;
        }

        /// <summary>
        /// Touching any object whose name contains BreakfastFood ends this state.
        /// </summary>
        public override string OnInteraction(GameObject other)
        {
            if (other.name.Contains("BreakfastFood"))
            {
                return "ReadyForTheOracle";
            }

            return string.Empty;
        }

        /// <summary>
        /// Re-enables Breakfast on each entry to a scene whose name ends in House, so the meal is
        /// there again after leaving and coming back. It returns empty, so the manager's shared
        /// House setup also runs.
        /// </summary>
        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.EndsWith("House"))
            {
                EnableOrDisableObjectAtSceneOnCondition("Breakfast", true);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The Spartess sends the player to Pythia on the first talk.
    /// </summary>
    private class ReadyForTheOracle : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("This new illness\nis worrying me.\nPlease go seek\nadvice from Pythia.");
                return "FindTheOracle";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Pythia hands out the cracked hydria by enabling it in the scene and moves on; everyone else
    /// only gives hints. The Father check sits ahead of IsAdviser, so Father never gets the Adviser
    /// line.
    /// </summary>
    private class FindTheOracle : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsPythia)
            {
                character.TryToSay("The Gods are punishing your people\nbecause of your impurity.\nI will give you a sacred hydria\nto purify you and your family.\nYou will find it on your way back. Go.", false);
                EnableOrDisableObjectAtSceneOnCondition("HydriaCracked", true);
                return "FindTheCrackedHydria";
            }
            else if (character.IsSpartess)
            {
                character.TryToSay("Have you been to\nthe Oracle already?\nDid you talk to her?", false);
            }
            else if ("Father".Equals(character.Name))
            {
                character.TryToSay("It is said that patience is the only road\nthat can elevate you to the Oracle.");
            }
            else if (character.IsAdviser)
            {
                character.TryToSay("You have to spend\na lot of time\non the road to get\nto the Oracle.");
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The three checks are separate ifs, not an else-if chain, so a character matching several
    /// flags can speak several lines. A successful handover returns early and skips the rest.
    /// </summary>
    private class FindTheCrackedHydria : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                if (Inventory.Instance.Use("HydriaCracked"))
                {
                    GameManager.Instance.ItemPlaced();
                    character.TryToSay("A sacred hydria! We can fix it.\nNow go and have some rest.");
                    return "GotoSleepAfterCrackedHydria";
                }

                character.TryToSay("What did Pythia\ntell you to do?\nThere is still time.", false);
            }

            if (character.IsPythia)
            {
                if (!Inventory.Instance.Contains("HydriaCracked"))
                {
                    character.TryToSay("You will find the hydria\non your way back.", false);
                }
                else
                {
                    character.TryToSay("Impressive. But only those\nwho love you can fix it.", false);
                }
            }

            if (character.IsAdviser)
            {
                character.TryToSay("Pythia is very wise.\nWe always do what she says.");
            }

            return string.Empty;
        }

        /// <summary>
        /// While the hydria is not yet carried, it is shown again on each entry to an Oracle scene.
        /// </summary>
        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.Contains("Oracle"))
            {
                EnableOrDisableInventoryItem("HydriaCracked");
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Only the Spartess comments; sleeping always moves to SleepingAfterCrackedHydria.
    /// </summary>
    private class GotoSleepAfterCrackedHydria : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Did you notice that\nyou feel recharged\nafter a good rest?", false);
            }

            return string.Empty;
        }

        public override string OnSleep(CharacterController2D player)
        {
            return "SleepingAfterCrackedHydria";
        }
    }

    /// <summary>
    /// On waking, the Spartess lays out breakfast with a sound and moves to
    /// ReadyForSecondBreakfast.
    /// </summary>
    private class SleepingAfterCrackedHydria : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                EnableOrDisableObjectAtSceneOnCondition("Breakfast", true, true);
                character.TryToSay("Good morning, honey!\nBreakfast is ready.");
                return "ReadyForSecondBreakfast";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Follows the same breakfast pattern as ReadyForBreakfast but leads to ReadyForFixedHydria.
    /// </summary>
    private class ReadyForSecondBreakfast : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Did you have your\nbreakfast already?", false);
            }

            return string.Empty;
        }

        public override string OnInteraction(GameObject other)
        {
            if (other.name.Contains("BreakfastFood"))
            {
                return "ReadyForFixedHydria";
            }

            return string.Empty;
        }

        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.EndsWith("House"))
            {
                EnableOrDisableObjectAtSceneOnCondition("Breakfast", true);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The Spartess places the fixed hydria with a sound. On House entry it is shown only while it
    /// is not carried.
    /// </summary>
    private class ReadyForFixedHydria : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Your father fixed the hydria.\nHe said you'll need it.");
                EnableOrDisableObjectAtSceneOnCondition("Hydria", true, true);
                return "FindFixedHydria";
            }

            return string.Empty;
        }

        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.EndsWith("House"))
            {
                EnableOrDisableInventoryItem("Hydria");
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Touching the object named exactly Hydria moves on to FindTheFalls. Until then, the hydria is
    /// enabled on every House entry whatever the inventory holds.
    /// </summary>
    private class FindFixedHydria : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if ("Father".Equals(character.Name))
            {
                character.TryToSay("If you fill this sacred hydria\nwith water from The Falls,\nwe can purge this illness.");
            }

            if (character.IsSpartess)
            {
                character.TryToSay("Did you talk to your father?");
            }

            return string.Empty;
        }

        public override string OnInteraction(GameObject item)
        {
            if ("Hydria".Equals(item.name))
            {
                return "FindTheFalls";
            }

            return string.Empty;
        }

        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.EndsWith("House"))
            {
                EnableOrDisableObjectAtSceneOnCondition("Hydria", true);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Touching the object named FillPoint switches to CollectFilledHydria.
    /// </summary>
    private class FindTheFalls : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Are you going to\nfill the hydria with\nwater from The Falls?");
            }

            return string.Empty;
        }

        public override string OnInteraction(GameObject other)
        {
            if ("FillPoint".Equals(other.name))
            {
                return "CollectFilledHydria";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The filled hydria must be handed over through Inventory.Use. Without it the Spartess scolds
    /// and the state stays, and the Falls scene shows HydriaFilled again while it is not carried.
    /// </summary>
    private class CollectFilledHydria : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                if (Inventory.Instance.Use("HydriaFilled"))
                {
                    GameManager.Instance.ItemPlaced();
                    character.TryToSay("Wonderfull! Let me\ntake care of it.\nYou look tired.\nSee you tomorrow.");
                    return "GotoSleepAfterFilledHydria";
                }

                character.TryToSay("Silly. You forgot\nthe hydria at\nThe Falls.");
            }

            return string.Empty;
        }
        
        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.EndsWith("Falls"))
            {
                EnableOrDisableInventoryItem("HydriaFilled");
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Only the Spartess comments; sleeping always moves to SleepingAfterFilledHydria.
    /// </summary>
    private class GotoSleepAfterFilledHydria : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("You still look tired.", false);
            }

            return string.Empty;
        }

        public override string OnSleep(CharacterController2D player)
        {
            return "SleepingAfterFilledHydria";
        }
    }

    /// <summary>
    /// Either the Spartess or the Father opens the washing step, while the Adviser only comments.
    /// The flag gathers both cases so the bath water is placed with a sound from a single exit.
    /// </summary>
    private class SleepingAfterFilledHydria : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            var triggerWashingState = false;
            if (character.IsSpartess)
            {
                character.TryToSay("You can wash yourself\nin the bathroom.\nThat water you brought\nis healing.");
                triggerWashingState = true;
            }
            else if ("Father".Equals(character.Name))
            {
                character.TryToSay("Constantly washing your hands\nfor 20 seconds\ncan kill this plague.\nGo wash them.");
                triggerWashingState = true;
            }
            else if (character.IsAdviser)
            {
                character.TryToSay("I heard that constantly washing\nyour hands can kill this plague.\nI need to find a bathroom.", false);
            }

            if (triggerWashingState)
            {
                EnableOrDisableObjectAtSceneOnCondition("Bath Water", true, true);
                return "GoWashYourself";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Entering a House scene enables the bath water again. Touching any object whose name contains
    /// Bath Water finishes washing.
    /// </summary>
    private class GoWashYourself : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Believe me:\nthat hydria is magical.\nGo wash yourself\nand see for yourself.");
            }
            else if ("Father".Equals(character.Name))
            {
                character.TryToSay("You should listen to your wife.", false);
            }

            return string.Empty;
        }

        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.EndsWith("House"))
            {
                EnableOrDisableObjectAtSceneOnCondition("Bath Water", true);
            }

            return string.Empty;
        }

        public override string OnInteraction(GameObject other)
        {
            if (other.name.Contains("Bath Water"))
            {
                return "AfterWashing";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// After washing, the Spartess lays out breakfast with a sound and moves to
    /// ReadyForThirdBreakfast.
    /// </summary>
    private class AfterWashing : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Reinvigorating, isn't it?\nNow you can eat.", false);
                EnableOrDisableObjectAtSceneOnCondition("Breakfast", true, true);
                return "ReadyForThirdBreakfast";
            }

            return string.Empty;
        }
    }

    private class ReadyForThirdBreakfast : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("You have to eat well\nto keep your\nimmune system strong.", false);
            }

            return string.Empty;
        }

        /// <summary>
        /// The next state depends on the inventory at eating time. With a Rose already carried it
        /// goes to FindRose, where the handover leads to GotoSleepAfterRose; otherwise it goes to
        /// ReadyForRose.
        /// </summary>
        public override string OnInteraction(GameObject other)
        {
            if (other.name.Contains("BreakfastFood"))
            {
                return Inventory.Instance.Contains("Rose") ? "FindRose" : "ReadyForRose";
            }

            return string.Empty;
        }

        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.EndsWith("House"))
            {
                EnableOrDisableObjectAtSceneOnCondition("Breakfast", true);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The first talk with the Spartess always changes state. A carried Rose is used and the potion
    /// placed, jumping straight to GoHealThePeople; without one the state becomes FindRose.
    /// </summary>
    private class ReadyForRose : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                if (Inventory.Instance.Use("Rose"))
                {
                    character.TryToSay("That rose...\nTogether with that water\nI can make a potion\nfor the cure.\nHere you go.", false);
                    EnableOrDisableObjectAtSceneOnCondition("Potion", true, true);
                    return "GoHealThePeople";
                }
                character.TryToSay("With that water,\nI can make a healing potion.\nFor that, I'll still need you\nto bring me the rose.", false);
                return "FindRose";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Handing over the rose with Inventory.Use sends the player to sleep. The Father and Adviser
    /// lines are hints only.
    /// </summary>
    private class FindRose : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                if (Inventory.Instance.Use("Rose"))
                {
                    GameManager.Instance.ItemPlaced();
                    character.TryToSay("The rose! Thank Gods!\nNow I can make the potion.\nAnd you can rest.");
                    return "GotoSleepAfterRose";
                }
                character.TryToSay("You can buy the rose\nat the Citadel,\nacross Eurotas.");
            }
            else if ("Father".Equals(character.Name))
            {
                character.TryToSay("It is a rare flower.\nThat is why is SO\nexpensive.");
            }
            else if (character.IsAdviser)
            {
                character.TryToSay("Rose? You'd better have\nhundreds of coins.\nHave you been to the\nMaze, by the way?", false);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Only the Spartess comments; sleeping always moves to SleepingAfterRose.
    /// </summary>
    private class GotoSleepAfterRose : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Come on. Take some rest.\nThe potion will be ready\ntomorrow morning.", false);
            }

            return string.Empty;
        }

        public override string OnSleep(CharacterController2D player)
        {
            return "SleepingAfterRose";
        }
    }

    /// <summary>
    /// Places the bath and breakfast at once, with sound, before moving to ReadyForPotion.
    /// </summary>
    private class SleepingAfterRose : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("Go wash yourself\nand have breakfast.\nI have great news!", false);
                PrepareBathAndBreakfast(0, true);
                return "ReadyForPotion";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The Spartess places the potion with a sound. The Adviser check is a separate if and only
    /// speaks.
    /// </summary>
    private class ReadyForPotion : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                character.TryToSay("I crafted a potion\nthat can cure our people\nfrom this desease.\nTake it and cure them all!");
                EnableOrDisableObjectAtSceneOnCondition("Potion", true, true);
                return "GoHealThePeople";
            }
            if (character.IsAdviser)
            {
                character.TryToSay("I heard your wife have\nfound a cure for this madness...");
            }
            
            return string.Empty;
        }
    }

    /// <summary>
    /// Lines depend on whether the Potion is carried. With it, the Spartess ends the day once
    /// InfectedNpcManager reports enough healing; otherwise her line depends on whether
    /// AllHealedNpcs is zero. The Adviser speaks only while nobody has been healed.
    /// </summary>
    private class GoHealThePeople : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (Inventory.Instance.Contains("Potion"))
            {
                if (character.IsSpartess)
                {
                    if (CharacterInfectingBehavior.InfectedNpcManager.Instance.WereEnoughPeopleHealedForTheDay())
                    {
                        character.TryToSay("Well done!\nThat's it for today.\nGood night and\nsee you tomorrow.");
                        return "GotoSleepAfterHealingPeople";
                    }

                    if (CharacterInfectingBehavior.InfectedNpcManager.Instance.AllHealedNpcs == 0)
                    {
                        character.TryToSay("They need this potion.\nPlease find all the infected\nand heal them.");
                    }
                    else
                    {
                        character.TryToSay("So far so good!\nCome back to rest\nwhen you have cured\nmore people.");
                    }
                }
                else if (character.IsAdviser && CharacterInfectingBehavior.InfectedNpcManager.Instance.AllHealedNpcs == 0)
                {
                    character.TryToSay("You can approach people now.\nThe potion will protect you\nand heal the diseased.");
                }
            }
            else if (character.IsSpartess)
            {
                character.TryToSay("Please get this potion\nand go cure all the people.");
            }
            else if (character.IsAdviser)
            {
                character.TryToSay("Where is the potion\nyour wife made?\nWe all need it!");
            }

            return string.Empty;
        }

        /// <summary>
        /// The potion is shown again in House scenes while it is not carried.
        /// </summary>
        public override string OnEnteredScene(string sceneName)
        {
            if (sceneName.EndsWith("House"))
            {
                EnableOrDisableInventoryItem("Potion");
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The Spartess and the Adviser share one line here. OnSleep schedules bath and breakfast five
    /// seconds ahead; the manager then switches to SleepingAfterHealingPeople and calls
    /// GameManager.Sleep.
    /// </summary>
    private class GotoSleepAfterHealingPeople : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess || character.IsAdviser)
            {
                character.TryToSay("You helped enough\npeople for the day.\nTake some rest and\ncontinue tomorrow.");
            }

            return string.Empty;
        }

        public override string OnSleep(CharacterController2D player)
        {
            PrepareBathAndBreakfast(5, false);
            return "SleepingAfterHealingPeople";
        }
    }

    /// <summary>
    /// Once InfectedNpcManager reports enough healing for the day, talking to the Spartess returns
    /// to GotoSleepAfterHealingPeople, whose sleep leads back here. The two states form a repeating
    /// daily cycle.
    /// </summary>
    private class SleepingAfterHealingPeople : GameState
    {
        public override string OnEncounter(CharacterTalkingBehavior character)
        {
            if (character.IsSpartess)
            {
                if (CharacterInfectingBehavior.InfectedNpcManager.Instance.WereEnoughPeopleHealedForTheDay())
                {
                    character.TryToSay("Excellent!\nYou saved so many lives.\nSome resting is long overdue.");
                    return "GotoSleepAfterHealingPeople";
                }

                character.TryToSay("You know the drill:\nsleep, eat,\nsave the world, repeat!");
            }
            else if (character.IsAdviser)
            {
                character.TryToSay("A little bit more\nthan a dozen.\nThen I'd call it a day.");
            }

            return string.Empty;
        }
    }
    #endregion
}
