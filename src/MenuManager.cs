/*
 * Gathers every MenuScreen under this object on wake-up, keyed by object name, initializes each
 * and hides it. After a short delay it either starts play once, when autoStart is set, or shows
 * "Home". ShowScreen hides the current screen and records it for Back. The play count is cached in
 * a static field and loaded only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MenuManager : BaseClass {
	
	public static MenuManager instance;
	
	public static bool autoStart;
	
	public string gameName;
	public bool needToReturnToPrevScreen;

	public string iOSLeaderboard;
	public string iOSAppId;
	public string[] iOSProducts;
	public string iOSHashtagsTwitter;
	public string iosHashtagsFacebook;

	public ScoreAchievement[] iOSScoreAchievements;

	public string droidLeaderboard;
	public string[] legacyDroidLeaderboardIDs;
	public string[] droidLeaderboardIDs;
	public string[] droidAchievementIDs;

	public string droidAppId;
	public string[] droidProducts;
	public string droidHashtagsTwitter;
	public string droidHashtagsFacebook;

	public ScoreAchievement[] droidScoreAchievements;

	public GoogleAnalyticsV4 ga;

	public Texture2D iOSShareTexture;
	public Texture2D droidShareTexture;
	
	public static bool firstTime = true;

	/// <summary>
	/// -1 means not loaded yet, so the first read fetches the stored value, or 0 if none.
	/// </summary>
	private static int _totalPlays = -1;
	public static int totalPlays {
		get {
			if(_totalPlays == -1) {
				_totalPlays = EncryptedPlayerPrefs.GetInt("total_plays", 0);
			}
			return _totalPlays;
		}
		set {
			_totalPlays = value;
			// Every set writes through and saves at once.
			EncryptedPlayerPrefs.SetInt("total_plays", value);
			PlayerPrefs.Save();
		}
	}

	// Ads are off now.
	public static bool adsDisabled {
		get { return AdManager.instance.AdsDisabled; }
	}

	// Ads were removed for good (purchase, restore or promo).
	public static bool adsDisabledReal {
		get { return EncryptedPlayerPrefs.GetInt("removed_ads", 0) == 1; }
	}

	// The replay thumbnail file that ResultScreen loads.
	public static string thumbnailPath;

	public string currentScreen;
	public string prevScreen;
	
	public Dictionary<string, MenuScreen> screens = new Dictionary<string, MenuScreen>();
	
	public PauseMenu pauseMenu;

	private bool bannerVisible;
	public float bannerDelay = 2f;
	
	void Awake() {

		Debug.Log("<MenuManager> ****** AWAKE! ******");

		Game.menuManagerIsReady = true;
		
		ga = GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>();
		
		// Static, so later Awake calls skip the log.
		if(firstTime) {
			ga.LogScreen("Main Menu - Start");
			firstTime = false;
		}
		
		instance = this;
		
		currentScreen = null;
		
		// true includes inactive children; a screen sharing a name with another keeps the last one
		// found.
		MenuScreen[] _screens = transform.GetComponentsInChildren<MenuScreen>(true);
		for(int i = 0; i < _screens.Length; i++) {
			screens[_screens[i].name] = _screens[i];
			_screens[i].Init();
			_screens[i].gc.SetActive(false);
		}
	}
	
	IEnumerator Start() {
		if(autoStart) {
			// Cleared before waiting so play starts only once.
			autoStart = false;
			yield return new WaitForSeconds(0.3f);
			Game.instance.Play();
		}
		else {
			yield return new WaitForSeconds(0.1f);
			ShowScreen("Home");
		}
	}
	
	public void ShowScreen(string name) {
		// Leaving Home for Settings stores Home and hides it. prevScreen is frozen while it is
		// PauseMenu or ScoreMenu, and TitleBar and ScoreMenu stay active underneath.
		if(currentScreen != null && prevScreen != "PauseMenu") {
			if(prevScreen != "ScoreMenu") {
		 		prevScreen = currentScreen;
		 	}
			if(currentScreen != "TitleBar" && currentScreen != "ScoreMenu") {
				screens[currentScreen].gc.SetActive(false);
			}
		}
		currentScreen = name;
		// A name with no registered screen throws KeyNotFoundException.
		screens[currentScreen].Show();
	}

	public void Back() {
		ShowScreen(prevScreen);
	}
	
	// A promo turns ads off for good, as the remove_ads purchase does.
	public void DisableAdsFromPromo() {
		AdManager.instance.AdsDisabled = true;
		EncryptedPlayerPrefs.SetInt("removed_ads", 1);
		PlayerPrefs.Save();
	}

	public void Reload() {
		Game.instance.StopEveryPlay();
	}
	
	public void Update () {
	}
}
