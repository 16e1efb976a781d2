/*
 * Runs the in-app store screen. Show fills the price labels from StoreManager and sets which
 * buttons can be pressed based on what is owned. PurchaseProduct disables every button and starts
 * a purchase. The StoreManager callbacks, subscribed only while enabled, then drive the outcome.
 * Permanent items are saved and the screen exits. Most other products are consumed, and a
 * successful consumption adds lives and exits. Failures and cancellations re-enable the buttons.
 * OnExitPressed returns to the recorded previous screen or to Home.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class StoreScreen : MenuScreen {
	
	public UnityEngine.UI.Button	exitButton;

	public Transform 		buttonLine1;
	public Transform 		buttonLine2;
	public Transform 		buttonLine3;
	public Transform 		buttonLine4;
	public Transform 		buttonLine5;
	public Transform 		buttonLine6;
	public Transform 		buttonLine7;

	public AudioSource 		click;

	void OnEnable()
	{
		StoreManager.instance.onProductPurchaseSuccess += this.OnPurchaseSuccess;
		StoreManager.instance.onProductPurchaseFailed += this.OnPurchaseFailed;
		StoreManager.instance.onProductPurchaseAlreadyOwned += this.OnPurchaseAlreadyOwned;
		StoreManager.instance.onProductPurchaseCancelled += this.OnPurchaseCancelled;
		StoreManager.instance.onProductConsumedSuccess += this.OnConsumedSuccess;
		StoreManager.instance.onProductConsumedFailed += this.OnConsumedFailed;
	}
	
	void OnDisable()
	{
		StoreManager.instance.onProductPurchaseSuccess -= this.OnPurchaseSuccess;
		StoreManager.instance.onProductPurchaseFailed -= this.OnPurchaseFailed;
		StoreManager.instance.onProductPurchaseAlreadyOwned -= this.OnPurchaseAlreadyOwned;
		StoreManager.instance.onProductPurchaseCancelled -= this.OnPurchaseCancelled;
		StoreManager.instance.onProductConsumedSuccess -= this.OnConsumedSuccess;
		StoreManager.instance.onProductConsumedFailed -= this.OnConsumedFailed;
	}

	public override void Show()
	{
		base.Show();
		Fiksu.UploadPurchase(Fiksu.FiksuPurchaseEvent.EVENT2, 0.0, "USD");
		MenuManager.instance.ga.LogScreen( "Store" );

		// Labels are set only when the store is initialized. Otherwise they keep whatever text
		// they already had.
		if( !StoreManager.instance.IsInitialized )
		{

		}
		else
		{
			buttonLine1.FindChild( "Text" ).GetComponent< Text >().text = StoreManager.instance.GetLocalizedPrice( "lives_25" );
			buttonLine2.FindChild( "Text" ).GetComponent< Text >().text = StoreManager.instance.GetLocalizedPrice( "lives_75" );
			buttonLine3.FindChild( "Text" ).GetComponent< Text >().text = StoreManager.instance.GetLocalizedPrice( "lives_150" );
			buttonLine4.FindChild( "Text" ).GetComponent< Text >().text = StoreManager.instance.GetLocalizedPrice( "lives_300" );
			
			buttonLine5.FindChild( "Text" ).GetComponent< Text >().text = StoreManager.instance.GetLocalizedPrice( "unlimited_lives" );
			buttonLine6.FindChild( "Text" ).GetComponent< Text >().text = StoreManager.instance.GetLocalizedPrice( "remove_ads" );
			buttonLine7.FindChild( "Text" ).GetComponent< Text >().text = StoreManager.instance.GetLocalizedPrice( "unlimited_lives_remove_ads" );
		}

		EnableButtons();

		// GameObject.Find returns only active objects, so each of these lines only hides the title
		// bar or pause menu if it is currently shown.
		if( GameObject.Find( "TitleBar" ) )
		{
			GameObject.Find( "TitleBar" ).gameObject.SetActive( false );
		}
		if( GameObject.Find( "PauseMenu" ) )
		{
			GameObject.Find( "PauseMenu" ).gameObject.SetActive( false );
		}

		Transform mainPanel = transform.Find( "MainPanel" );
		// Tints the main panel with the current level's background color.
		mainPanel.GetComponent< Image >().color = Game.currentLevelManager.colors.bg;
	}
	
	/// <summary>
	/// Used while a purchase is pending, so the user cannot start a second purchase or leave
	/// mid-purchase.
	/// </summary>
	private void DisableButtons()
	{
		exitButton.interactable = false;
		buttonLine1.GetComponent< Button >().interactable = false;
		buttonLine2.GetComponent< Button >().interactable = false;
		buttonLine3.GetComponent< Button >().interactable = false;
		buttonLine4.GetComponent< Button >().interactable = false;
		buttonLine5.GetComponent< Button >().interactable = false;
		buttonLine6.GetComponent< Button >().interactable = false;
		buttonLine7.GetComponent< Button >().interactable = false;
	}
	
	private void EnableButtons()
	{
		exitButton.interactable = true;
		
		// Owning unlimited lives makes every lives pack and the unlimited option unpressable.
		bool unlimited_lives = (EncryptedPlayerPrefs.GetInt( "unlimited_lives", 0 ) == 1);
		if( unlimited_lives )
		{
			buttonLine5.GetComponent< Button >().interactable = false;
			buttonLine1.GetComponent< Button >().interactable = false;
			buttonLine2.GetComponent< Button >().interactable = false;
			buttonLine3.GetComponent< Button >().interactable = false;
			buttonLine4.GetComponent< Button >().interactable = false;
		}
		else
		{
			buttonLine5.GetComponent< Button >().interactable = true;
			buttonLine1.GetComponent< Button >().interactable = true;
			buttonLine2.GetComponent< Button >().interactable = true;
			buttonLine3.GetComponent< Button >().interactable = true;
			buttonLine4.GetComponent< Button >().interactable = true;
		}

		bool ads_removed = (EncryptedPlayerPrefs.GetInt( "removed_ads", 0 ) == 1);
		if( ads_removed )
		{
			buttonLine6.GetComponent< Button >().interactable = false;
		}
		else
		{
			buttonLine6.GetComponent< Button >().interactable = true;
		}

		if( unlimited_lives && ads_removed )
		{
			buttonLine7.GetComponent< Button >().interactable = false;
		}
		else
		{
			buttonLine7.GetComponent< Button >().interactable = true;
		}
	}

	void onStoreReInitDialogClose( IOSDialogResult result ) {
		// Only YES and NO are handled. YES reinitializes the store before leaving, and any other
		// result leaves the screen open.
		switch( result ) {
		case IOSDialogResult.YES:
			StoreManager.instance.ReInitializeStore();
			OnExitPressed();
			break;
		case IOSDialogResult.NO:
			OnExitPressed();
			break;
		}
	}

	/// <summary>
	/// Permanent products save their flags and exit at once. Products containing "unlocklevel" are
	/// only logged here. Every other product is consumed, and the exit waits for OnConsumedSuccess.
	/// </summary>
	void OnPurchaseSuccess( string productName )
	{
        if( productName == "unlimited_lives" )
        {
            EncryptedPlayerPrefs.SetInt( "unlimited_lives", 1 );
            PlayerPrefs.Save();
			OnExitPressed();
        }
        else if( productName == "remove_ads" )
        {
			AdManager.instance.AdsDisabled = true;
            EncryptedPlayerPrefs.SetInt( "removed_ads", 1 );
            PlayerPrefs.Save();
            OnExitPressed();
        }
		else if( productName == "unlimited_lives_remove_ads" )
		{
			AdManager.instance.AdsDisabled = true;
			EncryptedPlayerPrefs.SetInt( "removed_ads", 1 );
			EncryptedPlayerPrefs.SetInt( "unlimited_lives", 1 );
			PlayerPrefs.Save();
			OnExitPressed();
		}
		else if( !productName.Contains( "unlocklevel" ) )
		{
			StoreManager.instance.ConsumeProduct( productName );
		}

		MenuManager.instance.ga.LogEvent(
			new EventHitBuilder().SetEventCategory( "in_app_purchase" )
				.SetEventAction( "purchase_success")
				.SetEventLabel( productName ) );
	}
	
	void OnPurchaseFailed( string productName )
	{
		EnableButtons();
		Debug.Log( "StoreScreen - purchase " + productName + " failed!" );
		MenuManager.instance.ga.LogEvent(
			 new EventHitBuilder().SetEventCategory( "in_app_purchase" )
				.SetEventAction( "purchase_failed" )
				.SetEventLabel( productName ) );
	}
	
	void OnPurchaseAlreadyOwned( string productName )
	{
		// A permanent item just shows a notice and re-enables the buttons. Other non-unlock
		// products are consumed again, which on success runs OnConsumedSuccess and credits their
		// lives.
		if( productName == "unlimited_lives" ||
			productName == "remove_ads" ||
			productName == "unlimited_lives_remove_ads" )
		{
			AndroidMessage.Create( "Already Purchased", "You already own this item." );
			EnableButtons();
		}
		else if( !productName.Contains( "unlocklevel" ) )
		{
			StoreManager.instance.ConsumeProduct( productName );
		}
	}
	
	void OnPurchaseCancelled( string productName )
	{
		EnableButtons();
		Debug.Log( "StoreScreen - purchase " + productName + " was cancelled!" );
		MenuManager.instance.ga.LogEvent(
			new EventHitBuilder().SetEventCategory( "in_app_purchase" )
				.SetEventAction( "purchase_cancelled" )
				.SetEventLabel( productName ) );
	}
	
	/// <summary>
	/// Any other product name adds no lives, but the count is still saved and the screen still
	/// exits.
	/// </summary>
	void OnConsumedSuccess( string productName )
	{
		if( productName == "lives_25" ) {
			
			Game.instance.player.numLives += 25;
		}
		else if( productName == "lives_75" ) {
			
			Game.instance.player.numLives += 75;
		}
		else if( productName == "lives_150" ) {
			
			Game.instance.player.numLives += 150;
		}
		else if( productName == "lives_300" ) {
			
			Game.instance.player.numLives += 300;
		}
		
		EncryptedPlayerPrefs.SetInt( "Lives", Game.instance.player.numLives );
		PlayerPrefs.Save();
		
		OnExitPressed();

		MenuManager.instance.ga.LogEvent(
			new EventHitBuilder().SetEventCategory( "in_app_purchase" )
				.SetEventAction( "consume_success")
				.SetEventLabel( productName ) );
	}
	
	void OnConsumedFailed( string productName )
	{
		EnableButtons();
		
		// The message appears only for the four lives packs. Other names re-enable the buttons and
		// are logged silently.
		if( productName == "lives_25" ||
		    productName == "lives_75" ||
		    productName == "lives_150" ||
		    productName == "lives_300" ) {
			
			AndroidMessage.Create( "Unknown Error", "Something went horribly wrong, please try and purchase again (you will not be charged twice)" );
		}

		MenuManager.instance.ga.LogEvent(
			new EventHitBuilder().SetEventCategory( "in_app_purchase" )
				.SetEventAction( "consume_failed" )
				.SetEventLabel( productName ) );
	}

	/// <summary>
	/// Buttons stay disabled until one of the purchase callbacks re-enables them or exits.
	/// </summary>
	public void PurchaseProduct( string productName )
	{
		DisableButtons();
		StoreManager.instance.PurchaseProduct( productName );
		MenuManager.instance.ga.LogEvent(
			 new EventHitBuilder().SetEventCategory( "in_app_purchase" )
				.SetEventAction( "purchase_requested" )
				.SetEventLabel( productName ) );
	}

	/// <summary>
	/// Refreshes the lives shown in the title bar before choosing where to go.
	/// </summary>
	public void OnExitPressed()
	{
		Transform menuTransform = GameObject.Find( "Menus" ).transform;
		menuTransform.FindChild( "TitleBar" ).GetComponent< TitleBarScreen >().UpdateLives();
		// The pause and score menus are restored by reactivating them and the title bar directly.
		// Any other previous screen goes through ShowScreen. The flag is then cleared, so the next
		// exit goes Home.
		if( MenuManager.instance.needToReturnToPrevScreen )
		{
			if( MenuManager.instance.prevScreen == "PauseMenu" )
			{
				menuTransform.FindChild( "TitleBar" ).gameObject.SetActive( true );
				menuTransform.FindChild( "PauseMenu" ).gameObject.SetActive( true );
				gameObject.SetActive( false );
				MenuManager.instance.prevScreen = "Store";
			}
			else if( MenuManager.instance.prevScreen == "ScoreMenu" )
			{
				menuTransform.FindChild( "TitleBar" ).gameObject.SetActive( true );
				menuTransform.FindChild( "ScoreMenu" ).gameObject.SetActive( true );
				// Hides the object tagged "Store" rather than this object.
				GameObject.FindWithTag("Store").SetActive( false );
				MenuManager.instance.prevScreen = "Store";
			}
			else
			{
				MenuManager.instance.ShowScreen( MenuManager.instance.prevScreen );
			}
			MenuManager.instance.needToReturnToPrevScreen = false;
		}
		else
		{
			MenuManager.instance.ShowScreen( "Home" );
		}
	}

	/// <summary>
	/// Plays the click only while sound effects are not muted.
	/// </summary>
	public void PlaySonud()
	{
		if( !SfxManager.muted )
		{
			click.Play();
		}
	}
}
