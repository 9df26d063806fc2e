/*
 * Shows AppLovin rewarded videos and turns their SDK events into one close callback that carries
 * the reward. A load is requested at session start, whenever a check finds no video ready, and
 * after every close. Events count only while an ad is on screen. The reward amount is 1 only when
 * an approval event ends the ad.
 */
using UnityEngine;
public class APVideoAppLovin : APInterface
{
    private bool _duringAd;
    private bool _rewardApproved;

    public override void StartSession()
    {
		AppLovinManager.OpenSession();
		AppLovin.LoadRewardedInterstitial();
    }

    public override void Initialize() {
        AppLovinManager.OnAppLovinEventReceived += onAppLovinEventReceived;
    }

    public override void Deinitialize() {
        AppLovinManager.OnAppLovinEventReceived -= onAppLovinEventReceived;
    }

	public override bool ShowAd()
    {
        // Clears any approval left over from an earlier ad before the new one starts.
        _duringAd = true;
        _rewardApproved = false;
		AppLovin.ShowRewardedInterstitial();
        return true;
    }

    public override bool IsAdAvailable() {
        // A false answer also starts a load, so a later check can succeed.
        bool available = AppLovin.IsIncentInterstitialReady();
        if (!available) {
            AppLovin.LoadRewardedInterstitial();
        }
        return available;
    }


    void OnAppLovinAdClose()
    {
        AdsManager.AdReward reward = new AdsManager.AdReward();
        reward.name = "hard";
        // Example: REWARDAPPROVED gives amount 1, while HIDDENREWARDED, CLICKED, REWARDOVERQUOTA,
        // REWARDREJECTED or REWARDTIMEOUT gives 0.
        reward.amount = _rewardApproved ? 1 : 0;

        CacheEnabled = false;
        this.CallOnAdClose(reward);
        _duringAd = false;
        _rewardApproved = false;

        // Loads the next video right after the close is reported, so one can be ready for the
        // following show.
        AppLovin.LoadRewardedInterstitial();
    }

    void onAppLovinEventReceived(string eventName)
    {
        if (!_duringAd) { 
            return;
        }


        if (eventName.Contains("HIDDENREWARDED") || eventName.Contains("CLICKED")) {
            OnAppLovinAdClose();
        }

        if (eventName.Contains("REWARDOVERQUOTA") || eventName.Contains("REWARDREJECTED") || eventName.Contains("REWARDTIMEOUT")) {
            _rewardApproved = false;
            OnAppLovinAdClose();
        }

        if (eventName.Contains("REWARDAPPROVED")) {
            _rewardApproved = true;
            OnAppLovinAdClose();

        }
    }
}
