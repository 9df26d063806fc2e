/// <summary>
/// The gifts a profile holds in its gift box, rebuilt from their saved records.
/// </summary>
public class BonusManager
{
	public abstract class BaseGift
	{
	}

	public class FreeGift : BaseGift
	{
		public readonly DataManager.ProfileDataManager.FreeGiftData Data;

		public FreeGift(DataManager.ProfileDataManager.FreeGiftData data)
		{
			Data = data;
		}
	}

	public class CommunityGift : BaseGift
	{
		public readonly DataManager.ProfileDataManager.CommunityGiftData Data;

		public CommunityGift(DataManager.ProfileDataManager.CommunityGiftData data)
		{
			Data = data;
		}
	}

	public class PaybackGift : BaseGift
	{
		public readonly DataManager.ProfileDataManager.PaybackGiftData Data;

		public PaybackGift(DataManager.ProfileDataManager.PaybackGiftData data)
		{
			Data = data;
		}
	}
}
