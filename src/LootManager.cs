/// <summary>
/// Loot boxes and what they can hold.
/// </summary>
public class LootManager
{
	public class LootBoxCombinedData
	{
		public enum LootCategory
		{
			ITEM,
			TERRAIN,
			SOFT,
			HARD
		}
	}
}
