/*
 * Per-scene controller that ties the player, the HUD and saved progress together. Awake finds the
 * player and the camera, checks the UI references, builds the HUD bars, copies saved PlayerState
 * values onto the player and this object, and indexes SceneObjects by name. RefreshGUI mirrors the
 * player's coins, health, satiation and viruses into the HUD. Checkpoints, level changes, sleep
 * and game over write a PlayerState snapshot built by PopulatePlayerState, so saved progress
 * always matches the live values at that moment.
 */
using System.Collections;
using UnityEngine;
using CharacterInfectingBehavior;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Passed by GoToCredits as the checkpoint name when the credits scene is loaded.
    /// </summary>
    private const string ToCreditsCheckpointName = "From_Any_Level_to_Credits";
    /// <summary>
    /// Sleep stores this as the checkpoint, and IsComingFromSleep tests for it.
    /// </summary>
    private const string SleepCheckpoint = "Bed";

    public int InitialVirus;
    public int InitialCoins;

    /// <summary>
    /// Instance is set only while it compares equal to null (a destroyed Unity object does too), so
    /// a later GameManager does not replace a live one but still runs its own setup.
    /// </summary>
    public static GameManager Instance = null;

    //properties
    public int CurrentDay { get; protected set; }

    //UI properties
    public int InitialHealth = 10;
    public int InitialSatiation = 5;
    public Text UICoins;
    public GameObject UIHealth;
    public GameObject UIHealthImage;
    public GameObject UISatiation;
    public GameObject UISatiationImage;
    /// <summary>
    /// Each virus icon is this much larger than the one before it (see BuildImageBars).
    /// </summary>
    public float UIVirusIncreasingFactor = 0.02f;
    public GameObject UIVirus;
    public GameObject UIVirusCount;
    public GameObject UIVirusImage;
    public Text UIVirusCountText;
    public GameObject UIVirusCountBed;
    public Color UIVirusDangerousColor = new Color(1f, 235f / 255f, 4f / 255f, 1);
    public Color UIVirusCriticalColor = Color.red;
    public PauseManager PauseManager;

    //scene names
    public string IntroSceneName = "1_Intro";
    public string GameOverSceneName = "GameOver";
    public string ContinueSceneName = "2_House";

    //Scene state variables
    [HideInInspector] public bool IsMapIntroduced;
    [HideInInspector] public bool IsShipOnTheRiver;
    [HideInInspector] public bool IsHouseThermometerCollected;
    [HideInInspector] public bool IsMazeMaskCollected;
    [HideInInspector] public bool IsOracleMapCollected;

    //prefabs
    public Respawner[] Respawners;
    /// <summary>
    /// Looked up by GameObject name through FindSceneObject.
    /// </summary>
    public GameObject[] SceneObjects;

    //private props
    private CharacterController2D _player;
    private GameObject _camera;

    private GameObject[] _uiHealthImages;
    private GameObject[] _uiSatiationImages;
    private GameObject[] _uiVirusImages;


    private Animator _cameraAnimator;
    private Animator _uiSatiationImagesAnimator;
    private Animator _uiHealthImagesAnimator;

    private Dictionary<string, GameObject> _sceneObjects;

    /// <summary>
    /// Checkpoint name that gets saved and later matched against Respawner.FromCheckpoint.
    /// </summary>
    private string _latestCheckpoint;

    /// <summary>
    /// The only setter kept active; RespawnSetterTriggered deactivates the previous one.
    /// </summary>
    private CharacterRespawnSetter _lastSetterTriggered;

    public GameObject VictoryExplosion;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = GetComponent<GameManager>();
        }

        SetupDefaults();
        // Called after setup so the NPC manager starts from an empty list for this scene.
        InfectedNpcManager.Instance.ResetSceneNpcList();
    }

    void Update()
    {
        // Escape pressed or the Menu button released both go to the PauseManager.
        if ((Input.GetKeyDown(KeyCode.Escape) || CrossPlatformInputManager.GetButtonUp("Menu")))
        {
            OnEscapePressed();
        }
    }

    private void SetupDefaults()
    {
        // Each lookup runs only while its field is still empty, so a reference that is already set
        // is kept.
        if (_player == null){
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if(player == null)
                Debug.LogError("Player not found in Game Manager");
            else
                _player = player.GetComponent<CharacterController2D>();
        }


        if (_camera == null){
            _camera = GameObject.FindGameObjectWithTag("MainCamera");

            if (_camera == null)
            {
                Debug.LogError("Camera not found in Game Manager");
            }
            else
            {
                // Needed later by AnimateCamera and GoToCredits.
                _cameraAnimator = _camera.GetComponent<Animator>();
            }
        }


        if (UICoins == null){
            Debug.LogError("Need to set UICoins on Game Manager.");
        }

        if (UIHealth == null || UIHealthImage == null){
            Debug.LogError("Need to set UIHealth and UIHealthImage on Game Manager.");
        }
        else{
            _uiHealthImagesAnimator = UIHealth.GetComponent<Animator>();
        }

        if (UISatiation == null || UISatiationImage == null){
            Debug.LogError("Need to set UISatiation and UISatiationImage on Game Manager.");
        }
        else
        {
            _uiSatiationImagesAnimator = UISatiation.GetComponent<Animator>();
        }

        if (UIVirus == null || UIVirusImage == null || UIVirusCount == null){
            Debug.LogError("Need to set UIVirus, UIVirusImage and UIVirusCount on Game Manager.");
        }

        if (UIVirusCountText == null){
            Debug.LogError("Need to set UIVirusCountText on Game Manager.");
        }

        if (UIVirusCountBed == null){
            Debug.LogError("Need to set UIVirusCountBed on Game Manager.");
        }

        if (PauseManager == null){
            Debug.LogError("Need to set PauseManager on Game Manager.");
        }

        //defaults
        PlayerState.SaveSceneToLoadOnApplicationStart(SceneManager.GetActiveScene().name);

        // Bars are sized from the player's maximum values; LoadPlayerState then sets the current
        // values, and Start's RefreshGUI shows or hides each icon.
        BuildImageBars();
        LoadPlayerState();
        LoadSceneObjects();
    }

    private void BuildImageBars()
    {
        // One heart per point of maximum health; the satiation bar below reuses the same count.
        int amountOfHearts = _player.maximumHealth;

        _uiHealthImages = new GameObject[amountOfHearts];

        for (int i = 0; i < amountOfHearts; i++)
        {
            var newHeart = Instantiate(UIHealthImage, Vector3.zero, Quaternion.identity);

            newHeart.transform.SetParent(UIHealth.transform);

            _uiHealthImages[i] = newHeart;
        }

        int amountOfFood = amountOfHearts;

        _uiSatiationImages = new GameObject[amountOfFood];

        for (int i = 0; i < amountOfFood; i++)
        {
            var newFood = Instantiate(UISatiationImage);

            newFood.transform.SetParent(UISatiation.transform);

            // SetParent keeps the world scale by default, so the local scale is reset to use the
            // parent's scale.
            newFood.transform.localScale = Vector3.one;

            _uiSatiationImages[i] = newFood;
        }

        int amountOfVirus = _player.maximumViruses;

        _uiVirusImages = new GameObject[amountOfVirus];

        for (int i = 0; i < amountOfVirus; i++)
        {
            var newVirus = Instantiate(UIVirusImage, Vector3.zero, Quaternion.identity);

            var defaultSize = newVirus.transform.localScale.x;

            newVirus.transform.SetParent(UIVirus.transform);

            //Must call this twice for some reason
            newVirus.transform.localScale = new Vector3(defaultSize, defaultSize);

            // With a default size of 1 and a factor of 0.02, icon 0 has scale 1.00 and icon 9 has
            // scale 1.18.
            var increasingFactor = defaultSize + (i * UIVirusIncreasingFactor);

            newVirus.transform.localScale = new Vector3(increasingFactor, increasingFactor);

            // Positions are 1-based and the critical threshold is checked first. With danger at 5
            // and critical at 8, icons 1–4 keep the prefab color, icons 5–7 get
            // UIVirusDangerousColor and icons 8 and up get UIVirusCriticalColor.
            if((i+1) >= _player.GetVirusCriticalCondition()){
                newVirus.GetComponentInChildren<Image>().color = UIVirusCriticalColor;
            }
            else if((i+1) >= _player.GetVirusDangerCondition()){
                newVirus.GetComponentInChildren<Image>().color = UIVirusDangerousColor;
            }


            _uiVirusImages[i] = newVirus;
        }
    }

    public void NearDeath()
    {
        // With both at 1, RefreshGUI shows exactly one heart and one food icon.
        _player.satiation = 1f;
        _player.health = 1f;
        RefreshGUI();
    }

    private void LoadSceneObjects()
    {
        if (SceneObjects != null)
        {
            _sceneObjects = new Dictionary<string, GameObject>();
            foreach (GameObject so in SceneObjects)
            {
                // Keys are object names, so two entries with the same name make Add throw.
                _sceneObjects.Add(so.name, so);
            }
        }
    }

    void Start()
    {
        RefreshGUI();
    }



    public void RespawnSetterTriggered(CharacterRespawnSetter characterRespawnSetter)
    {
        // If the same setter fires twice, it is deactivated and then kept as the last setter.
        if (_lastSetterTriggered != null)
        {
            _lastSetterTriggered.Deactivate();
        }

        _lastSetterTriggered = characterRespawnSetter;

        // The setter's GameObject name becomes the checkpoint, which WhereToSpawn compares with
        // Respawner.FromCheckpoint.
        _latestCheckpoint = characterRespawnSetter.gameObject.name;
        SaveGameSate();
    }

    public void OnCharacterRespawn()
    {
        if (_lastSetterTriggered != null)
        {
            // Does nothing until some setter has been triggered in this scene.
            _lastSetterTriggered.OnCharacterRespawn();
        }
    }

    public void ItemPlaced()
    {
        _player.PlaySound(_player.PlaceItemSFX);
    }

    //UI Methods
    public void OnEscapePressed()
    {
        PauseManager.OnEscapePressed();
    }

    public void OnPowerUpCollected()
    {
        _player.EnableDoubleJump();
    }

    public void RefreshGUI()
    {
        //Coins
        UICoins.text = _player.coins.ToString();

        //Health
        _uiHealthImagesAnimator.SetBool("OnCritical", _player.IsHealthCritical());

        // With health 10 the speed is 1, with health 4 it is 4, and with health 1 it is 5.5.
        float AnimationSpeed = ((10 - _player.health) / 2) + 1;//The lower the health, the faster the animation

        for (int i = 0; i < _uiHealthImages.Length; i++)
        {
            // An icon shows while health exceeds its index, so health 3.5 shows icons 0 to 3,
            // which is four hearts.
            _uiHealthImages[i].SetActive(_player.health > i);

            _uiHealthImages[i].GetComponent<Animator>().speed = AnimationSpeed;
        }

        //Satiation
        _uiSatiationImagesAnimator.SetBool("Hungry", _player.IsHungry());
        _uiSatiationImagesAnimator.SetBool("Critical", _player.IsCriticallyHungry());

        for (int i = 0; i < _uiSatiationImages.Length; i++)
        {
            _uiSatiationImages[i].SetActive(_player.satiation > i);
        }

        // Without a Potion, the bar shows one icon per virus. With a Potion, it switches to a
        // count of infected NPCs still to heal and the bed marker for the day.
        if (!Inventory.Instance.Contains("Potion"))
        {
            UIVirus.SetActive(true);
            UIVirusCount.SetActive(false);
            //Viruses
            for (int i = 0; i < _uiVirusImages.Length; i++)
            {
                _uiVirusImages[i].SetActive(_player.viruses > i);
            }
        }
        else
        {
            UIVirusCount.SetActive(true);
            UIVirus.SetActive(false);

            UIVirusCountText.text = InfectedNpcManager.Instance.InfectedNpcToHeal.ToString();

            UIVirusCountBed.SetActive(InfectedNpcManager.Instance.WereEnoughPeopleHealedForTheDay());
        }
    }

    public Respawner WhereToSpawn()
    {
        if (!string.IsNullOrEmpty(_latestCheckpoint))
        {
            foreach (Respawner respawner in Respawners)
            {
                // Returns the first exact, case-sensitive match; returns null when no checkpoint
                // is set or nothing matches.
                if (_latestCheckpoint.Equals(respawner.FromCheckpoint))
                {
                    return respawner;
                }
            }

        }

        return null;
    }

    public bool IsComingFromSleep(){
        return _latestCheckpoint == SleepCheckpoint;
    }

    public void Quit()
    {
        // Only desktop standalone players may quit; everywhere else, including the editor, the
        // call just logs.
        if (CanPlayerQuitApplication())
        {
            Application.Quit();
        }
        else
        {
            Debug.LogWarning("Ignoring quit. Player should not see this option.");
        }
    }

    //GameOver methods

    public void GameOver()
    {
        // The stat is recorded and the saved state reset before the scene load replaces this
        // scene.
        PlayerState.UpdateStatLivesLost();

        PlayerState.ResetToContinueState();
        SceneManager.LoadScene(GameOverSceneName);
    }

    //Ending methods
    public void BeatTheGame()
    {
        _player.Victory();

        // The explosion is optional; the victory and the credits still run without it.
        if(VictoryExplosion){  
            Instantiate(VictoryExplosion, _player.transform.position, _player.transform.rotation);
        }

        StartCoroutine(GoToCredits());
    }

    IEnumerator GoToCredits()
    {
        // Both waits use scaled time, so the credits load about 8.5 seconds after BeatTheGame.
        yield return new WaitForSeconds(1.5f);
        _cameraAnimator.SetTrigger("Victory");
        yield return new WaitForSeconds(7.0f);
        GoToLevel("Credits", ToCreditsCheckpointName);
    }

    public void GoToLevel(string targetLevel, string fromCheckpoint)
    {
        // SaveGameSate stores this checkpoint before any change below.
        _latestCheckpoint = fromCheckpoint;

        SaveGameSate();

        // Entering the continue scene also writes the continue save, with fromCheckpoint as the
        // checkpoint.
        if (targetLevel == ContinueSceneName)
        {
            SaveGameStateToContinue();
        }

        // When leaving the continue scene, the continue save gets the inverted collider name
        // instead of fromCheckpoint. If both conditions hold, it is written twice and the second
        // write wins.
        if (SceneManager.GetActiveScene().name == ContinueSceneName)
        {
            _latestCheckpoint = ChangeSceneOnCollide.InvertChangeSceneColliderName(fromCheckpoint);
            SaveGameStateToContinue();
        }

        SceneManager.LoadScene(targetLevel);
    }

    //Sleeping
    public void Sleep()
    {
        // The day advances and both saves are written even when no Blackout object is registered;
        // the sleep animation runs only when one is.
        CurrentDay++;

        InfectedNpcManager.Instance.ResetNpcsToHealToday();

        _latestCheckpoint = SleepCheckpoint;

        SaveGameSate();
        SaveGameStateToContinue();

        GameObject blackout;

        if (FindSceneObject("Blackout", out blackout))
        {
            _player.Sleep();
            blackout.GetComponent<BlackoutController>().Play();
            AnimateCamera("OnSleep");
        }
    }

    public void AnimateCamera(string trigger)
    {
        _cameraAnimator.SetTrigger(trigger);
        // The mask state is set together with each trigger, so the animator always sees the
        // current value.
        _cameraAnimator.SetBool("Masked", _player.HasMaskOn);
    }

    //Scene object utility methods

    public bool FindSceneObject(string name, out GameObject sceneObject)
    {
        // Returns false and a null object when the name was not registered.
        return _sceneObjects.TryGetValue(name, out sceneObject);
    }

    //Static methods

    public static bool CanPlayerQuitApplication()
    {
        var testPlatform = Application.platform;

        if (testPlatform == RuntimePlatform.OSXPlayer ||
            testPlatform == RuntimePlatform.WindowsPlayer ||
            testPlatform == RuntimePlatform.LinuxPlayer)
        {
            return true;
        }

        return false;
    }

    //Save/Load methods

    public void SaveGameStateToContinue()
    {
        // Both save methods build a fresh snapshot and differ only in which PlayerState method
        // stores it.
        PlayerState playerState = PopulatePlayerState();

        playerState.SaveStateToContinue(ContinueSceneName);
    }


    public void SaveGameSate()
    {
        PlayerState playerState = PopulatePlayerState();

        playerState.SaveAll();
    }

    /// <summary>
    /// Reads live player values; no saved state is touched.
    /// </summary>
    public void GetPlayerStats(out float viruses, out float coins, out float hearts, out float foods)
    {
        viruses = _player.viruses;
        coins = _player.coins;
        hearts = _player.health;
        foods = _player.satiation;
    }


    private void LoadPlayerState()
    {
        // Every field read here must also be written in PopulatePlayerState, or it is lost or
        // reset on the next save.
        PlayerState playerState = PlayerState.Read(InitialHealth, InitialSatiation, InitialVirus, InitialCoins);

        //Player
        _player.health = playerState.Health;
        _player.satiation = playerState.Satiation;
        _player.viruses = playerState.Viruses;
        _player.coins = playerState.Coins;

        //Scene
        IsMapIntroduced = playerState.IsMapIntroduced;
        IsShipOnTheRiver = playerState.IsShipOnTheRiver;
        IsHouseThermometerCollected = playerState.IsHouseThermometerCollected;
        IsMazeMaskCollected = playerState.IsMazeMaskCollected;
        IsOracleMapCollected = playerState.IsOracleMapCollected;
        _latestCheckpoint = playerState.LatestCheckpoint;
        CurrentDay = playerState.CurrentDay;
    }

    private PlayerState PopulatePlayerState()
    {
        // A snapshot of the current values, built anew for each save.
        return new PlayerState
        {
            // player
            Health = _player.health,
            Satiation = _player.satiation,
            Viruses = _player.viruses,
            Coins = _player.coins,

            //scene
            IsMapIntroduced = IsMapIntroduced,
            IsShipOnTheRiver = IsShipOnTheRiver,
            IsHouseThermometerCollected = IsHouseThermometerCollected,
            IsMazeMaskCollected = IsMazeMaskCollected,
            IsOracleMapCollected = IsOracleMapCollected,
            LatestCheckpoint = _latestCheckpoint,
            CurrentDay = CurrentDay
        };
    }


}
