/// <summary>
/// The message popup window.
/// </summary>
public static class MessageWindow
{
	/// <summary>
	/// Each enum has a single member, so MESSAGE_CUSTOM and MESSAGE_INFO are the only menu and type
	/// a caller can pass.
	/// </summary>
	public enum EMenuMassage
	{
		MESSAGE_CUSTOM
	}

	public enum EMessegeType
	{
		MESSAGE_INFO
	}

	public class MessageParams : PopupParams
	{
		public readonly EMenuMassage Menu;
		public readonly EMessegeType Type;
		public readonly string Title;
		public readonly string Text;

		/// <summary>
		/// Stores the arguments unchanged and passes fadeTime to the PopupParams base constructor.
		/// </summary>
		public MessageParams(EMenuMassage menu, EMessegeType type, string title, string text, float fadeTime) : base(fadeTime)
		{
			Menu = menu;
			Type = type;
			Title = title;
			Text = text;
		}
	}
}
