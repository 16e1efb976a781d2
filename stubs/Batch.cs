// Stand-in for the Batch SDK (namespace Batch): the plugin starts with its config; then, as its
// server would, it checks every second for offers waiting in BatchOffers.txt beside the saves (one
// a line: the feature's reference, its value and the reward_message, tab-separated), hands each
// to Unlock.RedeemAutomaticOffer once and deletes the file.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Batch
{
	public class Config
	{
		public string AndroidAPIKey;
		public string IOSAPIKey;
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
		public readonly UnlockModule Unlock = new UnlockModule();

		public void StartPlugin(Config config)
		{
			Debug.Log("[Batch] started with key " + config.AndroidAPIKey);
			StartCoroutine(Serve());
		}

		IEnumerator Serve()
		{
			string file = Path.Combine(Application.persistentDataPath, "BatchOffers.txt");
			while (true)
			{
				yield return new WaitForSeconds(1);
				if (!File.Exists(file)) continue;
				string[] lines = File.ReadAllLines(file);
				File.Delete(file);
				foreach (string line in lines)
				{
					string[] cells = line.Split('\t');
					if (cells.Length < 3) continue;
					Offer offer = new Offer();
					offer.AdditionalParameters["reward_message"] = cells[2];
					offer.Features.Add(new Feature { Reference = cells[0], Value = cells[1] });
					Unlock.Redeem(offer);
				}
			}
		}
	}
}
