// Stand-in for the Batch SDK (namespace Batch): the plugin starts with its config, and an offer
// reaches the game through Unlock.RedeemAutomaticOffer when the server side delivers one
// (DeliverOffer, what Batch's servers do when a promo code or campaign applies).
using System.Collections.Generic;
using UnityEngine;

namespace Batch
{
	public class Config
	{
		public string AndroidAPIKey;
	}

	public class Feature
	{
		public string Reference;
		public string Value;
	}

	public class Resource
	{
		public string Reference;
		public int Quantity;
	}

	public class Offer
	{
		public Dictionary<string, string> AdditionalParameters = new Dictionary<string, string>();
		public List<Feature> Features = new List<Feature>();
		public List<Resource> Resources = new List<Resource>();
	}

	public delegate void RedeemAutomaticOfferHandler(Offer offer);

	public class UnlockModule
	{
		public event RedeemAutomaticOfferHandler RedeemAutomaticOffer;
		internal void Redeem(Offer offer) { if (RedeemAutomaticOffer != null) RedeemAutomaticOffer(offer); }
	}

	public class BatchPlugin : MonoBehaviour
	{
		static readonly List<BatchPlugin> running = new List<BatchPlugin>();
		public readonly UnlockModule Unlock = new UnlockModule();

		internal static void Reset() { running.Clear(); }

		public void StartPlugin(Config config)
		{
			Debug.Log("[Batch] started with key " + config.AndroidAPIKey);
			running.Add(this);
		}

		/// <summary>The server side: hands an offer to every started plugin.</summary>
		public static void DeliverOffer(Offer offer)
		{
			foreach (BatchPlugin plugin in running.ToArray()) plugin.Unlock.Redeem(offer);
		}
	}
}
