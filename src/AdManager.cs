/*
 * Runs full-screen advertising for the game through one AdManager that survives scene loads,
 * across Chartboost, AppLovin and Unity Ads. The game may call InitNetworkOrder to set the network
 * order, then calls InitNetworks, which registers callbacks, preloads interstitials and caches
 * rewarded videos. ShowRewardedVideo tries activeRewardedVideoNetwork, and ShowNextRewardedVideo
 * moves down orderedRewardedVideoNetworks when a network has no video or fails. Every outcome
 * reaches HandleRewardedVideoResult, which calls the stored receiver, caches again and clears the
 * active network. AppLovin reports through event strings handled by onAppLovinEventReceived, which
 * keeps the AppLovin flags, while interstitials go through ShowAds and banners through an optional
 * PFAdBannerManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{

	/// <summary>
	/// Location names for ShowAds: LOCATION_STARTUP maps to Chartboost's startup location, and
	/// other non-empty names go through CBLocation.locationFromName.
	/// </summary>
	public static string LOCATION_STARTUP = "startUp";
	public static string LOCATION_DEFAULT = "default";
	public static string LOCATION_ITEM_STORE = "itemStore";

	/// <summary>
	/// Network codes used as entries in both order lists and compared by string equality.
	/// </summary>
	public const string CHARTBOOST = "cb";
	public const string APPLOVIN = "al";
	public const string UNITY_ADS = "un";

	public bool initialized = false;

	public string appLovinSdkKey;
	public string unityAdsIdIOS;
	public string unityAdsIdAndroid;
	public bool unityAdsTestMode;
	public bool useIAdBanner = false;
	
	private static AdManager _instance;
	
	public bool AdsDisabled = false;
	public bool showAdsOnApplicationResume = false;
	
	/// <summary>
	/// Counts interstitials cached by Chartboost or AppLovin; it is static, so all instances share
	/// it, and Awake sets it back to zero.
	/// </summary>
	private static int cachedStartUpInterstitialCount = 0;
	
	/// <summary>
	/// Set and cleared by the display and hide callbacks; adsVisible is true while either network
	/// shows an interstitial.
	/// </summary>
	private bool cbVisible = false;
	private bool appLovinVisible = false;
	
	private bool adsVisible{
		get{
			return cbVisible || appLovinVisible;
		}
	}
	
	private PFAdBannerManager bannerAdManager;

	public IList<String> orderedAdNetworks;
	public IList<String> orderedRewardedVideoNetworks;
	/// <summary>
	/// Network being tried for the current rewarded request; null means the next request starts at
	/// the first entry of orderedRewardedVideoNetworks.
	/// </summary>
	private String activeRewardedVideoNetwork;

	/// <summary>
	/// Replaced on every ShowRewardedVideo call; it receives (true, amount) on success and (false,
	/// -1) once every network has been tried.
	/// </summary>
	private Action<bool,double> rewardReceiver;

	/// <summary>
	/// Kept from AppLovin events: an approved reward and its amount are held until the rewarded ad
	/// hides, then reported and cleared.
	/// </summary>
	private bool appLovinHasRewardedVideo = false;
	private bool appLovinRewardApproved = false;
	private double appLovinRewardAmount = 0;

	/// <summary>
	/// Finds an existing AdManager in the scene, or creates a GameObject that carries one and is
	/// kept across scene loads.
	/// </summary>
	public static AdManager instance {
		get {
			if(_instance == null)
			{
				_instance = FindObjectOfType<AdManager>();

				//Tell unity not to destroy this object when loading a new scene!
				if(_instance == null)
				{
					GameObject g = new GameObject("AdManager");
					DontDestroyOnLoad(g);
					_instance = g.AddComponent<AdManager>();
				}
			}
			return _instance;
		}
	}
	/// <summary>
	/// The steps after the singleton check run for every instance, including a duplicate that is
	/// about to be destroyed.
	/// </summary>
	void Awake()
	{
		//Check if instance already exists
		if (_instance == null)
		{
			//if not, set instance to this
			_instance = this;
			DontDestroyOnLoad(this);
		}
		
		//If instance already exists and it's not this:
		else if (this != _instance)
		{
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of an AdManager.
			Destroy(gameObject);
		}
		
		Debug.Log("AdManager - Awake()" + (AdsDisabled ? " - DISABLED" : string.Empty));

		SetDefaultNetworkOrder ();
		cachedStartUpInterstitialCount = 0;
	}

	void SetDefaultNetworkOrder()
	{
		orderedAdNetworks = new List<string>(new string[]{CHARTBOOST,APPLOVIN});
		orderedRewardedVideoNetworks = new List<string>(new string[]{CHARTBOOST,APPLOVIN,UNITY_ADS});
	}

	/// <summary>
	/// Defaults are set first, so a null argument keeps the default for that list; non-null lists
	/// are stored by reference.
	/// </summary>
	public void InitNetworkOrder(IList<String> orderedAdNetworks, IList<String> orderedRewardedVideoNetworks)
	{
		SetDefaultNetworkOrder ();
		if (orderedAdNetworks != null) {
			this.orderedAdNetworks = orderedAdNetworks;
		}
		if (orderedRewardedVideoNetworks != null) {
			this.orderedRewardedVideoNetworks = orderedRewardedVideoNetworks;	
		}
	}
	

	/// <summary>
	/// AdsDisabled only skips interstitial preloads and the banner; rewarded videos are cached
	/// whatever its value.
	/// </summary>
	public void InitNetworks()
	{
		initChartBoost();
		initAppLovin();
		InitUnityAds ();

		if(!AdsDisabled && useIAdBanner)
		{
			bannerAdManager = new PFAdBannerManager();
		}
		
		initialized = true;

		CacheRewardedVideo ();

		Debug.Log("[AdManager] - Initialized");
	}
	
	/// <summary>
	/// Each call adds one more handler to every Chartboost event, so calling it twice makes each
	/// callback run twice.
	/// </summary>
	private void initChartBoost()
	{
		//register events
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didCacheMoreApps += didCacheMoreApps;

		Chartboost.didCacheRewardedVideo += DidCacheRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo += DidFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += DidDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += DidCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += DidClickRewardedVideo;
		Chartboost.didCompleteRewardedVideo += DidCompleteRewardedVideo;

		//cache ad
		if (!AdsDisabled)
		{
			Chartboost.cacheInterstitial(CBLocation.Default);
		}
		
	}
	
	
	/// <summary>
	/// Runs when the app resumes (paused is false) and shows interstitials at the default location
	/// if that is enabled.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if(!paused && !AdsDisabled && showAdsOnApplicationResume)
		{
			ShowAds(LOCATION_DEFAULT);
		}
	}
	
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("AdManager - CB - didFailToLoadInterstitial: {0} at location {1}", error, location));
	}
	void didCacheInterstitial(CBLocation location) {
		cachedStartUpInterstitialCount++;
		Debug.Log("AdManager - CB - didCacheInterstitial: " + location);
	}
	void didDisplayInterstitial(CBLocation location) {
		Debug.Log("AdManager - CB - didDisplayInterstitial: " + location);
		// Sets the flag on the singleton rather than on this object; they are the same object when
		// only one AdManager exists.
		AdManager.instance.cbVisible = true;
	}
	
	void didCloseInterstitial(CBLocation location) {
		AdManager.instance.cbVisible = false;
		Debug.Log("AdManager - CB - didCloseInterstitial: " + location);
	}
	void didClickInterstitial(CBLocation location) {
		Debug.Log("AdManager - CB - didClickInterstitial: " + location);
	}
	void didCacheMoreApps(CBLocation location) {
		Debug.Log("AdManager - CB - didCacheMoreApps: " + location);
	}

	void DidFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("AdManager - CB - didFailToLoadRewardedVideo: {0} at location {1} (unable to cache)", error, location));
	}
	void DidDismissRewardedVideo(CBLocation location)
	{
		Debug.Log("AdManager - CB - didDismissRewardedVideo: " + location);
	}
	void DidCloseRewardedVideo(CBLocation location)
	{
		Debug.Log("AdManager - CB - didCloseRewardedVideo: " + location);
	}
	void DidClickRewardedVideo(CBLocation location)
	{
		Debug.Log("AdManager - CB - didClickRewardedVideo: " + location);
	}
	/// <summary>
	/// Chartboost's integer reward is passed on as a successful result.
	/// </summary>
	void DidCompleteRewardedVideo(CBLocation location, int reward)
	{
		Debug.Log("AdManager - CB - didCompleteRewardedVideo: with amount" + reward);
		HandleRewardedVideoResult (true, reward);
	}
	void DidCacheRewardedVideo(CBLocation location)
	{
		Debug.Log("AdManager - CB - didCacheRewardedVideo: " + location);
	}
	
	private void initAppLovin()
	{
		AppLovin.InitializeSdk();

		// Registers this GameObject's name with AppLovin as the target for its events.
		AppLovin.SetUnityAdListener(gameObject.name);
		
		if (!AdsDisabled)
		{
			AppLovin.PreloadInterstitial();
		}
	}
	
	/// <summary>
	/// Matches the event string by substring, and only the first branch that matches runs.
	/// </summary>
	private void onAppLovinEventReceived(string ev)
	{
		Debug.Log("AdManager - AppLovinEvent: " + ev);
		// The event string is split on '|', with the amount in the second field and the currency
		// in the third; for example "REWARDAPPROVEDINFO|5|coins" stores an amount of 5, and
		// Double.Parse throws if the field is not a number.
		if (ev.Contains("REWARDAPPROVEDINFO"))
		{
			char[] delimiters = {'|'};
			string[] parameters = ev.Split(delimiters);
			double reward = Double.Parse (parameters [1]);
			string currency = parameters [2];

			appLovinRewardApproved = true;
			appLovinRewardAmount = reward;
		}
		else if (ev.Contains("VIDEOSTOPPED")){
		}
		else if (ev.Contains("DISPLAYEDINTER"))
		{
			appLovinVisible = true;
		}
		else if (ev.Contains("HIDDENINTER"))
		{
			appLovinVisible = false;
			// Preloads the next interstitial as soon as the current one closes.
			AppLovin.PreloadInterstitial();
		}
		else if (ev.Contains("LOADEDREWARDED"))
		{
			appLovinHasRewardedVideo = true;
		}
		else if (ev.Contains("LOADREWARDEDFAILED"))
		{
			// A load failure moves the rewarded chain on to the next network, just as if this one
			// had no video.
			ShowNextRewardedVideo ();
		}
		else if (ev.Contains("HIDDENREWARDED"))
		{
			// The reward is reported only when the ad hides. If no approval arrived, nothing is
			// reported here, but the flag is still cleared and a new video is requested.
			if(AdManager.instance.appLovinRewardApproved)
			{
				HandleRewardedVideoResult(true, appLovinRewardAmount);
				appLovinRewardApproved = false;
				appLovinRewardAmount = 0;	
			}
			appLovinHasRewardedVideo = false;
			AppLovin.LoadRewardedInterstitial();
		}
		else if (ev.Contains("LOADEDINTER"))
		{
			cachedStartUpInterstitialCount++;
			Debug.Log("AppLovin - cacheInterstial");
		}
		else if (String.Equals(ev, "LOADINTERFAILED"))
		{
		}
	}
	
	private void InitUnityAds()
	{
		// Only the Android id is used, and an empty id logs an error and skips initialization.
		if (unityAdsIdAndroid == String.Empty) {
			Debug.LogError("UnityAds for Android Id not set!");
			return;		
		}
		Advertisement.Initialize (unityAdsIdAndroid,unityAdsTestMode);
	}

	public void ShowRewardedVideo(Action<bool, double> rewardReceiver)
	{
		if (activeRewardedVideoNetwork == null)
		{
			activeRewardedVideoNetwork = orderedRewardedVideoNetworks[0];
		}
		this.rewardReceiver = rewardReceiver;

		// Stays true for an unknown network code, which only logs a warning, so no fallback
		// happens for that code.
		bool showVideo = true;

		Debug.Log ("AdManager - Attempting to show rewarded video for " + activeRewardedVideoNetwork);

		if (activeRewardedVideoNetwork == AdManager.CHARTBOOST) {
			if (Chartboost.hasRewardedVideo (CBLocation.Default)) {
				Chartboost.showRewardedVideo (CBLocation.Default);
			} else {
				showVideo = false;
			}
		} else if (activeRewardedVideoNetwork == AdManager.APPLOVIN) {
			if (appLovinHasRewardedVideo) {
				AppLovin.ShowRewardedInterstitial ();
			} else {
				showVideo = false;
			}
		} else if (activeRewardedVideoNetwork == AdManager.UNITY_ADS) {
			if(Advertisement.IsReady ("rewardedVideo"))
			{
				// Finished reports success with an amount of 0, Skipped reports nothing, and
				// Failed moves on to the next network.
				var options = new ShowOptions { resultCallback = result =>
				{
					switch(result)
					{
					case ShowResult.Finished: Debug.Log("UnityAds - The ad was successfully shown.");
						HandleRewardedVideoResult (true, 0);
						break;
					case ShowResult.Skipped: Debug.LogWarning("UnityAds -The ad was skipped before reaching the end.");
						break;
					case ShowResult.Failed: Debug.LogError("UnityAds -The ad failed to be shown.");
						ShowNextRewardedVideo();
						break;
					}
				}};
				Advertisement.Show("rewardedVideo", options);
			} else {
				showVideo = false;
			}
		}
		else
		{
			Debug.LogWarning("AdManager - Unsupported adnetwork : " + activeRewardedVideoNetwork);
		}
		if (!showVideo) {
			Debug.Log("AdManager - No video available, trying next network...");
			ShowNextRewardedVideo ();
		}
	}

	/// <summary>
	/// Example with the default order cb, al, un: when al is active, its index is 1, so un is tried
	/// next. If un also has no video, its index 2 equals Count - 1, and the receiver gets (false,
	/// -1).
	/// </summary>
	private void ShowNextRewardedVideo()
	{
		int currentNetworkIndex = orderedRewardedVideoNetworks.IndexOf(activeRewardedVideoNetwork);
		if (currentNetworkIndex == orderedRewardedVideoNetworks.Count - 1) {
			Debug.LogError("AdManager - ********* No rewarded videos available!! **********");
			HandleRewardedVideoResult(false, -1);
			return;
		} else {
			activeRewardedVideoNetwork = orderedRewardedVideoNetworks[currentNetworkIndex + 1];
			ShowRewardedVideo(rewardReceiver);
		}
	}

	/// <summary>
	/// Clearing the active network last makes the next request start again from the first network
	/// in the list.
	/// </summary>
	private void HandleRewardedVideoResult(bool result, double reward)
	{
		Debug.Log ("AdManager - HandleRewardedVideoResult: with amount: " + reward);
		rewardReceiver(result, reward);
		CacheRewardedVideo ();
		activeRewardedVideoNetwork = null;
	}

	public void CacheRewardedVideo()
	{
		Debug.Log ("AdManager - CacheRewardedVideo");
		Chartboost.cacheRewardedVideo (CBLocation.Default);
		AppLovin.LoadRewardedInterstitial ();
	}
	/// <summary>
	/// Asks each network directly, using the same Unity Ads placement name as ShowRewardedVideo.
	/// </summary>
	public bool hasRewardedVideo
	{
		get {
			return (Chartboost.hasRewardedVideo (CBLocation.Default) || AppLovin.IsIncentInterstitialReady () || Advertisement.IsReady("rewardedVideo"));
		}
	}
	
	public void ShowAds()
	{
		ShowAds (string.Empty);
	}

	/// <summary>
	/// Shows an interstitial on every listed network in turn instead of stopping at the first one.
	/// Any code other than CHARTBOOST goes to AppLovin, and an empty location uses Chartboost's
	/// default location.
	/// </summary>
	public void ShowAds(string location)
	{
		Debug.Log("AdManager - showing interstitial ads");
		foreach (string network in orderedAdNetworks) {
			if(network == AdManager.CHARTBOOST)
			{
				if (location != string.Empty) {
						ShowChartboostInterstitial(location == LOCATION_STARTUP ? CBLocation.Startup : CBLocation.locationFromName(location));
				} else {
					ShowChartboostInterstitial(CBLocation.Default);
				}
			}
			else
			{
				AppLovin.ShowInterstitial();
			}
		}

	}

	/// <summary>
	/// If nothing is cached for the requested location, it switches to Default, asks for a cache
	/// there, and shows Default right away.
	/// </summary>
	private void ShowChartboostInterstitial (CBLocation cblocation)
	{
		if(!Chartboost.hasInterstitial(cblocation)) {
			Debug.Log(string.Format("AdManager - no Chartboost ad for location {0}",cblocation));
			cblocation = CBLocation.Default;
			Chartboost.cacheInterstitial(cblocation);
		}
		Chartboost.showInterstitial(cblocation);		
	}

	public void ShowMoreApps()
	{
		Chartboost.showMoreApps(CBLocation.Default);
	}

	/// <summary>
	/// Does nothing unless InitNetworks created the banner manager, which needs ads enabled and
	/// useIAdBanner set.
	/// </summary>
	public void ShowBanner()
	{
		if(bannerAdManager != null)
		{
			bannerAdManager.ShowBanner();
		}
	}

	public void HideBanner()
	{
		if(bannerAdManager != null)
		{
			bannerAdManager.HideBanner();
		}
	}
}
