/*
 * One ad object persists across scenes. Awake creates a bottom banner that loads while hidden and
 * a preloaded interstitial, so Awake has to run before any Show or Hide call. ShowAdmob and
 * HideAdmob toggle the banner. ShowInterstitial does nothing until the interstitial is loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace Calretro.Game.Adverts
{
    // Persistent singleton: a bottom banner, loaded hidden, and interstitials.
    public class AdvertAdmob : MonoBehaviour
    {
        public static AdvertAdmob instance { get; private set; }
        public string bannerId = "ca-app-pub-0000000000000000/0000000000";
        public string interstitialId = "ca-app-pub-0000000000000000/1111111111";
        private BannerView banner;
        private InterstitialAd interstitial;

        public void ShowAdmob()
        {
            banner.Show();
        }
        public void HideAdmob()
        {
            banner.Hide();
        }
        public void ShowInterstitial()
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                // A new request is made right after showing, so a later call can find an
                // interstitial ready.
                interstitial.LoadAd(new AdRequest.Builder().Build());
            }
        }
        public void Awake()
        {
            // The first instance survives scene loads; a later copy destroys itself, making no ads.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            banner = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);
            banner.LoadAd(new AdRequest.Builder().Build());
            banner.Hide();
            interstitial = new InterstitialAd(interstitialId);
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }
}
