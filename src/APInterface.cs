using System;

/// <summary>
/// An ad provider, driven by the AdsManager: started, initialised, asked whether an ad is
/// available, told to show it, and given every GUI frame. It reports the ad's close, with the
/// reward it earned if any.
/// </summary>
public abstract class APInterface
{
	public event Action<APInterface, AdsManager.AdReward> OnAdClose;

	/// <summary>An ad is loaded and ready to show.</summary>
	public bool CacheEnabled { get; protected set; }

	public virtual void StartSession()
	{
	}

	public virtual void Initialize()
	{
	}

	public virtual void Deinitialize()
	{
	}

	public abstract bool ShowAd();

	public abstract bool IsAdAvailable();

	public virtual void OnGUI()
	{
	}

	/// <summary>Null means the ad earned nothing.</summary>
	protected void CallOnAdClose(AdsManager.AdReward reward = null)
	{
		if (OnAdClose != null)
		{
			OnAdClose(this, reward);
		}
	}
}
