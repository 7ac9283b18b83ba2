using UnityEngine;
using CharacterInfectingBehavior;

/// <summary>
/// To handle player state, do not use PlayerPrefs direcly. You should always use PlayerState, as it will
/// set the PlayerPrefs with the right values for the game to run properly.
/// Ex: On last checkpoint, the virus needs to go to zero.
/// Ex: When you die, the checkpoint needs to be back to initial.
/// </summary>
public class PlayerState
{
    private const string HealthKey = "Health";
    private const string SatiationKey = "Satiation";
    private const string VirusKey = "Virus";
    private const string CoinsKey = "Coins";
    private const string IsMapIntroducedKey = "IsMapIntroduced";
    private const string IsShipOnTheRiverKey = "IsShipOnTheRiver";
    private const string IsHouseThermometerCollectedKey = "IsHouseThermometerCollected";
    private const string IsMazeMaskCollectedKey = "IsMazeMaskCollected";
    private const string IsOracleMapCollectedKey = "IsOracleMapCollected";
    private const string LatestCheckpointKey = "LatestCheckpoint";
    private const string CurrentDayKey = "CurrentDay";
    private const string SceneToLoadOnApplicationStartKey = "SceneToLoadOnApplicationStart";
    private const string StatsHeartsLostKey = "StatsHeartsLost";
    private const string StatsVirusInfectionsKey = "StatsVirusInfections";
    private const string StatsLivesLostKey = "StatsLivesLost";

    // Keys for continue state.
    private const string MainPrefsPrefix = "";
    /// <summary>
    /// Continue data lives under the same key names with this prefix, so it sits beside the main
    /// save without overwriting it.
    /// </summary>
    private const string ContinueStatePrefsPrefix = "CONTINUE_";

    // Will set initial checkpoint only on first save.
    private const string InitialCheckpointForGame = "From_Exit_to_Intro";

    public float Health;
    public float Satiation;
    public float Viruses;
    public int Coins;
    public bool IsMapIntroduced;
    public bool IsShipOnTheRiver;
    public bool IsHouseThermometerCollected;
    public bool IsMazeMaskCollected;
    public bool IsOracleMapCollected;
    public string LatestCheckpoint;
    public string SceneToLoadOnApplicationStart;
    public int CurrentDay;
    public float StatsHeartsLost;
    public float StatsVirusInfections;
    public int StatsLivesLost;

    /// <summary>
    /// Reads only the main keys. Missing keys fall back to the defaults, so a fresh install starts
    /// at 10 health, 10 satiation, 0 virus, 0 coins, day 1. Flags are stored as ints, and any
    /// stored value other than 1 reads as false.
    /// </summary>
    public static PlayerState Read(
        float InitialHealth = 10f,
        float InitialSatiation = 10f,
        float InitialVirus = 0f,
        int InitialCoins = 0
    )
    {
        return new PlayerState
        {
            Health = PlayerPrefs.GetFloat(HealthKey, InitialHealth),
            Satiation = PlayerPrefs.GetFloat(SatiationKey, InitialSatiation),
            Viruses = PlayerPrefs.GetFloat(VirusKey, InitialVirus),
            Coins = PlayerPrefs.GetInt(CoinsKey, InitialCoins),
            IsMapIntroduced = PlayerPrefs.GetInt(IsMapIntroducedKey, 0) == 1,
            IsShipOnTheRiver = PlayerPrefs.GetInt(IsShipOnTheRiverKey, 0) == 1,
            IsHouseThermometerCollected = PlayerPrefs.GetInt(IsHouseThermometerCollectedKey, 0) == 1,
            IsMazeMaskCollected = PlayerPrefs.GetInt(IsMazeMaskCollectedKey, 0) == 1,
            IsOracleMapCollected = PlayerPrefs.GetInt(IsOracleMapCollectedKey, 0) == 1,
            LatestCheckpoint = PlayerPrefs.GetString(LatestCheckpointKey, InitialCheckpointForGame),
            SceneToLoadOnApplicationStart = PlayerPrefs.GetString(SceneToLoadOnApplicationStartKey),
            CurrentDay = PlayerPrefs.GetInt(CurrentDayKey, 1),
            StatsHeartsLost = PlayerPrefs.GetFloat(StatsHeartsLostKey, 0f),
            StatsVirusInfections = PlayerPrefs.GetFloat(StatsVirusInfectionsKey, 0f),
            StatsLivesLost = PlayerPrefs.GetInt(StatsLivesLostKey, 0),
        };
    }

    /// <summary>
    /// Save main state.
    /// </summary>
    public void Save()
    {
        // Writes only this object's fields. Inventory, game state and infected NPC data keep
        // whatever was last saved for them.
        Save(MainPrefsPrefix);
    }

    /// <summary>
    /// Save everything (for the current Player State, Inventory, GameStateManager and InfectedNpcManager).
    /// </summary>
    public void SaveAll()
    {
        // All four parts are written with the same prefix, so together they form one consistent
        // main save.
        Save(MainPrefsPrefix);
        Inventory.Instance.Save(MainPrefsPrefix);
        GameStateManager.Instance.Save(MainPrefsPrefix);
        InfectedNpcManager.Instance.Save(MainPrefsPrefix);
    }

    /// <summary>
    /// Save the current state in a special entry in PlayerPrefs to allow Continue before sleeping on the current map.
    /// </summary>
    public void SaveStateToContinue(string continueSceneName)
    {
        // Save(prefix) never writes the scene key, so it is set explicitly. ResetToContinueState
        // treats this key as the sign that a continue save exists.
        Save(ContinueStatePrefsPrefix);
        PlayerPrefs.SetString($"{ContinueStatePrefsPrefix}{SceneToLoadOnApplicationStartKey}", continueSceneName);
        Inventory.Instance.Save(ContinueStatePrefsPrefix);
        GameStateManager.Instance.Save(ContinueStatePrefsPrefix);
        InfectedNpcManager.Instance.Save(ContinueStatePrefsPrefix);
        // Copies the current last map position into the continue slot, so continuing returns to
        // the same map spot.
        PauseManager.SaveLastMapPosition(PauseManager.ReadLastMapPosition(), ContinueStatePrefsPrefix);
    }

    /// <summary>
    /// Writes neither SceneToLoadOnApplicationStart nor the stats. Changing those fields on an
    /// instance and calling Save does not persist them.
    /// </summary>
    private void Save(string keyPrefix)
    {
        PlayerPrefs.SetFloat(keyPrefix + HealthKey, this.Health);
        PlayerPrefs.SetFloat(keyPrefix + SatiationKey, this.Satiation);
        PlayerPrefs.SetFloat(keyPrefix + VirusKey, this.Viruses);
        PlayerPrefs.SetInt(keyPrefix + CoinsKey, this.Coins);
        PlayerPrefs.SetInt(keyPrefix + IsMapIntroducedKey, this.IsMapIntroduced ? 1 : 0);
        PlayerPrefs.SetInt(keyPrefix + IsShipOnTheRiverKey, this.IsShipOnTheRiver ? 1 : 0);
        PlayerPrefs.SetInt(keyPrefix + IsHouseThermometerCollectedKey, this.IsHouseThermometerCollected ? 1 : 0);
        PlayerPrefs.SetInt(keyPrefix + IsMazeMaskCollectedKey, this.IsMazeMaskCollected ? 1 : 0);
        PlayerPrefs.SetInt(keyPrefix + IsOracleMapCollectedKey, this.IsOracleMapCollected ? 1 : 0);
        PlayerPrefs.SetInt(keyPrefix + CurrentDayKey, this.CurrentDay);
        PlayerPrefs.SetString(keyPrefix + LatestCheckpointKey, this.LatestCheckpoint);
    }

    /// <summary>
    /// When you need to change the scene before sleeping, which this method, because the
    /// Sleep script has already received the order to save. It will be considered the current
    /// scene to come back to.
    /// </summary>
    /// <param name="sceneName">Scene to load and return to. When null (or), it is considered to be in the same scene as before.</param>
    /// <param name="checkpointName">When null (or empty string), it is considered to be at the same position as before.</param>
    public static void SaveSceneToLoadOnApplicationStart(string sceneName, string checkpointName = null)
    {
        PlayerPrefs.SetString(SceneToLoadOnApplicationStartKey, sceneName);
        // A null or empty checkpoint leaves the stored checkpoint as it was. The scene key is
        // written either way.
        if (!string.IsNullOrEmpty(checkpointName))
        {
            PlayerPrefs.SetString(LatestCheckpointKey, checkpointName);
        }
    }

    /// <summary>
    /// Reads the scene to load, as saved with <see cref="SaveSceneToLoadOnApplicationStart"/>.
    /// </summary>
    public static string ReadSceneToLoadOnApplicationStart(string fallback)
    {
        return PlayerPrefs.GetString(SceneToLoadOnApplicationStartKey, fallback);
    }

    /// <summary>
    /// Resets the global player state, as if it were a new Game and the player has just died.
    /// </summary>
    public static void Reset()
    {
        // Both the main and the continue copies are deleted, so a later Read returns the initial
        // defaults.
        foreach (var keyPrefix in new string[] { MainPrefsPrefix, ContinueStatePrefsPrefix })
        {
            PlayerPrefs.DeleteKey(keyPrefix + HealthKey);
            PlayerPrefs.DeleteKey(keyPrefix + SatiationKey);
            PlayerPrefs.DeleteKey(keyPrefix + VirusKey);
            PlayerPrefs.DeleteKey(keyPrefix + CoinsKey);
            PlayerPrefs.DeleteKey(keyPrefix + IsMapIntroducedKey);
            PlayerPrefs.DeleteKey(keyPrefix + IsShipOnTheRiverKey);
            PlayerPrefs.DeleteKey(keyPrefix + IsHouseThermometerCollectedKey);
            PlayerPrefs.DeleteKey(keyPrefix + IsMazeMaskCollectedKey);
            PlayerPrefs.DeleteKey(keyPrefix + IsOracleMapCollectedKey);
            PlayerPrefs.DeleteKey(keyPrefix + SceneToLoadOnApplicationStartKey);
            PlayerPrefs.DeleteKey(keyPrefix + LatestCheckpointKey);
            PlayerPrefs.DeleteKey(keyPrefix + CurrentDayKey);
            // Stats have a single unprefixed copy, so both passes delete the same keys.
            PlayerPrefs.DeleteKey(StatsHeartsLostKey);
            PlayerPrefs.DeleteKey(StatsVirusInfectionsKey);
            PlayerPrefs.DeleteKey(StatsLivesLostKey);
        }
        // Only the continue copies of these parts are cleared here. Their main copies are left to
        // their own owners.
        Inventory.Clear(ContinueStatePrefsPrefix);
        InfectedNpcManager.ClearAll(ContinueStatePrefsPrefix);
        GameStateManager.Clear(ContinueStatePrefsPrefix);
        PauseManager.ClearLastMapPositionKey(ContinueStatePrefsPrefix);
    }

    /// <summary>
    /// Stats go straight to PlayerPrefs rather than through an instance. A PlayerState read earlier
    /// keeps the old stat values.
    /// </summary>
    public static void UpdateStatLivesLost()
    {
        int lostLivesBefore = PlayerPrefs.GetInt(StatsLivesLostKey, 0);

        PlayerPrefs.SetInt(StatsLivesLostKey, lostLivesBefore + 1);
    }

    /// <summary>
    /// The amount is added as given, so a negative amount lowers the total.
    /// </summary>
    public static void UpdateStatHeartsLost(float amount)
    {
        float lostHeartsBefore = PlayerPrefs.GetFloat(StatsHeartsLostKey, 0);

        PlayerPrefs.SetFloat(StatsHeartsLostKey, lostHeartsBefore + amount);
    }

    public static void UpdateStatVirusInfections(float amount)
    {
        float virusInfectionsBefore = PlayerPrefs.GetFloat(StatsVirusInfectionsKey, 0);

        PlayerPrefs.SetFloat(StatsVirusInfectionsKey, virusInfectionsBefore + amount);
    }

    public static void ResetToContinueState()
    {
        // Without the continue scene key nothing is restored. With it, every continue value is
        // copied onto its main key. Stats are not part of the continue copy and keep counting
        // across continues.
        if (PlayerPrefs.HasKey($"{ContinueStatePrefsPrefix}{SceneToLoadOnApplicationStartKey}"))
        {
            PlayerPrefs.SetFloat($"{HealthKey}", PlayerPrefs.GetFloat($"{ContinueStatePrefsPrefix}{HealthKey}"));
            PlayerPrefs.SetFloat($"{SatiationKey}", PlayerPrefs.GetFloat($"{ContinueStatePrefsPrefix}{SatiationKey}"));
            PlayerPrefs.SetFloat($"{VirusKey}", PlayerPrefs.GetFloat($"{ContinueStatePrefsPrefix}{VirusKey}"));
            PlayerPrefs.SetInt($"{CoinsKey}", PlayerPrefs.GetInt($"{ContinueStatePrefsPrefix}{CoinsKey}"));
            PlayerPrefs.SetInt($"{IsMapIntroducedKey}", PlayerPrefs.GetInt($"{ContinueStatePrefsPrefix}{IsMapIntroducedKey}"));
            PlayerPrefs.SetInt($"{IsShipOnTheRiverKey}", PlayerPrefs.GetInt($"{ContinueStatePrefsPrefix}{IsShipOnTheRiverKey}"));
            PlayerPrefs.SetInt($"{IsHouseThermometerCollectedKey}", PlayerPrefs.GetInt($"{ContinueStatePrefsPrefix}{IsHouseThermometerCollectedKey}"));
            PlayerPrefs.SetInt($"{IsMazeMaskCollectedKey}", PlayerPrefs.GetInt($"{ContinueStatePrefsPrefix}{IsMazeMaskCollectedKey}"));
            PlayerPrefs.SetInt($"{IsOracleMapCollectedKey}", PlayerPrefs.GetInt($"{ContinueStatePrefsPrefix}{IsOracleMapCollectedKey}"));
            PlayerPrefs.SetString($"{SceneToLoadOnApplicationStartKey}", PlayerPrefs.GetString($"{ContinueStatePrefsPrefix}{SceneToLoadOnApplicationStartKey}"));
            PlayerPrefs.SetString($"{LatestCheckpointKey}", PlayerPrefs.GetString($"{ContinueStatePrefsPrefix}{LatestCheckpointKey}"));
            PlayerPrefs.SetInt($"{CurrentDayKey}", PlayerPrefs.GetInt($"{ContinueStatePrefsPrefix}{CurrentDayKey}"));
            Inventory.RestoreFrom(ContinueStatePrefsPrefix);
            GameStateManager.RestoreFrom(ContinueStatePrefsPrefix);
            InfectedNpcManager.RestoreAllFrom(ContinueStatePrefsPrefix);
            PauseManager.RestoreLastMapPositionFrom(ContinueStatePrefsPrefix);
        }
    }

    /// <summary>
    /// The instance fields reflect the moment of Read. Map position and NPC data are read live at
    /// call time, so they can differ from that moment.
    /// </summary>
    public override string ToString()
    {
        string s = $"=================================================\n";

        s += $"Virus:{this.Viruses}\n";
        s += $"Coins:{this.Coins}\n";
        s += $"Health:{this.Health}\n";
        s += $"Satiation:{this.Satiation}\n";
        s += $"LastMapPosition:{PauseManager.ReadLastMapPosition()}\n";
        s += $"CurrentDay:{this.CurrentDay}\n";
        s += $"IsMapIntroduced:{this.IsMapIntroduced}\n";
        s += $"IsShipOnTheRiver:{this.IsShipOnTheRiver}\n";
        s += $"IsHouseThermometerCollected:{this.IsHouseThermometerCollected}\n";
        s += $"IsMazeMaskCollected:{this.IsMazeMaskCollected}\n";
        s += $"IsOracleMapCollected:{this.IsOracleMapCollected}\n";
        s += $"SceneToLoadOnApplicationStart:{this.SceneToLoadOnApplicationStart}\n";
        s += $"LatestCheckpoint:{this.LatestCheckpoint}\n";
        s += $"InfectedNpcData:{InfectedNpcManager.ReadInfectedNpcsData()}\n";
        s += $"NpcsToHealToday:{InfectedNpcManager.ReadInfectedNpcsToHealToday(0)}\n";
        s += $"StatsHeartsLost:{this.StatsHeartsLost}\n";
        s += $"StatsVirusInfections:{this.StatsVirusInfections}\n";
        s += $"StatsLivesLost:{this.StatsLivesLost}\n";

        return s;
    }
}
