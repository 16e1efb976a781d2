// Stand-in for the Chartboost SDK (namespace ChartboostSDK). Caching always succeeds and raises
// didCache…; has… tells what is cached; show… uses up the cache and raises display and close,
// or for a rewarded video didCompleteRewardedVideo with its reward.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError { INTERNAL, NO_AD_FOUND }

	public sealed class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public static readonly CBLocation Startup = new CBLocation("Startup");
		public static CBLocation locationFromName(string name) { return new CBLocation(name); }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		/// <summary>The reward the dashboard grants for one watched video.</summary>
		public const int RewardPerVideo = 1;
		static readonly HashSet<string> interstitials = new HashSet<string>(), videos = new HashSet<string>();

		public static event Action<CBLocation> didCacheInterstitial, didCloseInterstitial, didClickInterstitial, didDisplayInterstitial, didCacheMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo, didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		internal static void Reset()
		{
			interstitials.Clear();
			videos.Clear();
			didCacheInterstitial = didCloseInterstitial = didDisplayInterstitial = null;
			didFailToLoadInterstitial = didFailToLoadRewardedVideo = null;
			didCacheRewardedVideo = didCloseRewardedVideo = null;
			didCompleteRewardedVideo = null;
		}

		/// <summary>
		/// didCacheInterstitial fires before the call returns; the SDK loads over the network and
		/// raises it, or didFailToLoadInterstitial, later.
		/// </summary>
		public static void cacheInterstitial(CBLocation location)
		{
			interstitials.Add(location.ToString());
			if (didCacheInterstitial != null) didCacheInterstitial(location);
		}

		public static bool hasInterstitial(CBLocation location) { return interstitials.Contains(location.ToString()); }

		public static void showInterstitial(CBLocation location)
		{
			if (!interstitials.Remove(location.ToString()))
			{
				if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NO_AD_FOUND);
				return;
			}
			Debug.Log("[Chartboost] interstitial shown at " + location);
			if (didDisplayInterstitial != null) didDisplayInterstitial(location);
			if (didCloseInterstitial != null) didCloseInterstitial(location);
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			videos.Add(location.ToString());
			if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
		}

		public static bool hasRewardedVideo(CBLocation location) { return videos.Contains(location.ToString()); }

		public static void showRewardedVideo(CBLocation location)
		{
			if (!videos.Remove(location.ToString()))
			{
				if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.NO_AD_FOUND);
				return;
			}
			Debug.Log("[Chartboost] rewarded video watched at " + location);
			if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, RewardPerVideo);
			if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
		}

		/// <summary>
		/// Only logs: no page opens and no event fires, whereas the SDK displays its more-apps
		/// page.
		/// </summary>
		public static void showMoreApps(CBLocation location) { Debug.Log("[Chartboost] more apps shown at " + location); }
	}
}
