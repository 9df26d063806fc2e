/*
 * Wraps a Unity Monetization rewarded placement. Initialize starts the SDK with the ads manager's
 * game id and test mode when the platform supports it. ShowAd shows the placement only when it is
 * ready and registers HandleShowResult, and only a finished view closes the ad with one "hard"
 * reward.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class APVideoUnityAds : APInterface
{
    public string placementId = "rewardedVideo"; 
    public override void Initialize()
    {
        if (Monetization.isSupported)
        {
            Monetization.Initialize(Singleton.AdsManager.gameId, Singleton.AdsManager.testMode);
        }
    }

    public override bool ShowAd()
    {
        // Returns false without calling the SDK's show when the placement isn't ready.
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
            switch (result)
            {
                case ShowResult.Finished:
                    DebugUtils.Log("The ad was successfully shown.");
                    AdsManager.AdReward ar = new AdsManager.AdReward();
                    ar.name = "hard";
                    ar.amount = 1;
                    CallOnAdClose(ar);
                    break;
                // Skipped and failed results are only logged and never reach CallOnAdClose, so no
                // close or reward is reported for them.
                case ShowResult.Skipped:
                    DebugUtils.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    DebugUtils.Log("The ad failed to be shown.");
                    break;
            }
    }
}
