using System.Collections.Generic;
using Batch;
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
		ParseConfig.Dashboard["android_interstitial_adnetwork_order"] = new List<string> { "al" };
		ParseConfig.Dashboard["android_rewarded_video_adnetwork_order"] = new List<string> { "un", "cb" };
		for (int i = 0; i < 1700; i++) Engine.Frame(0.1f);
		Assert.Equal(new[] { "cb", "al" }, AdManager.instance.orderedAdNetworks);
		for (int i = 0; i < 150; i++) Engine.Frame(0.1f);

		Assert.Equal(new[] { "al" }, AdManager.instance.orderedAdNetworks);
		Assert.Equal(new[] { "un", "cb" }, AdManager.instance.orderedRewardedVideoNetworks);
		AdManager.instance.ShowAds();
		Assert.True(Logged("[AppLovin] interstitial shown"));
		Assert.False(Logged("[Chartboost] interstitial shown"));

		ParseConfig.Dashboard.Remove("android_interstitial_adnetwork_order");
		ParseHelper.FetchConfig();
		Assert.Equal(new[] { "cb", "al" }, AdManager.instance.orderedAdNetworks);
		Assert.Equal(new[] { "un", "cb" }, AdManager.instance.orderedRewardedVideoNetworks);
		Assert.True(Logged("Warning: Error retreiving orderedAdNetworks from config"));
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
		ads.unityAdsIdAndroid = string.Empty;
		ads.InitNetworks();
		List<string> results = new List<string>();

		ads.InitNetworkOrder(null, new List<string> { "un", "al" });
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
		Boot();
		Offer offer = new Offer();
		offer.AdditionalParameters["reward_message"] = "Ads are gone!";
		offer.Features.Add(new Feature { Reference = "REMOVE_ADS", Value = "1" });
		BatchPlugin.DeliverOffer(offer);
		Assert.True(AdManager.instance.AdsDisabled);
		Assert.True(MenuManager.adsDisabledReal);
		Assert.True(Logged("[Android] message \"Welcome\": Ads are gone!"));

		Offer message = new Offer();
		message.AdditionalParameters["reward_message"] = "Hello";
		message.Features.Add(new Feature { Reference = "GARVIVIA_MESSAGE", Value = string.Empty });
		BatchPlugin.DeliverOffer(message);
		Assert.True(Logged("[Android] message \"Info\": Hello"));

		Restart();
		Boot();
		Assert.True(AdManager.instance.AdsDisabled);
	}
}
