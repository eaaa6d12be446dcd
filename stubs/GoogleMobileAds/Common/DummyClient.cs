// Stand-in for Google Mobile Ads' platform client: prints each request; an ad loads at once.
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common;

internal class DummyClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
{
    private string kind;
    private bool loaded;

    private void Print(string what) => Console.WriteLine("Admob " + kind + " " + what);

    public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) => kind = "banner";
    public void CreateInterstitialAd(string adUnitId) => kind = "interstitial";
    public void LoadAd(AdRequest request)
    {
        // Loading succeeds at once here; Google Mobile Ads loads over the network and can fail.
        loaded = true;
        Print("loaded");
    }
    public bool IsLoaded() => loaded;
    public void ShowBannerView() => Print("shown");
    public void HideBannerView() => Print("hidden");
    public void ShowInterstitial()
    {
        Print(loaded ? "shown" : "not loaded");
        loaded = false;
    }
    public void DestroyBannerView() => Print("destroyed");
    public void DestroyInterstitial() => Print("destroyed");
}
