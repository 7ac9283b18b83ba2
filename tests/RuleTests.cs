/*
 * Rule tests pin single game rules using the PlayTest helpers, mostly on small levels built inside
 * Load with Level and the Scenes factories. They cover how a saved chapter is restored, which line
 * an NPC picks, how long a line shows, prices, inventory and player-state saves, where the player
 * spawns, tick thresholds, HUD colours, map scrolling and the daily healing quota.
 */
using System.Linq;
using CharacterInfectingBehavior;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : PlayTest
{
    /// <summary>
    /// An unknown saved name restores Intro. The house pig shows from GotoSleepAfterFood onward,
    /// including at later chapters.
    /// </summary>
    [Theory]
    [InlineData("Nonsense", "Intro", false)]
    [InlineData("FindFood", "FindFood", false)]
    [InlineData("GotoSleepAfterFood", "GotoSleepAfterFood", true)]
    [InlineData("SleepingAfterHealingPeople", "SleepingAfterHealingPeople", true)]
    public void Chapters_OrderShowsTheHousePigAndAnUnknownNameFallsBackToIntro(string saved, string chapter, bool pig)
    {
        Play("2_House", saved);

        Assert.Equal(chapter, Chapter);
        Assert.Equal(pig, SceneObject("Pig").activeSelf);
    }

    [Theory]
    [InlineData("Pythia", "FindTheCrackedHydria", "Map", "I see you found the map.")]
    [InlineData("Pythia", "FindTheCrackedHydria", "", "You will find the hydria")]
    [InlineData("Pythia", "GotoSleepAfterCrackedHydria", "", "I hid a magical artifact")]
    [InlineData("Pythia", "GotoSleepAfterFilledHydria", "", "The location of the map")]
    [InlineData("Pythia", "AfterWashing", "", "You need wood")]
    [InlineData("Pythia", "GotoSleepAfterRose", "PowerUp", "Not even the Gods")]
    [InlineData("TalkingAboutShieldsNpc", "Intro", "", "Are you afraid")]
    [InlineData("TalkingAboutShieldsNpc", "FindRose", "Shield1 Shield2", "Could you please")]
    [InlineData("TalkingAboutShieldsNpc", "FindRose", "Shield1 Shield2 Shield3", "I changed my mind")]
    public void Lines_PythiaAndTheShieldsComeBeforeTheChapterAndTheMonologue(string npc, string chapter, string items, string line)
    {
        PlayerPrefs.SetString("State", chapter);
        Load(() =>
        {
            Level();
            var pythia = Scenes.Npc("Pythia", 2, false, false);
            pythia.transform.parent.GetComponent<Character>().IsPythia = true;
            // Both NPCs get the same "Hello" monologue. Every expected line differs from it, so
            // these rows show that item and chapter lines take priority over the monologue.
            pythia.Monologue = Scenes.Npc("TalkingAboutShieldsNpc", -2, false, false).Monologue = "Hello";
        });
        // The oracle's map counts as collected in every row, and Map in the inventory selects
        // Pythia's map line.
        Gm.IsOracleMapCollected = true;
        foreach (var item in items.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        {
            Inventory.Instance.TryToAdd(item);
        }

        Enter(npc);

        Assert.StartsWith(line, Said(npc));
        // Only the row holding exactly the Map sets IsMapIntroduced.
        Assert.Equal(items == "Map", Gm.IsMapIntroduced);
    }

    // An NPC walking with a mover, its talk finished listener counted.
    CharacterTalkingBehavior Walker(out GameObjectMover mover)
    {
        CharacterTalkingBehavior talk = null;
        GameObjectMover m = null;
        Load(() =>
        {
            Level();
            talk = Scenes.Npc("Walker", 2, false, false);
            m = talk.transform.parent.gameObject.AddComponent<GameObjectMover>();
            m.GameObjectToMove = m.gameObject;
            m.myWaypoints = new GameObject[0];
        });
        mover = m;
        return talk;
    }

    /// <summary>
    /// Without interrupt, the second line is dropped while the first is showing. With interrupt, it
    /// replaces the first.
    /// </summary>
    [Theory]
    [InlineData(false, "First")]
    [InlineData(true, "Second")]
    public void TryToSay_DropsOrInterruptsTheLineShowing(bool canInterrupt, string shown)
    {
        var talk = Walker(out _);

        talk.TryToSay("First");
        talk.TryToSay("Second", canInterrupt);

        Assert.Equal(shown, Said("Walker"));
    }

    [Fact]
    public void TryToSay_ShowsTheBubbleAndFreezesTheWalkerBySecondsPerEightLetters()
    {
        var talk = Walker(out var mover);

        // A 30-letter line keeps the bubble up and the mover paused at 4.9 s, and both end by 5.1
        // s.
        talk.TryToSay(new string('a', 30));
        Host.Run(4.9f);
        Assert.NotNull(Said("Walker"));
        Assert.True(mover.Paused);
        Host.Run(0.2f);

        Assert.Null(Said("Walker"));
        Assert.False(mover.Paused);
    }

    /// <summary>
    /// The columns are price, price unit, coins held, whether Shield1 is held, whether the apple is
    /// taken, and coins left. For example, price 3 with 5 coins is taken and leaves 2, while 2
    /// coins is refused and keeps 2.
    /// </summary>
    [Theory]
    [InlineData(0, "Coin", 0, false, true, 0)]
    [InlineData(3, "Coin", 5, false, true, 2)]
    [InlineData(3, "Coin", 2, false, false, 2)]
    [InlineData(2, "Shield1", 0, true, true, 0)]
    [InlineData(2, "Shield1", 0, false, false, 0)]
    public void Collectable_IsFreeOrPaidInCoinsOrAnItemElseRefused(int price, string unit, int coins, bool held, bool taken, int left)
    {
        Edible apple = null;
        Load(() =>
        {
            Level();
            apple = Scenes.Collectable<Edible>("Apple", null, 1, 0);
            apple.Price = price;
            apple.PriceUnit = unit;
        });
        Player.coins = coins;
        if (held)
        {
            Inventory.Instance.TryToAdd("Shield1");
        }

        Enter("Apple");

        Assert.Equal(taken, apple.Taken);
        // A taken apple raises satiation from 8 to 9.
        Assert.Equal(taken ? 9 : 8, Player.satiation);
        Assert.Equal(left, Player.coins);
        // A shield payment uses up the Shield1 held, so no row ends with it.
        Assert.False(Inventory.Instance.Contains("Shield1"));
    }

    [Fact]
    public void Inventory_SavesReloadsRestoresAndRefusesToUseWhatIsNotHeld()
    {
        Load(() => Level());
        var inventory = Inventory.Instance;
        inventory.TryToAdd("Map");
        inventory.TryToAdd("Pig");
        // Adding an item already held is refused.
        Assert.False(inventory.TryToAdd("Map"));
        inventory.Save();
        // One save goes to the default key and another to the "CONTINUE_" prefix, so each can be
        // restored separately.
        inventory.Save("CONTINUE_");

        // Use fails for an item not held and removes one that is held.
        Assert.False(inventory.Use("Rose"));
        Assert.True(inventory.Use("Pig"));
        Assert.Equal("[1] Map", inventory.Describe());
        Assert.False(inventory.ContainsAll("Map", "Pig"));
        inventory.Reload();
        Assert.Equal("[2] Map Pig", inventory.Describe());
        Assert.True(inventory.ContainsAll("Pig", "Map"));
        Inventory.Clear();
        Assert.Equal("[0] ", Inventory.Output());
        Inventory.RestoreFrom("CONTINUE_");
        Assert.Equal("[2] Map Pig", Inventory.Output());
    }

    [Fact]
    public void PlayerState_ContinueCopiesBackStatsKeepCountingAndResetClearsAll()
    {
        Load(() => Level());
        var state = PlayerState.Read();
        state.Coins = 5;
        state.Save();
        // The hearts-lost stat adds up (1.5 + 1 = 2.5) and, like lives lost, survives restoring
        // the continue point. Coins come from the continue copy.
        PlayerState.UpdateStatHeartsLost(1.5f);
        PlayerState.UpdateStatHeartsLost(1);
        PlayerState.ResetToContinueState();
        Assert.Equal(5, PlayerState.Read().Coins);

        state.Coins = 2;
        state.SaveStateToContinue("2_House");
        PlayerState.UpdateStatLivesLost();
        PlayerState.ResetToContinueState();
        var read = PlayerState.Read();
        Assert.Equal((2, "2_House", 2.5f, 1), (read.Coins, read.SceneToLoadOnApplicationStart, read.StatsHeartsLost, read.StatsLivesLost));
        Assert.Contains("StatsHeartsLost:2.5\n", read.ToString());

        // Reset clears everything to the defaults: 0 coins, 10 health, day 1, From_Exit_to_Intro
        // and zero stats.
        PlayerState.Reset();
        read = PlayerState.Read();
        Assert.Equal((0, 10f, 1, "From_Exit_to_Intro", 0f, 0), (read.Coins, read.Health, read.CurrentDay, read.LatestCheckpoint, read.StatsHeartsLost, read.StatsLivesLost));
        // The held state object still has 2 coins, so saving it and restoring gives 2.
        state.Save();
        PlayerState.ResetToContinueState();
        Assert.Equal(2, PlayerState.Read().Coins);
    }

    /// <summary>
    /// A Bed checkpoint spawns at the bed, at (6, 3), and counts as coming from sleep. A door
    /// checkpoint spawns at the door whose name has the scenes swapped, at x -8. Any other
    /// checkpoint uses the scene's place at (0, 0).
    /// </summary>
    [Theory]
    [InlineData("Bed", 6, 3)]
    [InlineData("From_1_Intro_to_2_House", -8, 0)]
    [InlineData("From_Exit_to_Intro", 0, 0)]
    public void WhereToSpawn_TheBedOrTheDoorWithTheInvertedNameElseTheScenePlace(string checkpoint, float x, float y)
    {
        PlayerState.SaveSceneToLoadOnApplicationStart("2_House", checkpoint);

        Play("2_House");

        Assert.Equal(new Vector3(x, y), Player.transform.position);
        Assert.Equal(new Vector3(x, y), Player.SpawnLocation);
        Assert.Equal(checkpoint == "Bed", Gm.IsComingFromSleep());
    }

    /// <summary>
    /// The columns are viruses, satiation, ticks, expected health and expected satiation, starting
    /// from 6 health. For example, 10 viruses cost a heart in one tick while 9 do not, and 10
    /// satiation heals to 7 in two ticks.
    /// </summary>
    [Theory]
    [InlineData(10, 8, 1, 5, 8)]
    [InlineData(9, 8, 1, 6, 8)]
    [InlineData(5, 8, 2, 5, 8)]
    [InlineData(4, 8, 2, 6, 8)]
    [InlineData(0, 1, 1, 5, 1)]
    [InlineData(0, 5, 3, 6, 5)]
    [InlineData(0, 5, 4, 5, 5)]
    [InlineData(0, 6, 4, 6, 6)]
    [InlineData(0, 10, 2, 7, 10)]
    [InlineData(0, 8, 7, 6, 7)]
    public void Tick_DamagesHealsAndHungersAtItsThresholds(float viruses, float satiation, int ticks, float health, float satiationAfter)
    {
        Play("1_Intro");
        Player.viruses = viruses;
        Player.satiation = satiation;

        for (var i = 0; i < ticks; i++)
        {
            Player.GetComponent<Tick>().Execute();
        }

        Assert.Equal((health, satiationAfter), (Player.health, Player.satiation));
    }

    [Fact]
    public void Hud_ColoursVirusIconsFromDangerAndCriticalAndFlagsHunger()
    {
        Play("1_Intro");
        var satiation = Gm.UISatiation.GetComponent<Animator>();

        // The ten virus icons are coloured as 4 white, 5 in the danger colour, then 1 in the
        // critical colour.
        var colours = Enumerable.Range(0, 10).Select(i => Gm.UIVirus.transform.GetChild(i).GetComponent<Image>().color);
        Assert.Equal(Enumerable.Repeat(Color.white, 4).Concat(Enumerable.Repeat(Gm.UIVirusDangerousColor, 5))
            .Append(Gm.UIVirusCriticalColor), colours);
        // Losing 3 satiation flags Hungry but not Critical, and losing 4 more flags Critical.
        Player.Eat(-3);
        Assert.Equal((true, false), (satiation.GetBool("Hungry"), satiation.GetBool("Critical")));
        Player.Eat(-4);
        Assert.True(satiation.GetBool("Critical"));
    }

    [Fact]
    public void PauseManager_MapScrollsToItsLimitsAndEscapeStepsBack()
    {
        Play("1_Intro");
        var pause = Gm.PauseManager;
        Inventory.Instance.TryToAdd("Map");
        pause.Pause();
        pause.ShowMap();

        // After one second of right and down input, the map stops at its limit of (-550, 1000).
        // MoveToRight then shifts it to (-500, 1000).
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        CrossPlatformInputManager.SetAxis("Vertical", -1);
        Host.Run(1);
        Assert.Equal(new Vector2(-550, 1000), pause.GetLastMapPosition());
        pause.MoveToRight();
        Assert.Equal(new Vector2(-500, 1000), pause.GetLastMapPosition());
        // The first Escape steps back from the map to the paused menu. The second Escape resumes
        // the game and hides the pause manager.
        pause.OnEscapePressed();
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain(Object.FindObjectsOfType<Image>(), i => i.name == "MapImage");
        Assert.True(Find<Button>("ResumeButton").isActiveAndEnabled);
        pause.OnEscapePressed();
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.gameObject.activeSelf);
    }

    [Fact]
    public void Infected_TheDailyQuotaIsThirteenAndSleepRenewsIt()
    {
        PlayerPrefs.SetString("State", "GoHealThePeople");
        Load(() =>
        {
            Level();
            Scenes.Npc("Spartess", -2, true, false);
            // There are 14 sick NPCs, one more than the quota of 13, so the last heal shows that
            // the count stays at zero.
            for (var i = 0; i < 14; i++)
            {
                var talk = Scenes.Npc("Sick" + i, i, false, false);
                talk.gameObject.AddComponent<InfectedNpc>().YellowCircle = Scenes.Make("Circle", talk.transform.parent, 0, 2);
            }
        }, "4_Town");
        Inventory.Instance.TryToAdd("Potion");
        Enter("Sick0");
        Enter("Spartess");
        // Spartess gives the "So far so good!" line after one heal.
        Assert.StartsWith("So far so good!", Said("Spartess"));

        for (var i = 1; i < 13; i++)
        {
            Enter("Sick" + i);
        }
        Assert.Equal("0", Gm.UIVirusCountText.text);
        // At zero remaining, the bed marker appears on the HUD.
        Assert.True(Gm.UIVirusCountBed.activeSelf);
        Enter("Sick13");
        Assert.Equal((14, 0), (InfectedNpcManager.Instance.AllHealedNpcs, InfectedNpcManager.Instance.InfectedNpcToHeal));
        Enter("Spartess");
        Assert.Equal("GotoSleepAfterHealingPeople", Chapter);
        Gm.Sleep();
        // Sleeping starts a new day whose quota is not yet met.
        Assert.False(InfectedNpcManager.Instance.WereEnoughPeopleHealedForTheDay());
        PlayerState.ResetToContinueState();

        // Restoring the continue point keeps the 14 healed in total and renews the quota to 13.
        Assert.Equal((14, 13), (InfectedNpcManager.Instance.AllHealedNpcs, InfectedNpcManager.Instance.InfectedNpcToHeal));
    }
}
