/// <summary>
/// The loot box popup window.
/// </summary>
public static class LootBoxWindow
{
	public class LootBoxParams : PopupParams
	{
		public readonly LootManager.LootBoxCombinedData LootBox;
		public readonly System.Action OnClosed;
		/// <summary>
		/// All four fields are readonly, so the parameters cannot change after the window receives
		/// them.
		/// </summary>
		public readonly bool OpenAtOnce;
		public readonly bool FromShop;

		/// <summary>
		/// Stores its arguments unchanged and passes fadeTime to the PopupParams base constructor.
		/// </summary>
		public LootBoxParams(LootManager.LootBoxCombinedData lootBox, System.Action onClosed, bool openAtOnce, bool fromShop, float fadeTime) : base(fadeTime)
		{
			LootBox = lootBox;
			OnClosed = onClosed;
			OpenAtOnce = openAtOnce;
			FromShop = fromShop;
		}
	}
}
