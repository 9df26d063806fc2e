using System.Collections.Generic;

/// <summary>
/// Creates and drives the ad providers: interstitials (the what's-new image first) shown when the
/// game asks, only the what's-new while the player has ads removed or skipped for now, and rewarded
/// videos from the first provider that has one. A reward an ad earns goes to the profile.
/// </summary>
public class AdsManager
{
	public class AdReward
	{
		public string name;
		public int amount;
	}

	public string gameId = "UNITY_ADS_GAME_ID_PLACEHOLDER";
	public bool testMode;
	public bool AdsDebugLogs;

	private readonly List<APInterface> _videoProviders = new List<APInterface>();
	private readonly List<APInterstitialBase> _interstitialProviders = new List<APInterstitialBase>();

	/// <summary>A development build runs Unity Ads in test mode and adds the debug video provider.</summary>
	public AdsManager()
	{
		testMode = UnityEngine.Debug.isDebugBuild;
		_interstitialProviders.Add(new APWhatsNew());
		_interstitialProviders.Add(new APInterstitialAppLovin());
		_interstitialProviders.Add(new APInterstitialUnityAds());
		_videoProviders.Add(new APVideoAppLovin());
		_videoProviders.Add(new APVideoUnityAds());
		if (testMode)
		{
			_videoProviders.Add(new APVideoDebugProvider(0, 0.9f));
		}
	}

	private IEnumerable<APInterface> Providers
	{
		get
		{
			foreach (APInterstitialBase provider in _interstitialProviders)
			{
				yield return provider;
			}
			foreach (APInterface provider in _videoProviders)
			{
				yield return provider;
			}
		}
	}

	public void Initialize()
	{
		foreach (APInterface provider in Providers)
		{
			provider.StartSession();
			provider.Initialize();
			provider.OnAdClose += OnAdClose;
		}
		foreach (APInterstitialBase provider in _interstitialProviders)
		{
			provider.OnCacheEvent += OnCacheEvent;
			provider.CacheAd();
		}
	}

	public void Deinitialize()
	{
		foreach (APInterface provider in Providers)
		{
			provider.OnAdClose -= OnAdClose;
			provider.Deinitialize();
		}
	}

	public bool TryToShowInterstitialAd()
	{
		DataManager.ProfileDataManager.ProfileDataViewer viewer = Singleton.DataManager.ProfileManager.Viewer;
		// With ads removed, only the providers that cannot be skipped (news, not ads) still show.
		bool skipAds = viewer.IsPermanentSkipAds() || viewer.IsTemporarySkipAds();
		foreach (APInterstitialBase provider in _interstitialProviders)
		{
			if (!(skipAds && provider.CanBeSkipped()) && provider.IsAdAvailable() && provider.ShowAd())
			{
				return true;
			}
		}
		return false;
	}

	public bool ShowRewardedVideo()
	{
		foreach (APInterface provider in _videoProviders)
		{
			if (provider.IsAdAvailable() && provider.ShowAd())
			{
				return true;
			}
		}
		return false;
	}

	public void OnGUI()
	{
		foreach (APInterface provider in Providers)
		{
			provider.OnGUI();
		}
	}

	private void OnCacheEvent(APInterstitialBase provider, bool cached)
	{
		if (AdsDebugLogs)
		{
			DebugUtils.Log(provider.GetType().Name + (cached ? " cached an ad" : " has no ad"));
		}
	}

	private void OnAdClose(APInterface provider, AdReward reward)
	{
		if (reward != null && reward.amount > 0)
		{
			Singleton.DataManager.ProfileManager.Writer.ChangeMoney(reward.name == "soft" ? reward.amount : 0, reward.name == "hard" ? reward.amount : 0);
		}
		var interstitial = provider as APInterstitialBase;
		if (interstitial != null)
		{
			interstitial.CacheAd();
		}
	}
}
