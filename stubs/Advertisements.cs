// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized; Show answers Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static string gameId;

		public static void Initialize(string appId, bool testMode)
		{
			gameId = appId;
			Debug.Log("[UnityAds] initialized " + appId + (testMode ? " (test mode)" : string.Empty));
		}

		public static bool IsReady(string placementId) { return gameId != null; }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("[UnityAds] showing " + placementId);
			if (options != null && options.resultCallback != null)
				options.resultCallback(gameId != null ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The scripts import this namespace for Social's leaderboards; none of its types is called.
	internal static class Namespace { }
}
