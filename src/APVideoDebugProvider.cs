/*
 * Simulates a rewarded video for testing. Availability is a random roll against the fill rate.
 * Showing loads a texture chosen by ad id, disables input and draws the texture full screen from
 * OnGUI. Clicking it restores input and closes with one "hard" reward.
 */
using System;
using UnityEngine;

public class APVideoDebugProvider : APInterface
{
    Texture _debugAdTexture;
    bool _showDebugAd = false;

    int _adID;     
    string[] _debugAdTexturePaths = new[] { "Textures/DebugAds/debugAdMovie_01", "Textures/DebugAds/debugAdMovie_02" };

    float _fillRateLevel = 0.9f;

    public APVideoDebugProvider(int adID, float fillRate)
    {
        _adID = adID;
        _fillRateLevel = fillRate;
    }

    public override bool IsAdAvailable()
    {
        // With a fill rate of 0.9, a roll of 0.42 reports the ad as available and a roll of 0.95
        // does not.
        float rand = UnityEngine.Random.Range(0, 1f);
        if (rand < _fillRateLevel)
        {
            return true;
        }
        return false;
    }

    public override bool ShowAd()
    {
        PrepareAd();
        _showDebugAd = true;
        Singleton.InputHandler.DisableInput();

        return true;
    }

    public override void OnGUI()
    {
        if (!_showDebugAd)
        {
            return;
        }

        // The button covers the whole screen and uses label styling, so a click anywhere on the ad
        // closes it.
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), _debugAdTexture, GUI.skin.label))
        {
            AdCloseButton();
        }
    }

    void PrepareAd()
    {
        // _adID is used as an index into the two texture paths.
        _debugAdTexture = Resources.Load(_debugAdTexturePaths[_adID], typeof(Texture2D)) as Texture2D;
    }

    void AdCloseButton()
    {
        _showDebugAd = false;
        CacheEnabled = false;
        Singleton.InputHandler.EnableInput();
        _debugAdTexture = null;

        AdsManager.AdReward ar = new AdsManager.AdReward();
        ar.name = "hard";
        ar.amount = 1;

        CallOnAdClose(ar);
    }
}
