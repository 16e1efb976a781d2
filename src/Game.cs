/*
 * Drives a level-based game session: it persists and restores the current level, loads level
 * prefabs by name, and swaps them in while the old one is hidden and then destroyed. Play,
 * OnPlayerDeath, ResumePlay and the gameOver setter move a round between playing, the extra-life
 * screen, the store and the score menu, and pause and resume the Everyplay recording along the
 * way. Most state is static and is reached through the single instance set in Awake, so Awake must
 * run before anything touches level. Remote Parse config is fetched every three minutes and sets
 * the ad network order, and a Google Play connection can show the leaderboard migration screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Game : BaseClass {

    public static Game instance;
    public Spawner rowSpawner;
    public MyPlayer player;
    public bool started = false;
    public GameObject swipe;
    public static bool firstRow;
    public Font font;
    public static bool gameWin = false;
    public float appVersion;
    int _score;
    float _time;
    bool _gameOver;
    static int _level = 0;
    public int nbLevels;
	public bool reloadHomeScreen = false;
	public Sprite star;
	public Sprite starOpen;
	float idleTime;
	public static bool showResults;
	public bool unlockAllLevels;
    public static float playedTime; 
    public static bool IsPlaying = false;
    public static bool returnOnExtralifeScreen = false;
    public static bool dontUseSpeeder = false;
    public static int usedLivesInRound = 0; // used live for one zone (if user has no lives in purse we return at the beging of level)
	static bool firstTime = true;
	/// <summary>
	/// Zero-based level index. Setting it loads the prefab named one higher, so value 0 loads
	/// resource "Level1". The old manager is kept in prevLevelManager so PrepareNewLevel can hide
	/// it and DestroyPreviousLevel can destroy it. The index is then saved as lastPlayedLevel and
	/// the level is reset through InitLevel.
	/// </summary>
	public static int level {
		get {return _level;}
		set { 
			isLevelChangeInprogress = true;
			instance.prevLevelManager = currentLevelManager;
			_level = value;
            string levelName = "Level" + (_level+1).ToString();
            currentLevelManager = instance.InstantiateLevel(levelName);
		    if(currentLevelManager == null) {
                 Debug.Log("******* ERROR***** cant load:"+levelName); 
            }
            PlayerPrefs.SetInt("lastPlayedLevel", _level);
			PlayerPrefs.Save();
			instance.InitLevel();
		}
	} 
    public Transform MenusTransform;
    public bool gameOver
    {
		get {return _gameOver;}
		set {
			// Any assignment ends the round. Resetting timeScale to 1 matters because CoGameOver
			// waits with scaled-time WaitForSeconds, which would never finish at timeScale 0.
			_gameOver = true;// simulating game over for Everyplay start temporaly true here
            dontUseSpeeder = true;
			Time.timeScale = 1;
			MenuManager.instance.bannerDelay = 0.5f;
            StartCoroutine(CoGameOver());
		}
    }
    public static bool menuManagerIsReady;
    public static bool gameOnPause;
    public static bool closeScoreScreen;
    public static bool closePauseScreen;
    public static bool playerCantCollide;
    public static LevelManager currentLevelManager;
    public static bool isLevelChangeInprogress;
    public static bool shouldShowInstructions;

    public int showAdsAfterDeathCount = 5;
    public Material speedBeltMaterial;

    /// <summary>
    /// Frame time used by Update and FinishCameraMovement, read from Time.deltaTime on every
    /// access.
    /// </summary>
    public static float deltaTime
    {
        get
        {
            return Time.deltaTime;
        }
    }

    public int testPart;

    public int score {
		get { return _score; }
		set {
			_score = value;
		}
	}

    public float time {
		get { return _time; }
		set { 
			_time = value;
		}
	}
	
	/// <summary>
	/// True only after Play has set started, while the game is not slowed or paused through
	/// timeScale, and before game over.
	/// </summary>
	public bool running {
		get { return started && Time.timeScale == 1 && !_gameOver;}
	}
	
	public BaseClass pauseButton;

    public GameObject leaderboardMigration;
    public GameObject instructionsScreen;

    LevelManager prevLevelManager;

    void Awake()
    {

        Debug.Log("Game ****** AWAKE! ******");
        instance = this;
        
        //Initialize ad networks
        AdManager.instance.AdsDisabled = EncryptedPlayerPrefs.GetInt("removed_ads") == 1;
        AdManager.instance.InitNetworks();

        // ParseConfigCallback runs after every fetch, including the repeated ones from
        // UpdateParseConfig.
        ParseHelper.Initialize(ParseConfigCallback);
        StartCoroutine(UpdateParseConfig());
        
		int v = EncryptedPlayerPrefs.GetInt("stars_"+level, 0);
		
		Application.targetFrameRate = 60;
        if (EncryptedPlayerPrefs.GetInt("is_unlocked_track_0", 0) == 0)
        {
			EncryptedPlayerPrefs.SetInt("is_unlocked_track_0", 1);
			PlayerPrefs.Save();
		}
		
        // Instructions default to shown when the preference has never been written.
        if(PlayerPrefs.HasKey("shouldShowInstructions")) {
            shouldShowInstructions = Convert.ToBoolean(PlayerPrefs.GetInt("shouldShowInstructions", 1));
        }
        else {
            shouldShowInstructions = true;            
        }
    }

    IEnumerator UpdateParseConfig()
    {
        // Runs for as long as this component lives, fetching every 180 seconds.
        while(true)
        {
            ParseHelper.FetchConfig();
            yield return new WaitForSeconds(3 * 60); //fetch configs every 3 minutes
        }
    }

    // Use this for initialization
    IEnumerator Start()
    {
        Debug.Log("Game ****** START! ******");

        // A returning player resumes the saved level, and a first launch starts at index 0 and
        // sends a registration event. Either path runs the level setter, which instantiates the
        // level that InitializePlayerPosition and Activate then use.
        if (PlayerPrefs.HasKey("lastPlayedLevel"))
            Game.level = PlayerPrefs.GetInt("lastPlayedLevel", 0);
        else
        {
            Game.level = 0;
            //Register EVENT 1 in fiksu
            Fiksu.UploadRegistration(Fiksu.FiksuRegistrationEvent.EVENT1);
        }

       

        if(!Game.shouldShowInstructions && instructionsScreen)
        {
            Destroy(instructionsScreen);
        }

        InitializePlayerPosition();
        currentLevelManager.Activate();
        
        // Waits one frame before connecting to Google Play. The handler is added only when no
        // connection exists yet.
        yield return 0;
        
		if (!SA_Singleton<GooglePlayConnection>.instance.isInitialized)
		{
			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
			SA_Singleton<GooglePlayConnection>.instance.Connect();
		}

        StartCoroutine(DisplayHomeMenu());
    }
    /// <summary>
    /// When either config key is missing, its list stays null and null is still passed to
    /// InitNetworkOrder. Nothing changes when the fetch fails.
    /// </summary>
    void ParseConfigCallback(bool success)
    {
        //this method will call multiple times during the game time because of calling of the FetchConfig method
        if(success)
        {
            Parse.ParseConfig config = Parse.ParseConfig.CurrentConfig;
            Debug.Log("Parse config loading...");

            string key1 = "android_interstitial_adnetwork_order"; 
            string key2 = "android_rewarded_video_adnetwork_order";
            IList<string> orderedAdNetworks = null;
            //TryGetValue to safely get the parameter from the config
            bool success1 = config.TryGetValue<IList<string>>(key1, out orderedAdNetworks);
            if (success1) 
            {
                Debug.Log("Parse config setting key1: " + key1 +"="+ PFUtils.ListToString(orderedAdNetworks));
            }
            else
            {
                Debug.LogWarning("Error retreiving orderedAdNetworks from config");
            }

            IList<string> orderedRewardedVideoAdNetworks = null;
            success1 = config.TryGetValue<IList<string>>(key2, out orderedRewardedVideoAdNetworks);
            if (success1) 
            {
                Debug.Log("Parse config setting key2: " + key2 +"="+ PFUtils.ListToString(orderedRewardedVideoAdNetworks));
            }
            else
            {
                Debug.LogWarning("Error retreiving orderedRewardedVideoNetworks from config");
            }

            Debug.Log("Parse config loaded.");
            AdManager.instance.InitNetworkOrder(orderedAdNetworks, orderedRewardedVideoAdNetworks);
        }
    }

	void UnlockAllLevelsAndUnlimitedLives()
    {
		
		int i = 0;
		for(i=1; i<25;i++)
        {
			int level = i-1;
			if(level == 0){
				EncryptedPlayerPrefs.SetInt("stars_"+level, 3);
				EncryptedPlayerPrefs.SetInt("is_unlocked_track_"+i, 1);
			}
			else if (level == 1){
				EncryptedPlayerPrefs.SetInt("stars_"+level, 2);
				EncryptedPlayerPrefs.SetInt("is_unlocked_track_"+i, 1);
			}
			else{
				EncryptedPlayerPrefs.SetInt("stars_"+level, 1);
				EncryptedPlayerPrefs.SetInt("is_unlocked_track_"+i, 1);
			}
			PlayerPrefs.Save();
		}
		
		EncryptedPlayerPrefs.SetInt("Lives",8);
	}
	
	private IEnumerator DisplayHomeMenu(){ 
		yield return new WaitForSeconds(0.2f);
		MenusTransform.gameObject.SetActive(true);
	}
	
    /// <summary>
    /// Puts the player at the current level's start position with the particle object hidden.
    /// currentLevelManager must already be set.
    /// </summary>
    public  void InitializePlayerPosition()
    {
        player.spawnPosition = currentLevelManager.playerStartPosition;
        player.gc.SetActive(true);
        player.particles.gc.SetActive(false);
        player.transform.localRotation = Quaternion.identity;
        player.InitializePosition();
    }
	
    public void Play()
    {
        string screenName = "Level " + ( Game.level + 1);//e.g. level 1
        MenuManager.instance.ga.LogScreen(screenName);
        _gameOver = false;
        started = true;
        playerCantCollide = false;
        MenuManager.instance.ShowScreen("TitleBar");
        // Coming from the score screen, the pause screen or a visible Home object starts a fresh
        // round: played time, the 12 completed-zone flags, the next zone and the lives used are
        // all reset. Resuming after a death skips this, so zone progress is kept.
        if(Game.closeScoreScreen || Game.closePauseScreen || GameObject.Find("Home") != null) {
            Game.closeScoreScreen = false;
            Game.closePauseScreen = false;
            Game.playerCantCollide = false;
            Game.playedTime = 0;
            instance.player.completedZoneIndex = 0;
            for (int i = 0; i < 12; i++)
            {
                instance.player.completedZones[i] = false;
            }
            instance.player.nextZone = 1;
            Game.usedLivesInRound = 0;
        }
        if (GameObject.Find("Home"))
        {
            GameObject.Find("Home").gameObject.SetActive(false);
        }
        IsPlaying = true;
        StartCoroutine(RecordPlayedTime());
        // When instructions are due, recording does not start here.
        if (shouldShowInstructions)
        {
            MenuManager.instance.ShowScreen("Instructions");
        }
        else
        {
            //start recording not paused
            Everyplay.StartRecording();
        }
    }

    /// <summary>
    /// Re-arms itself through resumeRecordPlayedTime every 1.7 seconds for as long as IsPlaying
    /// stays true. Each pass adds the 1.7 seconds it waited.
    /// </summary>
    IEnumerator RecordPlayedTime()
    {
        yield return new WaitForSeconds(1.7f);
        playedTime += 1.7f;
        if (IsPlaying)
            resumeRecordPlayedTime();
    }

    void resumeRecordPlayedTime()
    {
        StartCoroutine(RecordPlayedTime());
    }

    /// <summary>
    /// Recording pauses at once, and the extra-life screen appears 0.2 seconds later.
    /// </summary>
    public void OnPlayerDeath()
    {
        IsPlaying = false;
        Everyplay.PauseRecording();
        StartCoroutine(CoShowExtraLifeScreen());
    }

    private IEnumerator CoShowExtraLifeScreen()
    {
        yield return new WaitForSeconds(0.2f);
        MenuManager.instance.ShowScreen("ExtraLifeScreen");
    }

    public void ResumePlay()
    {
        // A life can be spent when the stored count is above zero or unlimited lives is on. Only
        // the limited case decrements, and it saves player.numLives, so the in-memory count
        // overwrites the stored one. With no lives, the store opens and is told to return to
        // ExtraLifeScreen.
        if (EncryptedPlayerPrefs.GetInt("Lives", 0) > 0 || EncryptedPlayerPrefs.GetInt("unlimited_lives", 0) == 1)
        {
            if (EncryptedPlayerPrefs.GetInt("unlimited_lives", 0) == 0)
            {
                player.numLives--;
                EncryptedPlayerPrefs.SetInt("Lives", player.numLives);
                PlayerPrefs.Save();
            }
            usedLivesInRound++;
            player.InitializePosition();
            Play();
            MusicManager.instance.GetComponent<AudioSource>().minDistance = 2f;
            // Resumes recording 0.1 seconds after Play has restarted the round.
            StartCoroutine(CoResumeRecording());
        }
        else
        {
            MenuManager.instance.prevScreen = "ExtraLifeScreen";
            MenuManager.instance.needToReturnToPrevScreen = true;
            MenuManager.instance.ShowScreen("Store");
        }
    }

    IEnumerator CoResumeRecording()
    {
        yield return new WaitForSeconds(0.1f);
        Everyplay.ResumeRecording();
    }

    IEnumerator CoGameOver() {
        yield return new WaitForSeconds(0.5f);
		instance.player.zoneGroup = 0;
		showResults = true;
        GameObject.Find("Menus").transform.FindChild("TitleBar").gameObject.SetActive(true);
		MenuManager.instance.ShowScreen("ScoreMenu");
	}

    public void StopEveryPlay() {
        Everyplay.SetMetadata("score", _score);
        Everyplay.SetMetadata("time", _time);
        Everyplay.SetMetadata("track", level + 1);
        // Stars are the integer score divided by 120 and capped at 3. For example, score 250 gives
        // 2 and score 500 gives 3.
        Everyplay.SetMetadata("stars", (int)Mathf.Min(Mathf.Floor(_score / 120), 3));
        Everyplay.SetMetadata("nbDeath", usedLivesInRound);
        Everyplay.StopRecording();
    }

    void OnApplicationPause(bool paused) {
    }
	
	void Update()
    {
        // Scrolls the belt texture four widths per second. A negative operand with C# % keeps the
        // offset in (-1, 0]. For example, Time.time 0.3 gives -1.2 % 1 = -0.2.
        speedBeltMaterial.mainTextureOffset = new Vector2(-Time.time * 4 % 1, 0);

        // Level time grows only during an unwon round. Otherwise idleTime grows, and after more
        // than one second it clears isLevelChangeInprogress. InitLevel sets idleTime back to zero.
        if(IsPlaying && !gameWin)
        {
            time += deltaTime;
        }
		else
        {
			idleTime += deltaTime; 
		}
		if(idleTime > 1)
        {
			isLevelChangeInprogress = false;
		}
	}

    /// <summary>
    /// The increment runs the level setter, which loads the new level before PrepareNewLevel swaps
    /// it in. Direction -1 here and +1 in ActivatePreviousLevel sets the side the camera enters
    /// from.
    /// </summary>
    public void ActivateNextLevel(bool animated) {
        level++;
        StartCoroutine(PrepareNewLevel());
        if (animated) StartCoroutine(MoveCameraToPlayerStartPosition(-1));
    }

    public void ActivatePreviousLevel(bool animated) {
        level--;
        StartCoroutine(PrepareNewLevel());
        if (animated) StartCoroutine(MoveCameraToPlayerStartPosition(1));
    }

    public LevelManager InstantiateLevel(string levelName) {
        Debug.Log("Game - InstantiateLevel level: " + levelName);
        int number = int.Parse(levelName.Replace("Level", string.Empty));
        LevelManager lev = null;
        Transform levelsTransform = GameObject.Find("Levels").transform;
        // Instantiates the prefab under the Levels object's position and rotation. Stripping
        // "(Clone)" keeps the object name equal to the resource name.
        lev = ((GameObject) Instantiate(Resources.Load(levelName), levelsTransform.position, levelsTransform.rotation)).GetComponent<LevelManager>();

        lev.transform.parent = levelsTransform;
        lev.player = player;
        lev.gc.name = lev.gc.name.Replace("(Clone)", string.Empty);
		    player.spawnPosition = lev.playerStartPosition;
        return lev;
    }
    public void InitLevel() {
        idleTime = 0;
        score = 0;
        time = 0;
        // The new level's colors become both the selected and the active scheme before the colors
        // and sound refresh.
        ColorSchemeManager.instance.selected
		= ColorSchemeManager.instance.scheme
		= currentLevelManager.colors;
        ColorSchemeManager.instance.UpdateColors();
        MusicManager.instance.UpdateSound();
        // Rotation is reset unless the menus are ready and the score menu is showing or the game
        // is paused.
        if(!menuManagerIsReady) {
            instance.player.InitializePlayerRotation();
        }
        else if (MenuManager.instance.currentScreen != "ScoreMenu" && !gameOnPause) {
            instance.player.InitializePlayerRotation();
        }
        player.ResetSpeed();
        dontUseSpeeder = false;
    }

    /// <summary>
    /// Stops the round and disables collisions during the swap. The old level and the player are
    /// hidden for a short wait before the new level is activated and the player is placed again.
    /// </summary>
    IEnumerator PrepareNewLevel() {
        started = false;
        playerCantCollide = true;
        prevLevelManager.gc.SetActive(false);
        player.gc.SetActive(false);
        yield return new WaitForSeconds(0.01f);
        prevLevelManager.gc.SetActive(false);
        currentLevelManager.Activate();
        player.gc.SetActive(true);

        instance.InitializePlayerPosition();
        StartCoroutine(FinishCameraMovement());
    }

    IEnumerator MoveCameraToPlayerStartPosition(int direction)
    {
        yield return new WaitForSeconds(0.01f);
        // Starts the camera five units away on the side given by direction.
        instance.player.InitCam(5*direction);
    }

    IEnumerator FinishCameraMovement()
    {
        // Waits about two frames so the new level is in place before the old one is destroyed and
        // the level-change flag is cleared.
        yield return new WaitForSeconds(deltaTime * 2);
        DestroyPreviousLevel();
        isLevelChangeInprogress = false;
    }

    void DestroyPreviousLevel()
    {
        Destroy(prevLevelManager.gc);
        // Unloads the old level's assets and forces a collection after the destroy.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		if(result.IsSuccess) {
			Debug.Log("Connected!");

            // The migration screen is scheduled only after a successful connection and while
            // shouldUpdateLeaderboards is 1.
            if(PlayerPrefs.GetInt("shouldUpdateLeaderboards", 0) == 1)
            {
                StartCoroutine(activateLeaderBoardMigration());
            }
		} else {
			Debug.Log("Cnnection failed with code: " + result.code.ToString());
		}
	}

    IEnumerator activateLeaderBoardMigration()
    {
        // The screen appears 35 seconds after the connection.
        yield return new WaitForSeconds(35);
        leaderboardMigration.SetActive(true);
    }
}
