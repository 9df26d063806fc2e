// Stand-in for the legacy AppLovin plug-in. Results go as event strings through the plug-in's own
// path: a message "onAppLovinEventReceived" to the listener object named by SetUnityAdListener.
// An ad on screen ends only when the host (a test) calls CloseShownAd; nothing is paid here.
using UnityEngine;

public static class AppLovin {
    private static string _listener;
    private static bool _interLoaded;
    private static bool _rewardedLoaded;
    private static string _showing;

    public static void InitializeSdk() {
    }

    public static void SetUnityAdListener(string gameObjectName) {
        _listener = gameObjectName;
    }

    private static void Send(string eventName) {
        GameObject listener = GameObject.Find(_listener);
        if (listener != null) {
            listener.SendMessage("onAppLovinEventReceived", eventName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void PreloadInterstitial() {
        _interLoaded = true;
        Send("LOADEDINTER");
    }

    public static bool HasPreloadedInterstitial() {
        return _interLoaded;
    }

    public static void ShowInterstitial() {
        if (_interLoaded) {
            _interLoaded = false;
            _showing = "INTER";
            Send("DISPLAYEDINTER");
        } else {
            Send("LOADINTERFAILED");
        }
    }

    public static void LoadRewardedInterstitial() {
        _rewardedLoaded = true;
        Send("LOADEDREWARDED");
    }

    public static bool IsIncentInterstitialReady() {
        return _rewardedLoaded;
    }

    public static void ShowRewardedInterstitial() {
        if (_rewardedLoaded) {
            _rewardedLoaded = false;
            _showing = "REWARDED";
            Send("DISPLAYEDREWARDED");
        }
    }

    /// <summary>The user closes the ad on screen; a rewarded one watched to the end is first
    /// approved by the SDK.</summary>
    public static void CloseShownAd(bool watchedToEnd) {
        string shown = _showing;
        _showing = null;
        if (shown == "REWARDED" && watchedToEnd) {
            Send("REWARDAPPROVED");
        }
        if (shown != null) {
            Send("HIDDEN" + shown);
        }
    }
}
