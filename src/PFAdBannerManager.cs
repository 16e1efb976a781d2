/// <summary>
/// Constructor, ShowBanner and HideBanner have empty bodies, so calls do nothing.
/// </summary>
public class PFAdBannerManager
{
    private bool isBannerAlreadyLoaded = false;

    public PFAdBannerManager()
    {
    }

    public void ShowBanner()
    {
    }

    public void HideBanner()
    {
    }
}
