// Stand-in for the Chartboost SDK: no real ads; it initialises itself, caches at once and "shows" an ad by raising its events a frame later.
using System;
using UnityEngine;

#pragma warning disable CS0067 // the click, failure, more-apps, in-play and age-gate events are never raised here

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string Name;

        private CBLocation(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public enum CBImpressionError
    {
        Internal,
        InternetUnavailable,
        NoAdFound
    }

    public enum CBMediation
    {
        AdMob
    }

    public static class Chartboost
    {
        private static bool Initialized;

        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
        public static event Action<CBLocation> didDismissMoreApps;
        public static event Action<CBLocation> didCloseMoreApps;
        public static event Action<CBLocation> didClickMoreApps;
        public static event Action<CBLocation> didCacheMoreApps;
        public static event Func<CBLocation, bool> shouldDisplayMoreApps;
        public static event Action<CBLocation> didDisplayMoreApps;
        public static event Action<CBLocation, CBClickError> didFailToRecordClick;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation> didCacheInPlay;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
        public static event Action didPauseClickForConfirmation;
        public static event Action<CBLocation> willDisplayVideo;

        static Chartboost()
        {
            Engine.Later(() =>
            {
                Initialized = true;
                didInitialize?.Invoke(true);
            });
        }

        public static bool isInitialized()
        {
            return Initialized;
        }

        public static void setShouldPauseClickForConfirmation(bool shouldPause)
        {
        }

        /// <summary>
        /// The setting is ignored in this stub, unlike the real SDK, where it turns automatic
        /// caching of ads on or off.
        /// </summary>
        public static void setAutoCacheAds(bool autoCacheAds)
        {
        }

        public static void setMediation(CBMediation mediator, string version)
        {
        }

        /// <summary>
        /// Caching always succeeds here, whereas the real SDK may raise didFailToLoadInterstitial
        /// instead, with an error such as NoAdFound or InternetUnavailable.
        /// </summary>
        public static void cacheInterstitial(CBLocation location)
        {
            Engine.Later(() => didCacheInterstitial?.Invoke(location));
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Engine.Later(() => didCacheRewardedVideo?.Invoke(location));
        }

        public static void showInterstitial(CBLocation location)
        {
            Engine.Later(() =>
            {
                if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
                {
                    return;
                }
                Debug.Log("[Chartboost] showing interstitial at " + location);
                didDisplayInterstitial?.Invoke(location);
                didCloseInterstitial?.Invoke(location);
                didDismissInterstitial?.Invoke(location);
            });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Engine.Later(() =>
            {
                if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
                {
                    return;
                }
                Debug.Log("[Chartboost] showing rewarded video at " + location);
                didDisplayRewardedVideo?.Invoke(location);
                // The reward is fixed at 1 in this stub, whereas the real SDK passes the reward
                // amount configured for the video.
                didCompleteRewardedVideo?.Invoke(location, 1);
                didCloseRewardedVideo?.Invoke(location);
                didDismissRewardedVideo?.Invoke(location);
            });
        }
    }
}
