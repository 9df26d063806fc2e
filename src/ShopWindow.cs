/// <summary>
/// The shop popup window.
/// </summary>
public static class ShopWindow
{
	public class ShopParams : PopupParams
	{
		public readonly int TabIndex;

		public ShopParams(int tabIndex, float fadeTime) : base(fadeTime)
		{
			TabIndex = tabIndex;
		}
	}
}
