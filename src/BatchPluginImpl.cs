/*
 * Starts the Batch plugin once per run and handles automatically redeemed offers. Start subscribes
 * the handler and then starts the plugin; the static flag makes later instances skip both. The
 * handler logs the reward message, then walks the offer's features, disabling ads for REMOVE_ADS
 * and creating a message for GARVIVIA_MESSAGE.
 */
using UnityEngine;
using Batch;

public class BatchPluginImpl : MonoBehaviour 
{

    public  BatchPlugin BatchPlugin;
    /// <summary>
    /// Static, so it is shared by every instance; once the first Start sets it, later instances
    /// neither subscribe nor start the plugin again.
    /// </summary>
    public static bool isBatchInitialized = false;

    public string iOSBatchAPIKey;
    public string droidBatchAPIKey;

    // Use this for initialization
    void Start () 
    {
        if (!isBatchInitialized)
        {
            Config config = new Config();
            config.AndroidAPIKey = droidBatchAPIKey;
            config.IOSAPIKey = iOSBatchAPIKey;
            Debug.Log("Starting Batch");
            // Added only inside this branch, so the handler is attached once per run rather than
            // once per instance.
            BatchPlugin.Unlock.RedeemAutomaticOffer += BatchRedeemAutomaticOffer;
            BatchPlugin.StartPlugin(config);
        }
        isBatchInitialized = true;
    }

    // Update is called once per frame
    void Update () 
    {
    }

   
    private void BatchRedeemAutomaticOffer(Offer offer)
    {
        string message = offer.AdditionalParameters["reward_message"];

        Debug.Log("Batch redeem offer called... Reward message =" + message);

        foreach (Feature feature in offer.Features)
        {
            string featureReference = feature.Reference;
            string featureValue = feature.Value;
            Debug.Log("Feature featureReference:" + featureReference);
            Debug.Log("Feature value:" + featureValue);

            // Features with any other reference are only logged.
            if (featureReference == "REMOVE_ADS")
            {
                Debug.Log("Batch redeem code received" + featureReference + "-" + featureValue);
                MenuManager.instance.DisableAdsFromPromo();
                 
                AndroidMessage.Create("Welcome", message);
            }
            else if (featureReference == "GARVIVIA_MESSAGE")
            {
                 
                AndroidMessage.Create("Info", message);
            }
        }

        foreach (Resource resource in offer.Resources)
        {
            string resourceReference = resource.Reference;
            int resourceValue = resource.Quantity;
        }
    }
}
