/*
 * Menu screen showing the app version, with buttons for more games, social pages, store rating,
 * replays, and prefilled support or newsletter emails. Each public On…Pressed handler makes one
 * call to a platform or plugin API. The back handler returns to the Home screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutUSScreen : MenuScreen {
    public Transform versionTransform;

    public AudioSource click;

    public override void Show() {

        base.Show();
        // The screen view is logged on every Show, after base.Show.
        MenuManager.instance.ga.LogScreen("About Us");
    }

    // Use this for initialization
    void Start () {
        
        // The label shows the word version followed by Game.instance.appVersion.
        versionTransform.gameObject.GetComponent<Text>().text = "version " + Game.instance.appVersion;
    }
    
    public void OnOurGamesPressed() {
        AdManager.instance.ShowMoreApps();
    }

    public void OnNewsletterPressed() {
        NewsletterSubscription();
    }

    public void OnFacebookPressed() {
        Application.OpenURL("https://www.facebook.com/northwindgames");
    }

    private void OnFBUrlCheckResultAction(ISN_CheckUrlResult result) {
        IOSSharedApplication.OnUrlCheckResultAction -= OnFBUrlCheckResultAction;

        if (result.IsSucceeded) {
            ISN_Singleton<IOSSharedApplication>.instance.OpenUrl("fb://profile/FACEBOOK_PAGE_ID");
        } else {
            ISN_Singleton<IOSSharedApplication>.instance.OpenUrl("https://www.facebook.com/northwindgames");
        }
    }

    public void OnTwitterPressed() {
        Application.OpenURL("https://twitter.com/northwindgames_hq");
    }

    private void OnTwitterUrlCheckResultAction(ISN_CheckUrlResult result) {
        IOSSharedApplication.OnUrlCheckResultAction -= OnTwitterUrlCheckResultAction;

        if (result.IsSucceeded) {
            ISN_Singleton<IOSSharedApplication>.instance.OpenUrl("twitter://user?screen_name=northwindgames_hq");
        } else {
            ISN_Singleton<IOSSharedApplication>.instance.OpenUrl("https://twitter.com/northwindgames_hq");
        }
    }

    public void OnSupportPressed() {

        string support = "support@northwind.example";

        // The arguments are a subject, an HTML body, a title and the recipient. The body relies on
        // HTML line breaks and font tags for its layout.
        AndroidSocialGate.SendMail(
            "[BLITZ RACER] - SUPPORT REQUEST",
            "<br />Hi Northwind Games support team,<br /><br />I need help with BLITZ RACER. More specifically I need help with...<br /><br /><font color='green'><i>Please specify the issue and/or the type of support you need.</i></font><br /><br />Please get back to me as soon as possible.<br /><br />Thank you,",
            "Northwind Games Ltd. – [BLITZ RACER] - SUPPORT REQUEST",
            support,
            null
           );
    }

    public void OnOurWebsitePressed() {
        Application.OpenURL("http://www.northwind.example");
    }

    public void OnRatePressed() {
        // The market scheme opens the Android store page for droidAppId.
        Application.OpenURL("market://details?id=" + MenuManager.instance.droidAppId);
    }

    public void OnReplaysPressed() {
        // Opens Everyplay's own replay view.
        Everyplay.Show();
    }

    public void OnPinterestPressed() {
        Application.OpenURL("https://www.pinterest.com/northwindgames/");
    }

    /// <summary>
    /// Same mail flow as the support request, with a subscription body instead.
    /// </summary>
    public void NewsletterSubscription() {
        string to = "newsletter@northwind.example";

        AndroidSocialGate.SendMail(
            "Northwind Games Ltd. – NEWSLETTER SUBSCRIPTION REQUEST",
            "<br />I would like to subscribe to the Northwind Games Ltd. Newsletter.<br /><br />Please add my email to your address book.<br /><br />Thank you,",
            "Northwind Games Ltd. – NEWSLETTER SUBSCRIPTION REQUEST",
            to,
            null
        );
    }

    public void OnBackPressed() {

        MenuManager.instance.ShowScreen("Home");
    }

    /// <summary>
    /// The click sound is skipped while SfxManager.muted is set.
    /// </summary>
    public void PlaySonud() {
        if (!SfxManager.muted) {
            click.Play();
        }
    }
}
