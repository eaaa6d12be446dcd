// Stand-in for Google Mobile Ads' BannerView: passes each request to the printing client.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api;

public class BannerView
{
    private readonly IGoogleMobileAdsBannerClient client;

    public BannerView(string adUnitId, AdSize adSize, AdPosition position)
    {
        client = new DummyClient();
        client.CreateBannerView(adUnitId, adSize, position);
    }
    public void LoadAd(AdRequest request) => client.LoadAd(request);
    public void Show() => client.ShowBannerView();
    public void Hide() => client.HideBannerView();
}
