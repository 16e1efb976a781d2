// Stand-in for the Android native plugin's Google Play billing: AndroidInAppPurchaseManager,
// BillingResult, the inventory and the product and purchase templates. Setup succeeds; product
// details come from the product list file Data/products.txt beside the program; every purchase is
// answered unpaid (the user cancelled), so nothing is owned, nothing can be consumed and restore
// finds nothing. There is no switch that makes it pay.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GoogleProductTemplate
{
	public string SKU;
	public string price;
	public string priceCurrencyCode;
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
}

public class BillingResult
{
	public readonly int response;
	public readonly string message;
	public readonly GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess { get { return response == 0; } }
}

public class AndroidInventory
{
	internal readonly Dictionary<string, GoogleProductTemplate> details = new Dictionary<string, GoogleProductTemplate>();
	public readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU) { return purchases.Exists(p => p.SKU == SKU); }

	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		GoogleProductTemplate product;
		return SKU != null && details.TryGetValue(SKU, out product) ? product : null;
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// Google Play's billing response codes.
	const int OK = 0, USER_CANCELED = 1, ITEM_NOT_OWNED = 8;

	public static Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
	public static Action<BillingResult> ActionProductPurchased = delegate { };
	public static Action<BillingResult> ActionProductConsumed = delegate { };

	readonly List<string> skus = new List<string>();
	public readonly AndroidInventory inventory = new AndroidInventory();

	internal static void Reset()
	{
		ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = ActionProductConsumed = delegate { };
		Clear();
	}

	public void addProduct(string SKU) { if (!skus.Contains(SKU)) skus.Add(SKU); }

	/// <summary>
	/// The setup callback fires before loadStore returns and always reports OK, whereas the real
	/// store answers later, once the billing service has connected, and can report a failed setup.
	/// </summary>
	public void loadStore()
	{
		Debug.Log("[Billing] connected");
		ActionBillingSetupFinished(new BillingResult(OK, "Setup successful.", null));
	}

	public void retrieveProducDetails()
	{
		string list = Path.Combine(AppContext.BaseDirectory, "Data", "products.txt");
		foreach (string line in File.ReadAllLines(list))
		{
			string[] fields = line.Split('\t');
			if (fields.Length == 3 && skus.Contains(fields[0]))
				inventory.details[fields[0]] = new GoogleProductTemplate { SKU = fields[0], price = fields[1], priceCurrencyCode = fields[2] };
		}
		// The refresh always reports OK and never adds purchases to the inventory, unlike the real
		// store, which also fills in what the user already owns.
		ActionRetrieveProducsFinished(new BillingResult(OK, "Inventory refresh successful.", null));
	}

	public void purchase(string SKU)
	{
		Debug.Log("[Billing] purchase of " + SKU + " not paid: the user cancelled");
		ActionProductPurchased(new BillingResult(USER_CANCELED, "User cancelled.", new GooglePurchaseTemplate { SKU = SKU }));
	}

	public void consume(string SKU)
	{
		GooglePurchaseTemplate owned = inventory.purchases.Find(p => p.SKU == SKU);
		if (owned != null) inventory.purchases.Remove(owned);
		ActionProductConsumed(owned != null
			? new BillingResult(OK, "Consumed.", owned)
			: new BillingResult(ITEM_NOT_OWNED, "Item not owned.", new GooglePurchaseTemplate { SKU = SKU }));
	}
}
