/*
 * Lays out a currency icon and a price text side by side. SetValue sets the icon from the currency
 * type, writes the text through the text manager, measures both and places them according to
 * Align, keeping their y and z. GetWidth reports the combined width plus both offsets. Cash is
 * treated as having no icon width in both.
 */
using UnityEngine;

public class UIPriceLabel : MonoBehaviour 
{
	public UICurrencyIcon currency;
    public TextMesh priceText;
    public float coinOffset = 0;
    public float textOffset = 0;

    /// <summary>
    /// With -1 the price is written as a plain integer; any other value goes to
    /// Usefull.FormatCurrencyString as the digit limit.
    /// </summary>
    public int limitDigits = -1;            // -1 no limitation

    public enum AlignHorizontal
    {
        LEFT,
        CENTER,
        RIGHT

    };
	public AlignHorizontal Align = AlignHorizontal.LEFT;


    public enum Type
    {
        CASH,
        HARD,
        SOFT
    };
	/// <summary>
	/// Holds any of the three currency types, cash included.
	/// </summary>
	public Type useHardCurrency = Type.SOFT;

	public void Start()
	{
        priceText.alignment = TextAlignment.Left;
        if (useHardCurrency == Type.HARD)
        {
            currency.ChangeToHardCurrency();
        }
        else if (useHardCurrency == Type.SOFT)
        {
            currency.ChangeToSoftCurrency();
        }
        else
        {
            currency.ChangeToCash();
        }
	}
	
	public float GetWidth()
	{
        float retVal, meshW;		
        // The icon width comes from sprite bounds and is zeroed for cash.
        Bounds bounds = currency.currentCurrencySprite.GetBounds();
        retVal = bounds.size.x;
	
        if (useHardCurrency == Type.CASH)
        {
            retVal = 0;
        }
        Bounds tb = priceText.GetComponent<Renderer>().bounds;
        // Renderer bounds are in world units, so dividing by the world x scale gives local width;
        // 2 world units at scale 0.5 give 4.
        meshW = tb.size.x / priceText.transform.lossyScale.x;
        retVal += meshW;
		retVal += System.Math.Abs( coinOffset );
		retVal += System.Math.Abs( textOffset );

		return retVal;
	}
	
	public void SetValue(string priceStr, Type currencyType = Type.SOFT )
	{	
		//set Type
        useHardCurrency = currencyType;
        if (useHardCurrency == Type.HARD)
        {
            currency.ChangeToHardCurrency();
        }
        else if (useHardCurrency == Type.SOFT)
        {
            currency.ChangeToSoftCurrency();
        }
        else
        {
            currency.ChangeToCash();
        }
        //set priceString
        priceText.text = Singleton.TextManager.GetText(priceStr);

		float priceMeshW;
		float coinMeshW;

		Vector3 newCoinPos;
		Vector3 newPricePos;

        Bounds tb = priceText.GetComponent<Renderer>().bounds;
        // The text width is divided by the x scale, as in GetWidth.
        priceMeshW = (tb.size.x) / priceText.transform.lossyScale.x;
        coinMeshW = currency.currentCurrencySprite.GetBounds().size.x;
        if (useHardCurrency == Type.CASH)
        {
            coinMeshW = 0;
        }
        {
            newCoinPos = currency.transform.localPosition;
            newPricePos = priceText.transform.localPosition;
            // With icon 20 wide and text 60: LEFT puts the icon at 10 and text at 20; RIGHT puts
            // the icon at -70 and text at -60 so the group ends at 0; CENTER shifts LEFT by half
            // the total, 40, giving -30 and -20, spanning -40 to 40.
            switch (Align)
            {
                case AlignHorizontal.LEFT:
                    newCoinPos.x = coinMeshW / 2f;
                    newPricePos.x = coinMeshW;
                    break;
                case AlignHorizontal.RIGHT:
                    newCoinPos.x = -coinMeshW / 2f - priceMeshW;
                    newPricePos.x = -priceMeshW;
                    break;
                case AlignHorizontal.CENTER:

                    newCoinPos.x = coinMeshW / 2f;
                    newPricePos.x = coinMeshW;
                    float w = priceMeshW + coinMeshW;
                    float hw = w * 0.5f;
                    newCoinPos.x -= hw;
                    newPricePos.x -= hw;
                    break;
            }
            Usefull.SetLocalPosition(currency.transform, newCoinPos);
            Usefull.SetLocalPosition(priceText.transform, newPricePos);
        }
	}

    /// <summary>
    /// The cast truncates toward zero, so 12.9 with addSpace becomes " 12".
    /// </summary>
    public void SetValue( float priceValue, Type currencyType, bool addSpace = true )
    {
        if( limitDigits == -1 )
        {
            string priceStr = string.Empty;
            if(addSpace)
            {
                priceStr += " ";
            }   
            priceStr += ( ( int ) priceValue ).ToString();
            SetValue( priceStr, currencyType );
        }
        else
        {
            string final = Usefull.FormatCurrencyString( ( int ) priceValue, limitDigits );
            SetValue( final, currencyType );
        }
    }
}
