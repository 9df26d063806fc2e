using System;

/// <summary>
/// An interstitial ad provider: it loads (caches) its ad ahead and reports when the load ends.
/// </summary>
public abstract class APInterstitialBase : APInterface
{
	public event Action<APInterstitialBase, bool> OnCacheEvent;

	protected bool WasAddShown;

	public virtual void CacheAd()
	{
	}

	public virtual bool CanBeSkipped()
	{
		return true;
	}

	protected void CallOnCacheEvent(bool cached)
	{
		if (OnCacheEvent != null)
		{
			OnCacheEvent(this, cached);
		}
	}
}
