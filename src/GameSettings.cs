/*
 * Loads the game configuration once and hands it to the other managers, from a single object that
 * survives scene loads. Awake registers the instance and runs Setup, which builds the galaxy,
 * scores, achievements, weapons, market and player loadout, then raises OnSetupComplete. After
 * that Setup starts analytics and audio and sends a web request; its result sets the promotion
 * status and raises OnMainMenuGoing. While enabled, the object listens for level completion to
 * save scores, unlock planets and save currency.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class GameSettings : MonoBehaviour
{
    public enum BuildPlatforms
    {
        IOS,
        ANDROID,
        AMAZON
    }

    #region Constants
    public const int maxNumActiveWeapons = 3;
    public const int MAXAVAILABLEWEAPONSLOTS = 5;
    private const string HAS_INSTALLED = "has_installed";
    private const string PlaygroundSessionToken = "PlaygroundSessionToken";
    #endregion

    #region Public Vars
    public string defaultPlanet = "FUT0";
    #endregion //Public Vars

    public delegate void OnSetupCompleteHandler();
    /// <summary>
    /// Raised at the end of the first Setup, and again straight away on any later call, so a late
    /// listener can call Setup to get the signal.
    /// </summary>
    public static event OnSetupCompleteHandler OnSetupComplete;

    public delegate void OnMainMenuGoingHandler( string data );
    /// <summary>
    /// Raised once the promotion request has finished, with or without an error, and carries the
    /// log text built up during the request.
    /// </summary>
    public static event OnMainMenuGoingHandler OnMainMenuGoing;

    /// <summary>
    /// Set to Time.time only when the Instance getter resolves or creates the object. It stays -1
    /// if Awake alone set the instance.
    /// </summary>
    static float _timeCreated = -1f;
    private bool _hasSetup = false;
    private Galaxy galaxy;
    private static GalaxyDataVO galaxyData;
    private AchievementManager achievementManager;
    private WeaponsCatalog weaponCatalog;
    private MarketCatalog marketCatalog;
    private PlayerLoadout playerLoadout;

    public static bool useTouchMovements = true;

    public bool LastSceneGameplay
    {
        get { return lastSceneGameplay; }
        set { lastSceneGameplay = value; }
    }

    public bool LastLevelWon
    {
        get { return lastLevelWon; }
        set { lastLevelWon = value; }
    }

    public float LevelCooldown
    {
        get { return levelCoolDown; }
    }

    public bool ShowAllPlanets
    {
        get { return showAllPlanets; }
    }
    
    private bool lastSceneGameplay;
    private bool lastLevelWon;
    private float levelCoolDown;
    private bool showAllPlanets;
    public static List<int> scores = new List<int>();
    private static List<int> activeWeaponList = new List<int>();
    private static List<int> achievementsList = new List<int>();
    private static List<string> tips = new List<string>();
    private BuildPlatforms buildPlatform;

    public static BuildPlatforms GetBuildPlatform()
    {
        return Instance.buildPlatform;
    }


    private EnemyCatalog enemyCatalog;
    private PRINORIA_LevelLoadStarter _levelLoader;


    private static GameSettings _instance;
    /// <summary>
    /// Returns the cached instance, or else the first GameSettings found in the scene, or else a
    /// new object named __GameSettings with the component added. The `!` test uses Unity's
    /// object-to-bool conversion, so a destroyed instance also counts as missing.
    /// </summary>
    public static GameSettings Instance {
        get {
            if (!_instance) {
                _instance = FindObjectOfType (typeof(GameSettings)) as GameSettings;
                if (!_instance) {
                    GameObject newInstance = new GameObject ();
                    newInstance.name = "__GameSettings";
                    _instance = newInstance.AddComponent (typeof(GameSettings)) as GameSettings;
                }
                _timeCreated = Time.time;
            }

            return _instance;
        }
    }

    /// <summary>
    /// The level-complete subscription follows enable and disable, so a disabled object saves
    /// nothing.
    /// </summary>
    public void OnEnable()
    {
        PRINORIA_GameplayUIManager.OnLevelComplete += OnLevelComplete;
    }

    private void OnDisable()
    {
        PRINORIA_GameplayUIManager.OnLevelComplete -= OnLevelComplete;
    }
    /// <summary>
    /// The first call loads Config/GameData and passes each section to its manager. Later calls
    /// only raise OnSetupComplete again.
    /// </summary>
    public void Setup()
    {
        if (_hasSetup)
        {
            if (OnSetupComplete != null)
            {
                OnSetupComplete();
            }
            return;
        }

        GameDataVO gameData = WelralinUtils.DeserializeTextAsset<GameDataVO>("Config/GameData"); // config xml object
        levelCoolDown = gameData.gameParameters.levelCooldown;
        
		bool hasUnlockAllCheat = PlayerPrefs.HasKey("UNLOCK_ALL_PLANETS");

        // All planets are shown if the config flag is set or if the UNLOCK_ALL_PLANETS key exists
        // in PlayerPrefs with any value. For example, a false flag plus the key gives true.
        showAllPlanets = gameData.gameParameters.sectorMap_ShowAllPlanets || hasUnlockAllCheat;

        galaxy = new Galaxy();
        defaultPlanet = gameData.galaxy.defaultPlanet;

        ScoreManager scoreManager = ScoreManager.Instance;
        scoreManager.SetScoreData(gameData.scoreData);
        LeaderboardManager.Instance.Init(gameData.leaderboard);

        achievementManager = AchievementManager.Instance;
        gameData.allAchievements.Init();
        achievementManager.achievementVOs = gameData.allAchievements.achievements;
        achievementManager.Init();

        tips = gameData.tips;
        galaxy.Initialize(gameData.galaxy);

        weaponCatalog = WeaponsCatalog.Instance;
        weaponCatalog.ProcessConfigData(gameData.allWeapons);

        marketCatalog = new MarketCatalog();
        marketCatalog.ProcessGameItems(gameData.gameItems);

        _levelLoader = gameObject.AddComponent<PRINORIA_LevelLoadStarter>();


        playerLoadout = PlayerLoadout.Instance;
        // The slot limits go into PlayerLoadout's static fields before the player is loaded or
        // created, so both paths run after the configured values are in place.
        PlayerLoadout.START_WEAPONSLOTS = gameData.allWeapons.weaponSlotData.numStartingSlots;
        PlayerLoadout.MAX_WEAPONSLOTS = gameData.allWeapons.weaponSlotData.numMaxSlots;


        if (playerLoadout.HasPreexistingLoadout())
        {

            playerLoadout.LoadExistingPlayer();
        }

        else
        {
            playerLoadout.CreateNewPlayer();
        }

        // The flag is set and listeners are notified before the enemy catalog, analytics, audio
        // and promotion check are started.
        _hasSetup = true;
        if (OnSetupComplete != null)
        {
            OnSetupComplete();
        }


        enemyCatalog = new EnemyCatalog();
        enemyCatalog.ProcessConfigData(gameData.enemies);

        AnalyticsManager.StartSession();

        // The INSTALL event is logged only while the has_installed key is absent, so it fires once
        // per PlayerPrefs store.
        if( !PlayerPrefs.HasKey( HAS_INSTALLED ) )
        {
            AnalyticsManager.LogEvent("INSTALL", "INSTALL", "INSTALL");
            PlayerPrefs.SetInt(HAS_INSTALLED, 1);
        }

        AudioManager.CreateAudioManagerFromPrefab(Resources.Load<GameObject>("AudioManager"));
        checkIfZalvanoIsEnabled();
    }

    private void checkIfZalvanoIsEnabled()
    {
        StartCoroutine("WaitForZalvano");
    }

    /// <summary>
    /// Waits frame by frame for the promotion request and logs its headers. A response body of
    /// exactly "1" stores live, and any other body stores not live.
    /// </summary>
    IEnumerator WaitForZalvano()
    {
        string url = "http://www.promo-status.example/zalvano/is-zalvano-live";
        WWW www = new WWW(url);
        string startingTime = Time.time.ToString();
        string results = "starting request " + Time.time;
            int loopCount = 0;
            results += "\nabout to www loop";
            // The do-while yields at least one frame even if the request has already finished.
            // loopCount ends as the number of frames waited.
            do
            {
                loopCount++;
                yield return null;
            }
            while (!www.isDone);
            results += "\nending loop";

            foreach (string response in www.responseHeaders.Keys)
            {
                Debug.Log(response + " _ " + www.responseHeaders[response]);
            }

            if (www.error == null)
            {
                results += "\nWWW Ok!: " + www.text;
                Debug.Log("WWW Ok!: " + www.text);

                if (www.text == "1")
                {
                    Debug.Log("PROMOTION IS LIVE");
                    Instance.SetIsPromotionLive(true);
                }
                else
                {
                    Debug.Log("PROMOTION IS NOT LIVE");
                    Instance.SetIsPromotionLive(false);
                }

            }
            else
            {
                // On an error, the saved status is read back instead, which also applies promo
                // planet unlocks to the galaxy. The returned value is discarded.
                results += "\nWWW Error: " + www.error;
                Instance.GetIsPromotionLive();
            }
            if (OnMainMenuGoing != null)
            {
                OnMainMenuGoing(results);
            }
    }


    void Awake ()
    {
        // Assigned directly, so each GameSettings that wakes replaces the instance; the last to
        // wake wins.
        _instance = this;
        DontDestroyOnLoad( gameObject );
        Setup();
	}

    public string GetDefaultLevel()
    {
        return defaultPlanet;
    }

    /// <summary>
    /// Save Data devtool!
    /// </summary>
    /// <param name="didWin"></param>
    public void OnLevelComplete(bool didWin)
    {
        // Runs from the gameplay UI's level-complete event. On a win, it saves the current
        // planet's high score and target tier and unlocks the connected planets. On a win or a
        // loss it logs analytics and saves the player's currency.
        LastLevelWon = didWin;
        PlanetDataVO currentPlanet = galaxy.GetCurrentPlanet();

        if( didWin )
        {
            Debug.Log( "Player won the level" );
            Debug.Log( "currentPlanet == " + currentPlanet.name + " _ canPlay == " + currentPlanet.CanPlay );
            Debug.Log( "Setting a score of " + currentPlanet.planetScore.PlanetHighScore + " to data." );
            Debug.Log("LastLevelWon: " + LastLevelWon);

            
            GameDataManager.SetLevelScore(currentPlanet.sectorId, currentPlanet.id, currentPlanet.planetScore.PlanetHighScore, currentPlanet.planetScore.ScoreTargetTier);
            Debug.Log("UNLOCK CONNECTED PLANETS <----------------------------------------------------");
			galaxy.UnlockConnectedPlanets (currentPlanet.sectorId, currentPlanet.id);

            AnalyticsManager.LogEvent("Level", "Complete", currentPlanet.name);
        }
        else
        {
            Debug.Log("player didn't win");
            AnalyticsManager.LogEvent("Level", "Fail", currentPlanet.name);
        }
		
        GameDataManager.SetCurrency(ScoreManager.PlayerCurrency);
    }

    void UnlockPlanet(PlanetDataVO inPlanet)
    {
        inPlanet.CanPlay = true;
    }

    /// <summary>
    /// GetBytes does not emit the byte-order mark even though the encoder is created with it
    /// enabled. Only the string's bytes are written at the stream's current position.
    /// </summary>
    private static void AddText(FileStream fs, string value)
    {
        byte[] info = new UTF8Encoding(true).GetBytes(value);
        fs.Write(info, 0, info.Length);
    }
    
    public static SectorDataVO GetSectorInformation(int inId)
    {
        return null;
    }

    public static int GetPlayerPlanetRank(string planetId, uint inScore)
    {
        return 1;
    }

    /// <summary>
    /// Removes the saved score of each planet in each sector of galaxyData. galaxyData must be
    /// assigned first, because its sectors are read directly.
    /// </summary>
    private void ClearPlayerScores()
    {
        // Need to do this to delete the local score data
        foreach(KeyValuePair<string, SectorDataVO> sectorVO in galaxyData.sectors)
        {
            foreach(KeyValuePair<string, PlanetDataVO> planetVO in sectorVO.Value.planets)
            {
                GameDataManager.RemoveLevelScore(planetVO.Value.id, planetVO.Value.sectorId);
            }
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so with 3 tips it picks index 0, 1 or
    /// 2. A null or empty list gives the fixed store hint.
    /// </summary>
    public string GetRandomTip()
    {
        if(tips != null && tips.Count > 0)
            return tips[Random.Range(0, tips.Count)];
        return "visit the store to buy and upgrade weapons!";

    }

    private bool isPromotionLive;

    /// <summary>
    /// Caches and saves the flag. It does not pass the status to the galaxy the way
    /// GetIsPromotionLive does.
    /// </summary>
    public void SetIsPromotionLive(bool isLive)
    {
        isPromotionLive = isLive;

        // save the status in the preferences
        GameDataManager.SetPromotionStatus(isLive);
        Debug.Log("isPromotionLive: " + isPromotionLive);
    }

    /// <summary>
    /// Overwrites the cached flag with the saved value and applies promo planet unlocks. It needs
    /// galaxy, so it must run after Setup.
    /// </summary>
    public bool GetIsPromotionLive()
    {
        isPromotionLive = GameDataManager.GetPromotionStatus();

        galaxy.SetPromoPlanetUnlocks(isPromotionLive);
        
        return isPromotionLive;
    }

    /// <summary>
    /// Awards 1000 by default, or the value under "amount"; for example, {"amount":"250"} awards
    /// 250. A parse or conversion error is logged and the default is kept, and the finally block
    /// awards the amount in every case.
    /// </summary>
    public void AwardFreeSK (string message)
    {
        Debug.Log("AwardFreeSK: " + message);
        uint amount = 1000;

        try
        {
            JSONObject jsonParams = new JSONObject(message);
            Debug.Log("json: " + jsonParams.ToString());
            Dictionary<string, string> dict = jsonParams.ToDictionary();
            Debug.Log("dict: " + dict.ToString());

            if (dict.ContainsKey("amount"))
            {
                Debug.Log("dict contained amount key");
                amount = System.Convert.ToUInt32(dict["amount"]);
                Debug.Log("new amount: " + amount);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log ("Exception parsing message in AwardFreeSK: " + e);
        } 
        finally
        {
            Debug.Log ("final amount: " + amount);
            ScoreManager.AwardFreeSK(amount); // corresponds to a $10 spinston pack
        }
    }
}
