// Stand-in for the AppLovin SDK: its events reach the listener object named in SetUnityAdListener
// through SendMessage("onAppLovinEventReceived", text), as the SDK's Unity bridge does.
using UnityEngine;

public static class AppLovin
{
	/// <summary>The reward and currency the dashboard grants for one rewarded video.</summary>
	public const string Reward = "1|lives";
	static string listener;
	static bool interstitialLoaded, rewardedLoaded;

	internal static void Reset()
	{
		listener = null;
		interstitialLoaded = rewardedLoaded = false;
	}

	static void Send(string ev)
	{
		GameObject target = listener == null ? null : GameObject.Find(listener);
		if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
	}

	public static void InitializeSdk() { Debug.Log("[AppLovin] initialized"); }
	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

	public static void PreloadInterstitial()
	{
		interstitialLoaded = true;
		Send("LOADEDINTER");
	}

	public static void ShowInterstitial()
	{
		if (!interstitialLoaded)
		{
			Send("LOADINTERFAILED");
			return;
		}
		interstitialLoaded = false;
		Debug.Log("[AppLovin] interstitial shown");
		Send("DISPLAYEDINTER");
		Send("HIDDENINTER");
	}

	public static void LoadRewardedInterstitial()
	{
		rewardedLoaded = true;
		Send("LOADEDREWARDED");
	}

	public static bool IsIncentInterstitialReady() { return rewardedLoaded; }

	public static void ShowRewardedInterstitial()
	{
		if (!rewardedLoaded)
		{
			Send("LOADREWARDEDFAILED");
			return;
		}
		rewardedLoaded = false;
		Debug.Log("[AppLovin] rewarded video watched");
		Send("REWARDAPPROVEDINFO|" + Reward);
		Send("HIDDENREWARDED");
	}
}
