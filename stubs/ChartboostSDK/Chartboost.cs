// Stand-in for Chartboost's Chartboost: a rewarded video caches at once and a shown one is watched.
using System;
using System.Collections.Generic;

namespace ChartboostSDK;

public static class Chartboost
{
    public static event Action<CBLocation> didCacheRewardedVideo, didCloseRewardedVideo;
    public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo { add { } remove { } } // never raised
    public static event Action<CBLocation, int> didCompleteRewardedVideo;
    private static readonly HashSet<CBLocation> cached = new();

    /// <summary>
    /// Caching succeeds at once here, raising didCacheRewardedVideo before returning; the SDK loads
    /// over the network and may fail.
    /// </summary>
    public static void cacheRewardedVideo(CBLocation location)
    {
        cached.Add(location);
        Console.WriteLine("Chartboost rewarded video cached at " + location);
        didCacheRewardedVideo?.Invoke(location);
    }
    public static bool hasRewardedVideo(CBLocation location) => cached.Contains(location);
    public static void showRewardedVideo(CBLocation location)
    {
        if (!cached.Remove(location))
        {
            Console.WriteLine("Chartboost no rewarded video at " + location);
            return;
        }
        if (!int.TryParse(Environment.GetEnvironmentVariable("CHARTBOOST_REWARD"), out int reward)) // dashboard value
            reward = 10;
        Console.WriteLine("Chartboost rewarded video watched at " + location + ", reward " + reward);
        didCompleteRewardedVideo?.Invoke(location, reward);
        didCloseRewardedVideo?.Invoke(location);
    }
}
