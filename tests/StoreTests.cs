/*
 * Drive the store, unlock and restore screens, and answer purchases through the billing callback.
 * Tapped purchases are logged as not paid, so each paid or failing outcome here comes from Paid,
 * which passes a result straight to ActionProductPurchased. Each test then checks the logs, button
 * states and encrypted prefs that result leaves behind.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : Playing
{
	/// <summary>What Google Play would answer for a paid purchase (test-only: the stand-in never pays).</summary>
	static void Paid(string product, int response = 0)
	{
		// The order id is built from the SKU, which is why the analytics line later reads
		// transaction=order-unlimited_lives_remove_ads. Only a zero response adds the purchase to
		// the inventory.
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = product, orderId = "order-" + product };
		if (response == 0) SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Add(purchase);
		AndroidInAppPurchaseManager.ActionProductPurchased(new BillingResult(response, "test", purchase));
	}

	[Fact]
	public void TheStoreShowsPricesAndAnswersAPurchaseUnpaid()
	{
		Boot();
		Tap("StoreButton");
		Assert.Equal("0.99", Read("Lives25/Text"));
		Assert.Equal("9.99", Read("UnlimitedLives/Text"));
		Assert.Equal("10.99", Read("UnlimitedLivesRemoveAds/Text"));

		// A tapped purchase comes back cancelled: the button stays usable, the Store stays open
		// and Lives stays at 0.
		Tap("Lives75");

		Assert.True(Logged("[Billing] purchase of lives_75 not paid: the user cancelled"));
		Assert.True(Logged("action=purchase_cancelled label=lives_75"));
		Assert.True(Find<Button>("Lives75").interactable);
		Assert.True(Shown("Store"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Lives"));
		Tap("Exit");
		Assert.True(Shown("Home"));
	}

	[Fact]
	public void EachPurchaseOutcomeIsAnsweredByTheStoreScreen()
	{
		Boot();
		Tap("StoreButton");
		// A paid lives_25 adds 25 to both the saved count and the car, and then returns to Home.
		Paid("lives_25");
		Assert.Equal(25, EncryptedPlayerPrefs.GetInt("Lives"));
		Assert.Equal(25, Car.numLives);
		Assert.True(Shown("Home"));

		Tap("StoreButton");
		// Response 7 logs a generic error for lives_75 but an Already Purchased message for
		// remove_ads, and response 5 is logged as purchase_failed. Lives stays at 25 and Lives150
		// stays usable.
		Paid("lives_75", 7);
		Assert.True(Logged("Something went horribly wrong"));
		Assert.Equal(25, EncryptedPlayerPrefs.GetInt("Lives"));
		Paid("remove_ads", 7);
		Assert.True(Logged("[Android] message \"Already Purchased\""));
		Paid("lives_150", 5);
		Assert.True(Logged("action=purchase_failed label=lives_150"));
		Assert.True(Find<Button>("Lives150").interactable);

		// The combined product sets both flags, disables ads and logs a 10.99 transaction. On the
		// next visit to the store, Lives25, RemoveAds and the combined button are greyed out.
		Paid("unlimited_lives_remove_ads");
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("unlimited_lives"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("removed_ads"));
		Assert.True(AdManager.instance.AdsDisabled);
		Assert.True(Logged("[GA] transaction transaction=order-unlimited_lives_remove_ads affiliation=Google Play revenue=10.99"));
		Tap("StoreButton");
		Assert.False(Find<Button>("Lives25").interactable);
		Assert.False(Find<Button>("RemoveAds").interactable);
		Assert.False(Find<Button>("UnlimitedLivesRemoveAds").interactable);
	}

	[Fact]
	public void TheStoreReturnsToTheResultsThatOpenedIt()
	{
		Boot();
		DriveTrack1();
		Tap("StoreButton");
		Assert.True(Shown("Store"));
		// Exit returns to the score screen that opened the store, not to Home.
		Tap("Exit");
		Assert.True(Shown("ScoreMenu"));
		Assert.True(Shown("TitleBar"));
		Assert.False(Shown("Store"));
	}

	[Fact]
	public void ATrackIsUnlockedByItsPurchase()
	{
		Boot();
		Tap("Right");
		Run(1.5f);
		Tap("PlayButton");
		Assert.True(Shown("UnlockLevel"));
		Assert.Equal("UNLOCK\nFOR\n0.99", Read("Unlock/Text"));
		// The second track's SKU is unlocklevel_2 but its key is is_unlocked_track_1, so SKUs
		// count from 1 and keys count from 0.
		Tap("Unlock");
		Assert.True(Logged("[Billing] purchase of unlocklevel_2 not paid"));
		Assert.True(Find<Button>("Unlock").interactable);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("is_unlocked_track_1"));

		Paid("unlocklevel_2");
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("is_unlocked_track_1"));
		Run(2.5f);
		Assert.True(Logged("[GooglePlay] achievement unlocked: achievement_unlock_track_2"));
		Assert.True(Shown("Home"));
		Assert.Equal("PLAY", Read("PlayButton/Text"));
	}

	[Fact]
	public void RestoreFindsNothingAndTheWaitScreenFailsAfterTenSeconds()
	{
		Boot();
		Tap("Restore");
		Assert.True(Logged("[Android] message \"Restore purchases\": Your purcharses have been restored."));
		Tap("Settings");
		Run(0.1f);
		Tap("RestorePurchases");
		Assert.True(Shown("WaitScreen"));
		Assert.False(Find<Button>("RestorePurchases").interactable);
		// The wait screen is still up at 9 seconds and gone by 10.5, by which time the failure has
		// been logged and the button re-enabled.
		Run(9f);
		Assert.True(Shown("WaitScreen"));
		Run(1.5f);
		Assert.False(Shown("WaitScreen"));
		Assert.True(Logged("Restore failed. Check your connection"));
		Assert.True(Find<Button>("RestorePurchases").interactable);
	}

	[Fact]
	public void RestoredTrackPurchasesUnlockTheTracksUpToThem()
	{
		Boot();
		// A restored unlocklevel_3 sets is_unlocked_track_2, and two moves right reach that track
		// with PLAY shown.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Add(new GooglePurchaseTemplate { SKU = "unlocklevel_3" });
		Tap("Settings");
		Run(0.1f);
		Tap("RestorePurchases");
		Run(0.1f);
		Assert.False(Shown("WaitScreen"));
		Assert.True(Logged("Your purchases have been restored."));
		Tap("Close");
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("is_unlocked_track_2"));
		Tap("Right");
		Run(1.5f);
		Tap("Right");
		Run(1.5f);
		Assert.Equal("PLAY", Read("PlayButton/Text"));
	}
}
