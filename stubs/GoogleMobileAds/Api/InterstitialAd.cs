// Stand-in for Google Mobile Ads' InterstitialAd: passes each request to the printing client.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api;

public class InterstitialAd
{
    private readonly IGoogleMobileAdsInterstitialClient client;

    public InterstitialAd(string adUnitId)
    {
        client = new DummyClient();
        client.CreateInterstitialAd(adUnitId);
    }
    public void LoadAd(AdRequest request) => client.LoadAd(request);
    public bool IsLoaded() => client.IsLoaded();
    public void Show() => client.ShowInterstitial();
}
