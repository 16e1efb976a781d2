/*
 * Offers a purchase that unlocks the current track at the store's price, and reacts to store
 * purchase events. Handlers are attached in OnEnable and removed in OnDisable, so they only run
 * while the screen is active. A purchase disables both buttons until a failure or cancellation
 * re-enables them. A success or already-owned result stores the unlock, reports an achievement
 * after a delay and returns to the Home screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class UnlockLevelScreen : MenuScreen {
	public Button	exitButton;
	public Transform unlockButtonTransform;
	public Transform HomeScreenTransform;
	public AudioSource click;
	
	void OnEnable() {
		unlockButtonTransform.GetComponent<Button>().interactable = true;
		StoreManager.instance.onProductPurchaseSuccess += OnPurchaseSuccess;
		StoreManager.instance.onProductPurchaseFailed += OnPurchaseFailed;
		StoreManager.instance.onProductPurchaseAlreadyOwned += OnPurchaseAlreadyOwned;
		StoreManager.instance.onProductPurchaseCancelled += OnPurchaseCancelled;
	}
	
	void OnDisable() {
		StoreManager.instance.onProductPurchaseSuccess -= OnPurchaseSuccess;
		StoreManager.instance.onProductPurchaseFailed -= OnPurchaseFailed;
		StoreManager.instance.onProductPurchaseAlreadyOwned -= OnPurchaseAlreadyOwned;
		StoreManager.instance.onProductPurchaseCancelled -= OnPurchaseCancelled;
	}
	
	public override void Show()
	{
		base.Show();
        MenuManager.instance.ga.LogScreen("Unlock Level");
		exitButton.interactable = true;
		
		// Without an initialized store, the price label is left unchanged.
		if (!StoreManager.instance.IsInitialized) {
			return;
		}
		
		// Store ids are one-based: Game.level 2 asks for unlocklevel_3.
		string productName = "unlocklevel_" + ( Game.level + 1 ) ;
		unlockButtonTransform.FindChild("Text").GetComponent<Text> ().text = "UNLOCK\nFOR\n" + StoreManager.instance.GetLocalizedPrice(productName);
	}

	void onStoreReInitDialogClose(IOSDialogResult result) {
		switch (result) {
		// YES reinitializes the store before leaving; any result other than YES or NO keeps the
		// screen open.
		case IOSDialogResult.YES:
			StoreManager.instance.ReInitializeStore();
			OnExitPressed();					
			break;
		case IOSDialogResult.NO:
			OnExitPressed();
			break;
		default:					
			break;
		}
	}
	
	// Event handling
	void OnPurchaseSuccess(string productName) {
		// Any product containing unlocklevel unlocks the current Game.level, keyed zero-based, so
		// unlocklevel_3 stores is_unlocked_track_2; the analytics event is logged for every
		// product.
		if( productName.Contains("unlocklevel") ) {
			EncryptedPlayerPrefs.SetInt( "is_unlocked_track_" + Game.level, 1 );
			PlayerPrefs.Save();
			StartCoroutine( CoSubmitAchievementDelayed() );
		}
        MenuManager.instance.ga.LogEvent( new EventHitBuilder().SetEventCategory("in_app_purchase").SetEventAction("purchase_success").SetEventLabel( productName ) );
	}

	private IEnumerator CoSubmitAchievementDelayed() {
		// The buttons stay disabled through this two-second wait, and the achievement id is taken
		// from droidAchievementIDs by Game.level before returning home.
		yield return new WaitForSeconds( 2.0f );
		string achievementID = MenuManager.instance.droidAchievementIDs[Game.level];
		GooglePlayManager.Instance.UnlockAchievementById( achievementID );
		OnExitPressed();
	}
	
	void OnPurchaseFailed(string productName) {
		Debug.Log("StoreScreen - purchase " + productName + " failed!");
		unlockButtonTransform.GetComponent<Button>().interactable = true;
		exitButton.interactable = true;
        MenuManager.instance.ga.LogEvent( new EventHitBuilder().SetEventCategory("in_app_purchase").SetEventAction("purchase_failed").SetEventLabel( productName ) );
	}
	
	void OnPurchaseAlreadyOwned(string productName) {
		// An already-owned product is handled exactly as a new purchase, so the unlock is written
		// again.
		OnPurchaseSuccess(productName);
	}
	
	void OnPurchaseCancelled(string productName) {
		Debug.Log("StoreScreen - purchase " + productName + " was cancelled!");
		unlockButtonTransform.GetComponent<Button>().interactable = true;
		exitButton.interactable = true;
        MenuManager.instance.ga.LogEvent( new EventHitBuilder().SetEventCategory("in_app_purchase").SetEventAction("purchase_cancelled").SetEventLabel( productName ) );
	}
	
	public void PurchaseUnlockLevel() {
		unlockButtonTransform.GetComponent<Button>().interactable = false;
		exitButton.interactable = false;
		string productName = "unlocklevel_" + ( Game.level + 1 );
		StoreManager.instance.PurchaseProduct(productName);
        MenuManager.instance.ga.LogEvent( new EventHitBuilder().SetEventCategory("in_app_purchase").SetEventAction("purchase_requested").SetEventLabel( productName ) );
	}
	
	public void OnExitPressed() {		
		MenuManager.instance.ShowScreen( "Home" );
		// After switching to Home, the home screen object is asked by message to refresh its level
		// information.
		HomeScreenTransform.gameObject.SendMessage("LevelInformationsUpdate");				
	}		
	
	public void PlaySonud() {
		if (!SfxManager.muted ) {
			click.Play();
		}
	}
}
