/*
 * Keeps one persistent StoreManager that maps product names from its serialized products array to
 * Android billing IDs and drives an Android in-app billing manager. Start or ReInitializeStore
 * registers each product's Android ID and loads the store. The setup callback then requests
 * product details, marks the store initialized and attaches the purchase handler. Purchase and
 * consume calls turn a name into an ID, and the static billing callbacks turn the returned SKU
 * back into a name before raising the matching public Action. Every lookup goes through the shared
 * static instance, so the static callbacks and the methods read the same products array.
 */
using UnityEngine;
using System;


public class StoreManager : MonoBehaviour {
	
	/// <summary>
	/// Shared singleton reference, set by Awake or lazily by the instance getter and read by the
	/// static billing callbacks.
	/// </summary>
	private static StoreManager _instance;
	
	// Store Items
	
	[Serializable]
	public class StoreProduct
	{
		/// <summary>
		/// Display name used by the name lookups; when it is null, GetProductName falls back to
		/// ios_id.
		/// </summary>
		public string 	name;
		public string 	ios_id;
		/// <summary>
		/// ID passed to every billing call and compared against the SKU returned in billing
		/// results.
		/// </summary>
		public string 	android_id;
	
	}
	
	/// <summary>
	/// Methods address products by index into this array, so its order matters; PrepareStore reads
	/// its Length, so it must be non-null by then.
	/// </summary>
	public StoreProduct[] products;
	
	/// <summary>
	/// Finds an existing StoreManager in the scene, or else creates one on a new GameObject that is
	/// kept across scene loads.
	/// </summary>
	public static StoreManager instance
	{
		get 
		{
			// If the instance hasn't been set
			if (_instance == null)
			{
				// Look for the StoreManager in the game
				_instance = (StoreManager)FindObjectOfType(typeof(StoreManager));
				
				// If it's still null, create it as a global and indestroyable
				if (_instance == null)
				{
					GameObject obj = new GameObject("StoreManager");
					DontDestroyOnLoad(obj);
					_instance = obj.AddComponent(typeof(StoreManager))as StoreManager;
				}
			}
			
			// Return the StoreManager
			return _instance;
		}
	}

	/// <summary>
	/// The first instance to wake claims the singleton and persists; any later duplicate destroys
	/// its whole GameObject, so only one manager is left to answer billing callbacks.
	/// </summary>
	void Awake()
	{
		// Ensure that the instance hasn't been set
		// or that this is the instance already (somehow)
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else
		if (this != _instance)
			Destroy(this.gameObject);
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("StoreManager - Start()");
		// Runs billing setup when the manager starts; ReInitializeStore repeats the same steps.
		instance.PrepareStore ();
	}
	
	/// <summary>
	/// Turns true only in a successful setup callback; no code in this class sets it back to false.
	/// </summary>
	public bool IsInitialized
	{
		get { return _IsInitialized; }
	}
	
	
	private bool _IsInitialized = false;

	// API
	public void ReInitializeStore()
	{
		// Calls PrepareStore again, which adds every product ID again and attaches a fresh setup
		// handler.
		Debug.Log ("StoreManager - ReInitializeStore ()");
		instance.PrepareStore ();
	}

	void PrepareStore ()
	{
		// Attaches the setup handler before loading the store, so it is in place whenever the
		// setup result is raised.
		Debug.Log ("StoreManager - PrepareStore()");
		// OnBillingConnected removes itself after one call, so each PrepareStore adds one pending
		// subscription.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		Debug.Log ("StoreManager - PrepareStore() - Loading Products...");
		for (int i = 0; i < instance.products.Length; i++)
		{
			Debug.Log ("StoreManager - PrepareStore() - Loading Product: " + instance.GetProductID (i));
			// Products are registered by Android ID in array order; with three entries, indices 0,
			// 1 and 2 are added in turn.
			SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct (instance.GetProductID (i));
		}

		Debug.Log ("StoreManager - PrepareStore() - Initializing Store...");
		// Starts billing setup; the result comes back through OnBillingConnected.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore ();
	}

	/// <summary>
	/// Resolves the name to an Android ID by exact match; the outcome is reported through
	/// OnProductPurchased, which is attached only after a successful setup.
	/// </summary>
	public void PurchaseProduct (string productName)
	{
		Debug.Log ("StoreManager - PurchaseProduct(" + productName + ")...");
		Debug.Log ("StoreManager - Purchasing Product: " + instance.GetProductIDFromName(productName));
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase (instance.GetProductIDFromName(productName));
	}
	
	public void ConsumeProduct (string productName)
	{
		Debug.Log ("StoreManager - ConsumeProduct(" +productName + ")...");
		Debug.Log ("StoreManager - Consuming Product: " + instance.GetProductIDFromName(productName));
		// Removing before adding leaves one subscription however often ConsumeProduct is called,
		// because removing a handler that is not attached does nothing.
		AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.consume (instance.GetProductIDFromName(productName));
	}

	/// <summary>
	/// Checks the billing inventory for each product in array order and raises
	/// onRestorePurchasesSuccess once per owned product; nothing is raised if none is owned.
	/// </summary>
	public void RestorePurchases ()
	{
		for (int i = 0; i < products.Length; i++)
		{
			if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased (instance.GetProductID (i)))
			{
				instance.OnRestorePurchasesSuccess (instance.GetProductName (i));
			}
		}
	}

	/// <summary>
	/// Returns name, or ios_id when name is null; an empty name is returned as it is.
	/// </summary>
	public string GetProductName(int inAppIndex)
	{
		if (instance.products [inAppIndex].name == null ) 
			return instance.products [inAppIndex].ios_id;
		else
			return instance.products [inAppIndex].name;
	}

	/// <summary>
	/// The index must lie within products; this Android ID is the only ID used in billing calls.
	/// </summary>
	public string GetProductID (int inAppIndex)
	{
		return instance.products [inAppIndex].android_id;
	}
	
	/// <summary>
	/// Linear search with exact, case-sensitive comparison that returns the first match's Android
	/// ID, or null if no name matches; with duplicate names the earlier entry wins.
	/// </summary>
	public string GetProductIDFromName (string productName)
	{
		int count = instance.products.Length;
		for (int i=0; i<count; ++i)
		{
			if (productName == instance.products[i].name)
			{
				return instance.GetProductID (i);
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Reverse lookup from Android ID to name, where the first match wins; it returns null when the
	/// ID is not in products.
	/// </summary>
	public string GetNameFromProductID (string productID)
	{
		int count = instance.products.Length;
		for (int i=0; i<count; ++i)
		{
			if (productID == instance.products[i].android_id)
			{
				return instance.GetProductName (i);
			}
		}
		
		return null;
	}



	/// <summary>
	/// Both price getters resolve the name to an Android ID and read the product details the
	/// billing inventory holds for that ID.
	/// </summary>
	public string GetLocalizedPrice (string productName)
	{
		return SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails (instance.GetProductIDFromName (productName)).price;
	}
	
	public string GetCurrencyCode (string productName)
	{
		return SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails (instance.GetProductIDFromName (productName)).priceCurrencyCode;
	}

	/// <summary>
	/// Removes itself first, so one setup result is handled once for each PrepareStore.
	/// </summary>
	static void OnBillingConnected (BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

		if(result.isSuccess) {
			// Attaches the details handler before requesting details, so the reply has a listener.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails ();

			// Signal that we're initialised...
			instance._IsInitialized = true;
			// Removing and then adding keeps a single purchase subscription, even when setup
			// succeeds again after ReInitializeStore.
			AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
			AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;

			// Init success is raised without waiting for the product details reply.
			instance.OnStoreManagerInitSuccess ();
		} else 
			instance.OnStoreManagerInitFailed ();

		Debug.Log ("StoreManager - Android Connection Response: " + result.response.ToString() + " " + result.message);
	}

	/// <summary>
	/// Only logs the details outcome and raises no public event; it removes itself so that it
	/// handles a single reply.
	/// </summary>
	static void OnRetrieveProductsFinished (BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;

		if(result.isSuccess) {
			Debug.Log ("StoreManager - Android Success - Billing init complete inventory contains: " + SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + " products");
		} else {
			Debug.Log ("StoreManager - Android Connection Response: " + result.response.ToString() + " " + result.message);
		}
	}

	/// <summary>
	/// Maps the billing response code to one public event and turns the returned SKU back into a
	/// product name; codes not listed fall through and are only logged.
	/// </summary>
	static void OnProductPurchased (BillingResult result) {
		GoogleProductTemplate product;

		switch(result.response) {
			case 0:
				instance.OnProductPurchaseSuccess (instance.GetNameFromProductID (result.purchase.SKU));

				// Price and currency for analytics come from the inventory's details for the
				// purchased SKU.
				product = SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.GetProductDetails (result.purchase.SKU);

				// Revenue is the inventory price string parsed as a double, with tax and shipping
				// fixed at 0.
				MenuManager.instance.ga.LogTransaction(new TransactionHitBuilder().SetTransactionID(result.purchase.orderId).SetAffiliation("Google Play")
				                  .SetRevenue(double.Parse(product.price))
				                  .SetTax(0).SetShipping(0).SetCurrencyCode(product.priceCurrencyCode));

				// The item carries the transaction's order ID, quantity 1 and an empty category.
				MenuManager.instance.ga.LogItem(new ItemHitBuilder().SetTransactionID(result.purchase.orderId).SetName(instance.GetNameFromProductID(product.SKU))
				           .SetSKU(product.SKU).SetCategory(string.Empty).SetPrice(double.Parse(product.price)).SetQuantity(1).SetCurrencyCode(product.priceCurrencyCode));
				break;

			// Responses 1 and -1005 are both reported as cancellation.
			case 1:
			case -1005:
				instance.OnProductPurchaseCancelled (instance.GetNameFromProductID (result.purchase.SKU));
				break;

			// Response 7 is reported as already owned.
			case 7:
				instance.OnProductPurchaseAlreadyOwned (instance.GetNameFromProductID (result.purchase.SKU));
				break;

			// Responses 3 to 6 show an on-device message and raise purchase failed.
			case 3:
			case 4:
			case 5:
			case 6:
				AndroidMessage.Create("StoreManager - Product Purchase Failed", result.response.ToString() + " " + result.message);
				instance.OnProductPurchaseFailed (instance.GetNameFromProductID (result.purchase.SKU));
				break;
		}

		Debug.Log ("StoreManager - Android Purchased Response: " + result.response.ToString() + " " + result.message);
	}
	
	static void OnProductConsumed (BillingResult result) {
		
		// Response 0 raises consumed success; 1 and 3 to 8 raise consumed failed and show a
		// message; any other code, 2 included, is only logged.
		switch(result.response) {
			case 0:
				Debug.Log ("StoreManager - Android Product was consumed successfully");
				instance.OnProductConsumedSuccess (instance.GetNameFromProductID (result.purchase.SKU));
				break;
				
			case 1:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
				instance.OnProductConsumedFailed (instance.GetNameFromProductID (result.purchase.SKU));
				AndroidMessage.Create("StoreManager - Product Consume Failed", result.response.ToString() + " " + result.message);
				break;
		}
		
		Debug.Log ("StoreManager - Android Product Consume Response: " + result.response.ToString() + " " + result.message);
	}

	//--------------------------------------
	//  EVENTS
	//--------------------------------------

	public System.Action<string> onProductPurchaseSuccess;
	/// <summary>
	/// Callbacks receive the name from products, which is null when the returned SKU matches no
	/// entry.
	/// </summary>
	public System.Action<string> onProductPurchaseFailed;
	public System.Action<string> onProductPurchaseAlreadyOwned;
	public System.Action<string> onProductPurchaseCancelled;
	
	public System.Action<string> onProductConsumedSuccess;
	public System.Action<string> onProductConsumedFailed;
	
	public System.Action<string> onRestorePurchasesSuccess;
	public System.Action onRestorePurchasesFailed;
	
	/// <summary>
	/// Init callbacks fire from OnBillingConnected, once for each setup result.
	/// </summary>
	public System.Action onStoreManagerInitSuccess;
	public System.Action onStoreManagerInitFailed;

	
	/// <summary>
	/// Each raiser checks for null first, so raising an event with no subscribers does nothing.
	/// </summary>
	void OnProductPurchaseSuccess (string productName) {
		if (onProductPurchaseSuccess != null)
			onProductPurchaseSuccess(productName);
	}
	
	void OnProductPurchaseFailed (string productName) {
		if (onProductPurchaseFailed != null)
			onProductPurchaseFailed(productName);
	}
	
	void OnProductPurchaseAlreadyOwned (string productName) {
		if (onProductPurchaseAlreadyOwned != null)
			onProductPurchaseAlreadyOwned(productName);
	}
	
	void OnProductPurchaseCancelled (string productName) {
		if (onProductPurchaseCancelled != null)
			onProductPurchaseCancelled(productName);
	}
	
	void OnProductConsumedSuccess (string productName) {
		if (onProductConsumedSuccess != null)
			onProductConsumedSuccess(productName);
	}
	
	void OnProductConsumedFailed (string productName) {
		if (onProductConsumedFailed != null)
			onProductConsumedFailed(productName);
	}
	
	void OnRestorePurchasesSuccess (string productName) {
		if (onRestorePurchasesSuccess != null)
			onRestorePurchasesSuccess(productName);
	}
	
	void OnRestorePurchasesFailed () {
		if (onRestorePurchasesFailed != null)
			onRestorePurchasesFailed();
	}
	
	void OnStoreManagerInitSuccess () {
		if (onStoreManagerInitSuccess != null)
			onStoreManagerInitSuccess();
	}
	
	void OnStoreManagerInitFailed () {
		if (onStoreManagerInitFailed != null)
			onStoreManagerInitFailed();
	}
}
