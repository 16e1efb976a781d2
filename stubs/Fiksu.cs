// Stand-in for the Fiksu attribution SDK: each event is logged as it would be uploaded.
using UnityEngine;

public static class Fiksu
{
	public enum FiksuRegistrationEvent { EVENT1, EVENT2, EVENT3 }
	public enum FiksuPurchaseEvent { EVENT1, EVENT2, EVENT3, EVENT4, EVENT5 }

	public static void UploadRegistration(FiksuRegistrationEvent registrationEvent) { Debug.Log("[Fiksu] registration " + registrationEvent); }

	public static void UploadPurchase(FiksuPurchaseEvent purchaseEvent, double price, string currency)
	{
		Debug.Log("[Fiksu] purchase " + purchaseEvent + " " + price + " " + currency);
	}
}
