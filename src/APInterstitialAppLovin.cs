/*
 * Plays AppLovin interstitials for the ads framework's interstitial base class, driven by SDK
 * events that arrive as strings. Initialize and Deinitialize attach and detach the event handler.
 * CacheAd requests a preload, and ShowAd plays a preloaded ad and marks it shown. A hide or click
 * event during an ad clears the cache flag and reports the close.
 */
using UnityEngine;

public class APInterstitialAppLovin : APInterstitialBase
{    
    private bool _duringAd;

    public override void StartSession()
    {
        AppLovinManager.OpenSession();
    }

    public override void Initialize()
    {
        AppLovinManager.OnAppLovinEventReceived += onAppLovinEventReceived;
    }

    public override void Deinitialize()
    {
        AppLovinManager.OnAppLovinEventReceived -= onAppLovinEventReceived;
    }

    public override void CacheAd()
    {
        // A set CacheEnabled means a load already succeeded, so no new preload is requested.
        if (CacheEnabled)
        {
            return;
        }

        // A new preload is needed when nothing is preloaded or when the preloaded ad has already
        // been played.
        if (!IsAdAvailable() || WasAddShown) {
            AppLovin.PreloadInterstitial();
            WasAddShown = false;
            CacheEnabled = false;
        }
    }

    public override bool ShowAd()
    {
        if (IsAdAvailable())
        {
            // Set before showing so that the handler accepts the events this ad produces.
            _duringAd = true;
            AppLovin.ShowInterstitial();

            WasAddShown = true;

            return true;
        }
        return false;
    }

    public override bool IsAdAvailable() {
        return AppLovin.HasPreloadedInterstitial();
    }


    void OnAppLovinAdClose()
    {
        CacheEnabled = false;
        _duringAd = false;
        this.CallOnAdClose();
    }

    void onAppLovinEventReceived(string eventName)
    {
        // Events that arrive while no ad is on screen are ignored, load results included.
        if (!_duringAd) {
            return;
        }

        if (eventName.Contains("LOADEDINTER")) {//Ad is ready
            CacheEnabled = true;
            this.CallOnCacheEvent(true);
        }

        if (eventName.Contains("LOADINTERFAILED")) {//Ad failed to load
            CacheEnabled = false;
            this.CallOnCacheEvent(false);
        }

        // A click is handled like hiding the ad: both end it as a close.
        if (eventName.Contains("HIDDENINTER") || eventName.Contains("CLICKED")) {
            OnAppLovinAdClose();
        }
    }
}
