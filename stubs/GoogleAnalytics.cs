// Stand-in for the GoogleAnalyticsV4 plugin: each hit is logged with its fields.
using System.Collections.Generic;
using UnityEngine;

public class HitBuilder<T> where T : HitBuilder<T>
{
	internal readonly List<string> fields = new List<string>();
	/// <summary>
	/// Each call adds another pair, so setting a field twice leaves both pairs in the log, where
	/// the real builder keeps only the last value.
	/// </summary>
	protected T Set(string field, object value) { fields.Add(field + "=" + value); return (T)this; }
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
	public EventHitBuilder SetEventCategory(string category) { return Set("category", category); }
	public EventHitBuilder SetEventAction(string action) { return Set("action", action); }
	public EventHitBuilder SetEventLabel(string label) { return Set("label", label); }
}

public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder>
{
	public TransactionHitBuilder SetTransactionID(string id) { return Set("transaction", id); }
	public TransactionHitBuilder SetAffiliation(string affiliation) { return Set("affiliation", affiliation); }
	public TransactionHitBuilder SetRevenue(double revenue) { return Set("revenue", revenue); }
	public TransactionHitBuilder SetTax(double tax) { return Set("tax", tax); }
	public TransactionHitBuilder SetShipping(double shipping) { return Set("shipping", shipping); }
	public TransactionHitBuilder SetCurrencyCode(string code) { return Set("currency", code); }
}

public class ItemHitBuilder : HitBuilder<ItemHitBuilder>
{
	public ItemHitBuilder SetTransactionID(string id) { return Set("transaction", id); }
	public ItemHitBuilder SetName(string name) { return Set("name", name); }
	public ItemHitBuilder SetSKU(string sku) { return Set("sku", sku); }
	public ItemHitBuilder SetCategory(string category) { return Set("category", category); }
	public ItemHitBuilder SetPrice(double price) { return Set("price", price); }
	public ItemHitBuilder SetQuantity(long quantity) { return Set("quantity", quantity); }
	public ItemHitBuilder SetCurrencyCode(string code) { return Set("currency", code); }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogScreen(string title) { Debug.Log("[GA] screen " + title); }
	/// <summary>
	/// Only prints the fields; unlike the real plugin, nothing is sent to Google Analytics.
	/// </summary>
	public void LogEvent(EventHitBuilder builder) { Debug.Log("[GA] event " + string.Join(" ", builder.fields)); }
	public void LogTransaction(TransactionHitBuilder builder) { Debug.Log("[GA] transaction " + string.Join(" ", builder.fields)); }
	public void LogItem(ItemHitBuilder builder) { Debug.Log("[GA] item " + string.Join(" ", builder.fields)); }
}
