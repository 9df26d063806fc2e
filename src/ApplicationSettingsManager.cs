using UnityEngine;

/// <summary>
/// Settings of this installation, kept apart from the profile in the engine's player preferences.
/// </summary>
public class ApplicationSettingsManager
{
	public enum Settings
	{
		m_qualitySettings
	}

	public string GetString(Settings key, string defaultValue)
	{
		return PlayerPrefs.GetString(key.ToString(), defaultValue);
	}
}
