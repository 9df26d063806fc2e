using System.Xml.Serialization;

/// <summary>
/// When a sale may be offered in the editor.
/// </summary>
public class SaleConfigData
{
	/// <summary>How many pause clicks in the editor come before the sale.</summary>
	[XmlAttribute("pauseClicks")]
	public int PauseClicks;
}
