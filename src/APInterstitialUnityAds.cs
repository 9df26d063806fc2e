/*
 * Wraps a Unity Monetization placement as an interstitial. Initialize starts the SDK with the ads
 * manager's game id and test flag when the platform supports it, and ShowAd shows the placement
 * only when it is ready, registering HandleShowResult for the finish.
 */
using UnityEngine;
using UnityEngine.Monetization; 

public class APInterstitialUnityAds : APInterstitialBase
{
    public string placementId = "video"; 

    public override void Initialize()
    {
        if (Monetization.isSupported)
        {
            Monetization.Initialize(Singleton.AdsManager.gameId, Singleton.AdsManager.testMode);
        }
    }

    public override bool ShowAd()
    {
        if (!IsAdAvailable())
        {
            return false;
        }
        
        ShowAdCallbacks options = new ShowAdCallbacks();
        options.finishCallback = HandleShowResult;

        var ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
        ad.Show(options);

        return true;
    }

    public override bool IsAdAvailable()
    {
        return Monetization.IsReady(placementId);
    }

    void HandleShowResult(ShowResult result)
    {
        // The result is ignored, so finished, skipped and failed shows all close with no reward.
        CallOnAdClose(null);
    }
}
