// Clears the SDK stand-ins' state when the engine is reset, as a fresh start of the app would.
namespace UnityEngine
{
	internal static class Services
	{
		internal static void Reset()
		{
			ChartboostSDK.Chartboost.Reset();
			AppLovin.Reset();
			Advertisements.Advertisement.gameId = null;
			Parse.ParseConfig.Reset();
			GooglePlayConnection.Reset();
			GooglePlayManager.Reset();
			AndroidInAppPurchaseManager.Reset();
			Everyplay.Reset();
		}
	}
}
