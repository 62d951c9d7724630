/*
 * Drives a level's life cycle through static state. LoadLevel shows the loading screen and stores
 * the index in levelCache. continueLoading clears the old level and instantiates the level and
 * plane prefabs. Play starts once both RegisterBikeDidLoad and RegisterLevelDidLoad have fired, in
 * either order. LevelComplete and LevelCrash end play and show their result screens, and
 * ClearLevel tears everything down. Interstitials, play counts and level progress are recorded
 * along the way through AdHandler and PlayerPrefs.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static int levelCache = -1;
    static int retryCount = 0;
    public static int currentLevelID = -1;
    public static bool hasFinishedTutorial = true;
    public static bool playing = false;
    public static bool loading = false;
    public static bool has_selected_one_level = false;

    private static bool level_has_loaded = false;
    private static bool bike_has_loaded = false;
    private static GameObject bikeInstance;
    private static GameObject levelInstance;

    public static void checkInterstitial()
    {
        retryCount++;
        // Shows an interstitial on every third call: calls 3, 6, 9 and so on.
        if (retryCount % 3 == 0)
        {
            AdHandler.showInterstitial(false);
        }
    }

    /// <summary>
    /// -1 means not read yet. The setter resets it, so the next get reloads from PlayerPrefs;
    /// numPlays++ therefore reads the value, writes value + 1, and saves.
    /// </summary>
    private static int _numplays_cache = -1;
    public static int numPlays
    {
        get
        {
            if (_numplays_cache == -1)
            {
                _numplays_cache = PlayerPrefs.GetInt("numPlays", 0);

            }
            return _numplays_cache;
        }
        set
        {
            PlayerPrefs.SetInt("numPlays", value);
            _numplays_cache = -1;
            PlayerPrefs.Save();
        }
    }
    public static void doNextLevelAndInvokeRateScreen()
    {
        AdHandler.showInterstitial(false);
        if (currentLevelID >= 12 && PlayerPrefs.GetInt("shownRateScreen") != 1 && !Persistent.shownRateScreen)
        {
            Moo_LevelSelectSimple.show();
        }
        else
        {
            Moo_LevelSelectSimple.show();
        }
    }
    public static void restartLevel()
    {
        checkInterstitial();
        MooHud.hideEverything();
        LoadLevel(currentLevelID);
    }
    private static float lastAdHideTime = 0f;
    public static void tick()
    {
        if (Persistent.inEditor && Input.GetKeyDown(KeyCode.C))
        {
            LevelComplete();
        }

        // Runs at most once per 2.5 seconds, and the timer restarts whether or not the advert was
        // hidden.
        if (Time.time > lastAdHideTime + 2.5f)
        {
            if (playing == true && Motorcycle_Controller.self != null && Motorcycle_Controller.self.isGoodToGo())
            {
                AdHandler.hideAdvert();
            }
            lastAdHideTime = Time.time;

        }
        
    }
    
    /// <summary>
    /// Only records the request; the level is built when continueLoading runs and reads levelCache.
    /// </summary>
    public static void LoadLevel(int inLevel)
    {
        has_selected_one_level = true;
        Moo_LoadingScreen.show();
        loading = true;
        levelCache = inLevel;
        LoopScript.reset();
        MooManager.hideAllMenus();
        Moo_LoadingScreen.show();
    }
    public static void continueLoading()
    {
        continueLoadingLevel(levelCache);
    }
    static void continueLoadingLevel(int inLevel)
    {
        // ClearLevel(false) resets currentLevelID to -1 and both load flags, so the comparison
        // below holds for any inLevel other than -1.
        ClearLevel(false);
        levelCache = -1;
        // inLevel indexes both point arrays; an index past either one throws after the old level
        // is cleared but before any prefab is created.
        AirportManager.currentStartPoint = Persistent.self.startPoints[inLevel];
        AirportManager.currentEndPoint = Persistent.self.endPoints[inLevel];
        
        if (currentLevelID != inLevel)
        {
            // The prefab name is fixed, so levels differ only by the start and end points chosen
            // above.
            string levelString = "lev_1";
            levelInstance = (GameObject)Instantiate(Resources.Load(levelString, typeof(GameObject)));
        }
        bikeInstance = (GameObject)Instantiate(Resources.Load("planeglobal", typeof(GameObject)));
        currentLevelID = inLevel;
    }

    public static void RegisterBikeDidLoad()
    {
        bike_has_loaded = true;
        // Each Register method sets its own flag and tests both, so LoadingComplete runs when the
        // second one arrives; ClearLevel resets the flags for the next load.
        if (bike_has_loaded && level_has_loaded)
        {
            LoadingComplete();
        }
    }
    public static void RegisterLevelDidLoad()
    {
        level_has_loaded = true;
        if (bike_has_loaded && level_has_loaded)
        {
            LoadingComplete();
        }
    }

    private static void LoadingComplete()
    {
        MooManager.hideAllMenus();
        MooHud.hideEverything();
        MooHud.showGameStuff();
        AdHandler.hideAdvert();
        CameraFollow2D.self.menumode = false;
        Persistent.toastTimer = 1;
        numPlays++;
        GoogleAnalytics.LogEvent("Num Plays: " + numPlays);
        Bezier.createBeziers();

        // The landing trigger is placed at the end point, with its forward axis along the point's
        // up axis; level 20 gets no radar target.
        if (AirportManager.currentEndPoint != null)
        {
            GameObject newTrigger = (GameObject)Instantiate(Resources.Load("trig_landing", typeof(GameObject)));
            newTrigger.transform.position = AirportManager.currentEndPoint.gameObject.transform.position;
            newTrigger.transform.forward = AirportManager.currentEndPoint.gameObject.transform.up;
            if (currentLevelID != 20) {
                MeshRadar.registerTarget(AirportManager.currentEndPoint);
            }
        }
        else
        {
            Persistent.ToastIfEmpty("Unknown endpoint");
        }
        playing = true;
        loading = false;

        GoogleAnalytics.LogEvent("Loaded Level: " + currentLevelID);

    }

    public static void LevelComplete()
    {
        playing = false;
        Motorcycle_Controller.setFinished();
        // Raises levelMax only when this level is at or past the stored maximum, and never when
        // either value is 20. Example: stored 5, finishing level 5 gives 6; finishing level 3
        // leaves 5.
        if (PlayerPrefs.GetInt("levelMax",0) <= currentLevelID && PlayerPrefs.GetInt("levelMax") != 20 && currentLevelID != 20)
        {
            PlayerPrefs.SetInt("levelMax", currentLevelID + 1);
        }
        if (LoopScript.did_get_all_loops == true) {
            PlayerPrefs.SetInt("completed_" + currentLevelID, 1);
        }
        MooHud.hideEverything();

        GoogleAnalytics.LogEvent("Level Passed: " + currentLevelID);
        Moo_LevelPassed.show();
    }

    public static void LevelCrash()
    {
        playing = false;
        Motorcycle_Controller.setCrashed();
        // A too-close crash reason is recorded as a plain crash.
        if (Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE) {
            Persistent.crash_reason = Persistent.CRASH_REASON_CRASH;
        }
        SoundHandler.playClip(SoundHandler.self.clip_crash, true);
        SoundHandler.playClip(SoundHandler.self.clip_crash_2, true);
        Moo_LevelFailed.show();
        GoogleAnalytics.LogEvent("Level Failed: " + currentLevelID);
        MooHud.hideEverything();
    }

    public static void ClearLevel(bool reloadingSameLevel = false)
    {
        // Restores the system sleep timeout, lets the screen darken and clears the native wake
        // lock.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        iPhoneSettings.screenCanDarken = true;
        NativeTools.clearWakeLock();
        Bezier.clearBeziers();
        BoardingTriggers.cleanup();
        MooHud.hideEverything();
        CameraFollow2D.self.menumode = true;
        CameraFollow2D.gotoIntroPosition();
        AdHandler.hideAdvert();
        Persistent.doHintPause();
        ControlHandler.resetJoysticks();
        reloadingSameLevel = false;
        ControlHandler.throttleDown = false;
        // Destroys the plane and level instances and clears the load flags, so the next Register
        // pair starts from zero.
        if (bikeInstance != null)
        {
            Destroy(bikeInstance);
        }
        bike_has_loaded = false;
        if (!reloadingSameLevel && levelInstance != null)
        {
            Destroy(levelInstance);
        }
        level_has_loaded = false;
        Instructor.hideAll();
        Persistent.Toast(string.Empty);
        if (!reloadingSameLevel)
        {
            currentLevelID = -1;
        }
        LevelScript.clearMe();
        ControlHandler.hideControls();
        playing = false;
        LoopScript.reset();
        // Unloads assets no longer referenced after the destroys above, then forces a generation-0
        // collection and the native collector.
        Resources.UnloadUnusedAssets();
        System.GC.Collect(0, System.GCCollectionMode.Forced);
        NativeTools.runGarbageCollector();
    }
    
}
