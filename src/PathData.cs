public partial class DataManager
{
	/// <summary>
	/// Where the game's files are, on the server and on the device.
	/// </summary>
	public static class PathData
	{
		/// <summary>The what's-new image; the language and the device postfix go before the extension.</summary>
		public static string WhatsNewFileServerPath
		{
			get { return "http://whatsnew.game.example/whatsnew/whatsnew.png"; }
		}

		/// <summary>The ETag and Date of the what's-new image last shown.</summary>
		public static string WhatsNewMetaFileName
		{
			get { return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "WhatsNew", "whatsnew.meta"); }
		}
	}
}
