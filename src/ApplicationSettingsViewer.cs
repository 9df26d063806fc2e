using System.Xml.Serialization;

/// <summary>
/// The volumes that the sound and music switches stand for, read from
/// Resources/Data/applicationSettings.xml. Switched off is silence.
/// </summary>
[XmlRoot("applicationSettings")]
public class ApplicationSettingsViewer
{
	[XmlAttribute("soundVolume")] public float SoundVolume = 1f;
	[XmlAttribute("musicVolume")] public float MusicVolume = 1f;

	public float GetSoundVolumeForMode(bool enabled)
	{
		return enabled ? SoundVolume : 0f;
	}

	public float GetMusicVolumeForMode(bool enabled)
	{
		return enabled ? MusicVolume : 0f;
	}
}
