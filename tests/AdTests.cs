/*
 * Exercises the ad manager through the running game. The remote config file read by the config
 * fetch sets the interstitial and rewarded-video network orders. A removed-ads flag stops
 * interstitials, and a rewarded video walks down its network list until one plays. A promo offer
 * file can disable ads for good. Each test starts from an empty save folder through the Playing
 * base class and checks its results in the captured console log.
 */
using System.Collections.Generic;
using System.IO;
using Parse;
using UnityEngine;
using Xunit;

public class AdTests : Playing
{
	[Fact]
	public void TheRemoteConfigSetsTheNetworkOrderEveryThreeMinutes()
	{
		Boot();
		Assert.Equal(new[] { "cb", "al" }, AdManager.instance.orderedAdNetworks);
		string config = Path.Combine(Application.persistentDataPath, "ParseConfig.txt");
		File.WriteAllText(config, "android_interstitial_adnetwork_order\tal\nandroid_rewarded_video_adnetwork_order\tun,cb\n");
		// Boot already ran 4 s, so 1700 frames of 0.1 s reach 174 s, still under three minutes,
		// and the order must be unchanged. The next 150 frames pass 189 s, by which time the
		// periodic fetch has read the file.
		for (int i = 0; i < 1700; i++) Engine.Frame(0.1f);
		Assert.Equal(new[] { "cb", "al" }, AdManager.instance.orderedAdNetworks);
		for (int i = 0; i < 150; i++) Engine.Frame(0.1f);

		Assert.Equal(new[] { "al" }, AdManager.instance.orderedAdNetworks);
		Assert.Equal(new[] { "un", "cb" }, AdManager.instance.orderedRewardedVideoNetworks);
		AdManager.instance.ShowAds();
		Assert.True(Logged("[AppLovin] interstitial shown"));
		Assert.False(Logged("[Chartboost] interstitial shown"));

		// With no interstitial key, the fetch goes back to the default cb, al order and logs a
		// warning, while the rewarded order still comes from the file.
		File.WriteAllText(config, "android_rewarded_video_adnetwork_order\tun,cb\n");
		ParseHelper.FetchConfig();
		Assert.Equal(new[] { "cb", "al" }, AdManager.instance.orderedAdNetworks);
		Assert.Equal(new[] { "un", "cb" }, AdManager.instance.orderedRewardedVideoNetworks);
		Assert.True(Logged("Warning: Error retreiving orderedAdNetworks from config"));
		// With no dashboard the fetch fails, and the log is expected to report that the cached
		// config is used.
		ParseConfig.Dashboard = null;
		ParseHelper.FetchConfig();
		Assert.True(Logged("[ParseHelper] - Failed to fetch. Using Cached Config."));
	}

	[Fact]
	public void NoInterstitialOnceAdsAreRemoved()
	{
		EncryptedPlayerPrefs.SetInt("removed_ads", 1);
		Boot();
		Assert.True(AdManager.instance.AdsDisabled);
		Assert.False(Logged("didCacheInterstitial"));
		DriveTrack1();
		Assert.Equal("CLEARED", Read("ContentPanel/PauseText"));
		Assert.False(Logged("interstitial shown"));
	}

	[Fact]
	public void ARewardedVideoFallsDownTheNetworkListAndEndsWithNoReward()
	{
		AdManager ads = new GameObject("AdManager").AddComponent<AdManager>();
		// With its id empty, un cannot play in these runs. The first call falls through to al, and
		// a list of un alone ends with False -1.
		ads.unityAdsIdAndroid = string.Empty;
		ads.InitNetworks();
		List<string> results = new List<string>();

		ads.InitNetworkOrder(null, new List<string> { "un", "al" });
		// The callback gets whether a reward was given and its amount; the list records every call
		// in order.
		ads.ShowRewardedVideo((ok, amount) => results.Add(ok + " " + amount));
		Assert.Equal(new[] { "True 1" }, results);
		Assert.True(Logged("Attempting to show rewarded video for un"));
		Assert.True(Logged("[AppLovin] rewarded video watched"));

		ads.InitNetworkOrder(null, new List<string> { "un" });
		ads.ShowRewardedVideo((ok, amount) => results.Add(ok + " " + amount));
		Assert.Equal(new[] { "True 1", "False -1" }, results);

		ads.InitNetworkOrder(null, new List<string> { "cb", "un" });
		ads.ShowRewardedVideo((ok, amount) => results.Add(ok + " " + amount));
		Assert.Equal(new[] { "True 1", "False -1", "True 1" }, results);
		Assert.True(Logged("[Chartboost] rewarded video watched"));
	}

	[Fact]
	public void APromoOfferRemovesAdsForGoodOrShowsItsMessage()
	{
		string offers = Path.Combine(Application.persistentDataPath, "BatchOffers.txt");
		// A tab-separated offer line holds a code, a value and a message. After a second of play
		// the file is gone, so the offer is consumed once read.
		File.WriteAllText(offers, "REMOVE_ADS\t1\tAds are gone!\n");
		Boot();
		Run(1f);
		Assert.False(File.Exists(offers));
		Assert.True(AdManager.instance.AdsDisabled);
		Assert.True(MenuManager.adsDisabledReal);
		Assert.True(Logged("[Android] message \"Welcome\": Ads are gone!"));

		// An offer with an empty value only shows its message, titled Info rather than Welcome.
		File.WriteAllText(offers, "GARVIVIA_MESSAGE\t\tHello\n");
		Run(1f);
		Assert.True(Logged("[Android] message \"Info\": Hello"));

		// The save folder survives the restart, so ads staying disabled shows the removal was
		// saved.
		Restart();
		Boot();
		Assert.True(AdManager.instance.AdsDisabled);
	}
}
