/*
 * Start-menu hub. The shop and options buttons hand off to MenuTransitions, and the free-coins
 * button stays disabled until an AdvertChartboost rewarded video is cached. A failed cache retries
 * after one second, on every failure. A watched video adds its reward to the coins, disables the
 * button and caches the next video.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Calretro.Game.SocialCenter;
using Calretro.Game.Adverts;
using Calretro.Game.Preferences;


namespace Calretro.Game.UI.MenuMain.Start
{
    public class UIStart : MonoBehaviour {

        private GameObject freeC;

        public void OnShopClick()
        {
            MenuTransitions.instance.GotoShop();
        }

        public void OnOptionsClick()
        {
            MenuTransitions.instance.GotoOptions();
        }

        public void OnChangeLevel()
        {

        }

        public void OnShowChartboostVideo()
        {
            AdvertChartboost.instance.ShowVideo(EventSawVideo, EventCancelVideo);
        }

        public void Start()
        {
            // Requires a child named B_FreeC with a Button. The button is enabled only by
            // EventLoadOk.
            freeC = transform.FindChild("B_FreeC").gameObject;
            freeC.GetComponent<Button>().interactable = false;
            AdvertChartboost.instance.CacheVideo(EventLoadOk, EventLoadCancel);
        }

        IEnumerator TryAgainCacheVideo()
        {
            yield return new WaitForSeconds(1);
            AdvertChartboost.instance.CacheVideo(EventLoadOk, EventLoadCancel);
        }


        private void EventLoadOk(AdvertChartboost ac)
        {
            freeC.GetComponent<Button>().interactable = true;
        }

        private void EventLoadCancel(AdvertChartboost ac)
        {
            StartCoroutine(TryAgainCacheVideo());
        }

        private void EventSawVideo(ChartboostSDK.CBLocation location, int reward)
        {
            // The reward goes straight into the persisted coin total, which UICoinsCount picks up
            // on its next poll.
            PreferencesManager.instance.coinsCount += reward;
            freeC.GetComponent<Button>().interactable = false;
            AdvertChartboost.instance.CacheVideo(EventLoadOk, EventLoadCancel);
        }

        private void EventCancelVideo()
        {
            // Sets the global listener volume back to full when the video is cancelled.
            AudioListener.volume = 1;
        }
    }
}
