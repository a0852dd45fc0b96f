/*
 * Wraps Chartboost interstitial and rewarded video ads under the zone ids "video" and
 * "rewardedVideo", so callers only learn when an ad has ended. Start sets SDK options and
 * subscribes the handlers. didInitialize requests a cache of both ads, and each cache handler sets
 * its ReadyMap entry true. ShowAdvertisement refuses zones that are not ready; otherwise it shows
 * the ad, adds the caller's callback to OnAdvertisementCompleted and mutes audio. Dismiss and
 * completion handlers invoke or discard those callbacks, clear them, and put back the volume held
 * in AudioPreviousVolume.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Events;

public class ChartBoostAdvertisementManager : MonoBehaviour
{
    /// <summary>
    /// Carries the zone id of the finished ad. It is a concrete subclass because
    /// UnityEvent&lt;T0&gt; is abstract.
    /// </summary>
    public class AdvertisementCompleted : UnityEvent<string> { }

    /// <summary>
    /// Given to setShouldPauseClickForConfirmation in Start. While false, the SDK is not asked to
    /// pause clicks for confirmation.
    /// </summary>
    bool AgeGate = false;
    /// <summary>
    /// Becomes true in didPauseClickForConfirmation.
    /// </summary>
    bool ActiveAgeGate = false;
    /// <summary>
    /// Given to setAutoCacheAds in Start.
    /// </summary>
    bool Autocache = true;
    /// <summary>
    /// These flags are the answers returned by shouldDisplayInterstitial, shouldDisplayMoreApps and
    /// shouldDisplayRewardedVideo, and they start true.
    /// </summary>
    bool ShowInterstitial = true;
    bool ShowMoreApps = true;
    bool ShowRewardedVideo = true;
 
    /// <summary>
    /// Saved only when the current volume is nonzero, so overlapping shows keep the first real
    /// level. It begins at 0, so if audio is already silent at the first ad, it is restored to 0.
    /// </summary>
    private float AudioPreviousVolume = 0.0f;

    /// <summary>
    /// Zone id to readiness. False from the moment MakeAdvertisementReady runs until the cache
    /// handler for that zone sets it true. Absent keys count as not ready.
    /// </summary>
    Dictionary<string, bool> ReadyMap = new Dictionary<string, bool>();

    /// <summary>
    /// One event serves both zones. Its listeners last for one ad because each ending handler calls
    /// RemoveAllListeners.
    /// </summary>
    AdvertisementCompleted OnAdvertisementCompleted = new AdvertisementCompleted();

    /// <summary>
    /// Checks the key first, so an unknown zone id gives false rather than a KeyNotFoundException.
    /// </summary>
    public bool IsAdvertisementReady(string zoneId)
    {
        if (ReadyMap.ContainsKey(zoneId))
        {
            return ReadyMap[zoneId];
        }

        return (false);
    }

    /// <summary>
    /// Clears readiness before the cache request, so a show is refused until the SDK confirms the
    /// cache. Zone ids other than the two below get a false entry that nothing here ever sets true.
    /// </summary>
    public void MakeAdvertisementReady(string zoneId)
    {
        if (ReadyMap.ContainsKey(zoneId))
        {
            ReadyMap[zoneId] = false;
        }
        else
        {
            ReadyMap.Add(zoneId, false);
        }

        switch (zoneId)
        {
            case "video":
                Chartboost.cacheInterstitial(CBLocation.Default);
                break;

            case "rewardedVideo":
                Chartboost.cacheRewardedVideo(CBLocation.Default);
                break;
        }
    }

    /// <summary>
    /// Returns true only when the SDK was asked to show an ad. For a zone that is not ready, the
    /// callback is invoked immediately with the zone id and false is returned, so a caller can
    /// treat both outcomes as "done". Example: ShowAdvertisement("video", cb) before
    /// didCacheInterstitial runs cb("video") and returns false.
    /// </summary>
    public bool ShowAdvertisement(string zoneId, UnityAction<string> onAdvertisementFinishedCallback)
    {
        if (!IsAdvertisementReady(zoneId))
        {
            onAdvertisementFinishedCallback.Invoke(zoneId);
            return (false);
        }

        switch (zoneId)
        {
            case "video":
                Chartboost.showInterstitial(CBLocation.Default);
                break;

            case "rewardedVideo":
                Chartboost.showRewardedVideo(CBLocation.Default);
                break;

            default:
                return (false);
        }

        // Registered after the show call. It is removed in didDismissInterstitial,
        // didCompleteRewardedVideo or didDismissRewardedVideo.
        OnAdvertisementCompleted.AddListener(onAdvertisementFinishedCallback);

        // Example: volume 0.5 is saved and then set to 0. A second show while it is 0 keeps 0.5
        // saved, so the restore gives 0.5.
        if (AudioListener.volume != 0.0f)
        {
            AudioPreviousVolume = AudioListener.volume;
        }

        AudioListener.volume = 0.0f;

        return (true);
    }

    // Use this for initialization
    public void Start()
    {
        // SDK options are set before SetupDelegates subscribes the handlers.
        Chartboost.setShouldPauseClickForConfirmation(AgeGate);
        Chartboost.setAutoCacheAds(Autocache);
        Chartboost.setMediation(CBMediation.AdMob, "1.0");

        print("Chartboost is Initialized: " + Chartboost.isInitialized());

        SetupDelegates();
    }

    /// <summary>
    /// Attaches each handler to its static Chartboost event. State changes only in the initialize,
    /// interstitial, rewarded video and age gate handlers. The More Apps, InPlay, click-error and
    /// video-sizing handlers just print.
    /// </summary>
    void SetupDelegates()
    {

        Chartboost.didInitialize += didInitialize;

        //Interstitial Delegates
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;

        //More Apps Delegates
        Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps += didDismissMoreApps;
        Chartboost.didCloseMoreApps += didCloseMoreApps;
        Chartboost.didClickMoreApps += didClickMoreApps;
        Chartboost.didCacheMoreApps += didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
        Chartboost.didDisplayMoreApps += didDisplayMoreApps;
        Chartboost.didFailToRecordClick += didFailToRecordClick;

        //Rewarded Videos Delegates
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;

        //InPlay Delegates
        Chartboost.didCacheInPlay += didCacheInPlay;
        Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;

        //Age Gate Delegates
        Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;

        // Video Sizing
        Chartboost.willDisplayVideo += willDisplayVideo;
    }

    /// <summary>
    /// Both caches are requested regardless of status, which is only printed.
    /// </summary>
    private void didInitialize(bool status)
    {
        MakeAdvertisementReady("video");
        MakeAdvertisementReady("rewardedVideo");

        print(string.Format("didInitialize: {0}", status));
    }

    private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        print(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
    }

    private void didDismissInterstitial(CBLocation location)
    {
        // Notifies and clears the one-shot listeners and restores the volume saved in
        // ShowAdvertisement once the interstitial is gone, closed or clicked.
        OnAdvertisementCompleted.Invoke("video");
        // Because the event is shared, a listener waiting on a rewarded video is removed here too.
        OnAdvertisementCompleted.RemoveAllListeners();

        AudioListener.volume = AudioPreviousVolume;

        print("didDismissInterstitial: " + location);
    }

    private void didCloseInterstitial(CBLocation location)
    {
        print("didCloseInterstitial: " + location);
    }

    private void didClickInterstitial(CBLocation location)
    {
        print("didClickInterstitial: " + location);
    }

    /// <summary>
    /// The indexer creates the key when absent, so this works even if the cache callback precedes
    /// MakeAdvertisementReady.
    /// </summary>
    private void didCacheInterstitial(CBLocation location)
    {
        ReadyMap["video"] = true;

        print("didCacheInterstitial: " + location);
    }

    /// <summary>
    /// Gives the SDK the ShowInterstitial value whenever it asks whether an interstitial may be
    /// displayed.
    /// </summary>
    private bool shouldDisplayInterstitial(CBLocation location)
    {
        print("shouldDisplayInterstitial @" + location + " : " + ShowInterstitial);

        return (ShowInterstitial);
    }

    private void didDisplayInterstitial(CBLocation location)
    {
        // Re-requests the next interstitial. Completion is tied to dismiss, not to display.
        MakeAdvertisementReady("video");

        print("didDisplayInterstitial: " + location);
    }

    private void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
    {
        print(string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location));
    }

    private void didDismissMoreApps(CBLocation location)
    {
        print(string.Format("didDismissMoreApps at location: {0}", location));
    }

    private void didCloseMoreApps(CBLocation location)
    {
        print(string.Format("didCloseMoreApps at location: {0}", location));
    }

    private void didClickMoreApps(CBLocation location)
    {
        print(string.Format("didClickMoreApps at location: {0}", location));
    }

    private void didCacheMoreApps(CBLocation location)
    {
        print(string.Format("didCacheMoreApps at location: {0}", location));
    }

    private bool shouldDisplayMoreApps(CBLocation location)
    {
        print(string.Format("shouldDisplayMoreApps at location: {0}: {1}", location, ShowMoreApps));

        return (ShowMoreApps);
    }

    private void didDisplayMoreApps(CBLocation location)
    {
        print("didDisplayMoreApps: " + location);
    }

    private void didFailToRecordClick(CBLocation location, CBClickError error)
    {
        print(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));
    }

    private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        print(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
    }

    private void didDismissRewardedVideo(CBLocation location)
    {
        // A video closed or clicked before it completed earns nothing: its listener is dropped
        // without a call, and the volume comes back.
        OnAdvertisementCompleted.RemoveAllListeners();

        AudioListener.volume = AudioPreviousVolume;

        print("didDismissRewardedVideo: " + location);
    }

    private void didCloseRewardedVideo(CBLocation location)
    {
        print("didCloseRewardedVideo: " + location);
    }

    private void didClickRewardedVideo(CBLocation location)
    {
        print("didClickRewardedVideo: " + location);
    }

    private void didCacheRewardedVideo(CBLocation location)
    {
        // Makes the rewarded video zone showable, mirroring didCacheInterstitial.
        ReadyMap["rewardedVideo"] = true;

        print("didCacheRewardedVideo: " + location);
    }

    private bool shouldDisplayRewardedVideo(CBLocation location)
    {
        print("shouldDisplayRewardedVideo @" + location + " : " + ShowRewardedVideo);

        return (ShowRewardedVideo);
    }

    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        // Re-requests the next video, then the same sequence as didDismissInterstitial. The reward
        // amount is only logged, and listeners receive the zone id alone.
        MakeAdvertisementReady("rewardedVideo");

        OnAdvertisementCompleted.Invoke("rewardedVideo");
        OnAdvertisementCompleted.RemoveAllListeners();

        AudioListener.volume = AudioPreviousVolume;

        print(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
    }

    private void didDisplayRewardedVideo(CBLocation location)
    {
        print("didDisplayRewardedVideo: " + location);
    }

    private void didCacheInPlay(CBLocation location)
    {
        print("didCacheInPlay called: " + location);
    }

    private void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
    {
        print(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location));
    }

    private void didPauseClickForConfirmation()
    {
        print("didPauseClickForConfirmation called");
        // This class never resets the flag to false.
        ActiveAgeGate = true;
    }

    private void willDisplayVideo(CBLocation location)
    {
        print("willDisplayVideo: " + location);
    }
};
