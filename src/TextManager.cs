using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The game's texts in the loaded language, read from Resources/Data/texts.xml. A key without a
/// text is shown as it is.
/// </summary>
public class TextManager
{
	public enum ELanguage
	{
		ENGLISH,
		GERMAN,
		FRENCH,
		SPANISH
	}

	[XmlRoot("texts")]
	public class TextsData
	{
		public class Entry
		{
			[XmlAttribute("key")] public string Key;
			[XmlText] public string Text;
		}

		[XmlAttribute("language")] public ELanguage Language;
		[XmlElement("text")] public List<Entry> Texts = new List<Entry>();
	}

	private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

	public ELanguage LoadedLanguage { get; private set; }

	public TextManager()
	{
		TextsData data = DataManager.LoadXml<TextsData>("Data/texts");
		LoadedLanguage = data.Language;
		foreach (TextsData.Entry entry in data.Texts)
		{
			_texts[entry.Key] = entry.Text;
		}
	}

	public string GetText(string key)
	{
		string text;
		return key != null && _texts.TryGetValue(key, out text) ? text : key;
	}
}
