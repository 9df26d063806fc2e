using UnityEngine;

/// <summary>
/// Shows the currency of a price: hard, soft or real money.
/// </summary>
public class UICurrencyIcon : MonoBehaviour
{
	public tk2dSprite currentCurrencySprite;
	public string hardSpriteName = "currencyHard";
	public string softSpriteName = "currencySoft";
	public string cashSpriteName = "currencyCash";

	public void ChangeToHardCurrency()
	{
		Show(hardSpriteName);
	}

	public void ChangeToSoftCurrency()
	{
		Show(softSpriteName);
	}

	public void ChangeToCash()
	{
		Show(cashSpriteName);
	}

	private void Show(string spriteName)
	{
		currentCurrencySprite.SetSprite(currentCurrencySprite.GetSpriteIdByName(spriteName));
	}
}
