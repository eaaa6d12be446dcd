/*
 * Wraps rewarded videos at the main-menu location in one instance that persists across scenes.
 * CacheVideo answers loaded at once when a video is already cached. Otherwise it subscribes
 * handlers to the cache and failure events, and whichever fires first removes both before calling
 * back. ShowVideo subscribes completion and close handlers, mutes the audio listener and shows the
 * video.
 */
using System;
using UnityEngine;
using ChartboostSDK;

namespace Calretro.Game.Adverts
{
    // Persistent singleton for rewarded videos; a request's handlers answer once, then are unsubscribed.
    public class AdvertChartboost : MonoBehaviour
    {
        public static AdvertChartboost instance { get; private set; }
        private readonly CBLocation location = CBLocation.MainMenu;

        public void CacheVideo(Action<AdvertChartboost> loaded, Action<AdvertChartboost> failed)
        {
            if (Chartboost.hasRewardedVideo(location))
            {
                loaded(this);
                return;
            }
            // ok and ko start as null so each lambda can name both handlers when it unsubscribes.
            Action<CBLocation> ok = null;
            Action<CBLocation, CBImpressionError> ko = null;
            Action<Action<AdvertChartboost>> answer = a => {
                Chartboost.didCacheRewardedVideo -= ok;
                Chartboost.didFailToLoadRewardedVideo -= ko;
                // Both handlers are removed before the callback runs, so a later event of either
                // kind does not call back a second time.
                a(this);
            };
            ok = l => answer(loaded);
            ko = (l, e) => answer(failed);
            Chartboost.didCacheRewardedVideo += ok;
            Chartboost.didFailToLoadRewardedVideo += ko;
            Chartboost.cacheRewardedVideo(location);
        }
        // The game is silent while the video plays (closed restores it); with no video cached, closed answers at once.
        public void ShowVideo(Action<CBLocation, int> watched, Action closed)
        {
            if (!Chartboost.hasRewardedVideo(location))
            {
                closed();
                return;
            }
            Action<CBLocation, int> seen = null;
            Action<CBLocation> end = null;
            seen = (l, reward) => {
                Chartboost.didCompleteRewardedVideo -= seen;
                watched(l, reward);
            };
            end = l => {
                // Closing also removes the completion handler, so a video closed before completing
                // leaves no handler behind.
                Chartboost.didCompleteRewardedVideo -= seen;
                Chartboost.didCloseRewardedVideo -= end;
                closed();
            };
            Chartboost.didCompleteRewardedVideo += seen;
            Chartboost.didCloseRewardedVideo += end;
            AudioListener.volume = 0;
            Chartboost.showRewardedVideo(location);
        }
        public void Awake()
        {
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            // Only the first instance reaches here and survives scene loads; later copies
            // destroyed themselves above.
            DontDestroyOnLoad(gameObject);
        }
    }
}
