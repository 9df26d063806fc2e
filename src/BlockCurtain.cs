using System.Collections.Generic;

/// <summary>
/// A curtain over the game's screens while something (an ad) is shown on top. The curtain
/// windows are not part of this version, so the shown curtains are kept here and logged.
/// </summary>
public static class BlockCurtain
{
	public enum ECurtainType
	{
		ADS_MANAGER_SHOW_ADS
	}

	public static readonly HashSet<ECurtainType> Shown = new HashSet<ECurtainType>();
}
