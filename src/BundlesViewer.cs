using System.Collections.Generic;

/// <summary>
/// Questions about the bundles list.
/// </summary>
public class BundlesViewer
{
	public bool UsesDownloadableBundles()
	{
		return GetBundlesOfDownloadableBundles().Count > 0;
	}

	/// <summary>Every bundle that is not embedded, HD ones included.</summary>
	public List<BundleChecksumEntry> GetBundlesOfDownloadableBundles()
	{
		return Singleton.DataManager.Bundles.Data.BundlesList.FindAll(b => !b.IsEmbedded);
	}
}
