/*
 * Shows the player's soft and hard currency in two price labels, polling the profile every frame
 * and counting the shown numbers toward a new balance over several frames. Update keeps two pairs
 * of values: the current pair is the last balance read, and the prev pair is what is on screen,
 * stepped toward the current pair and pushed to the labels through SetCurrency. A rising balance
 * also plays star particles, a changed balance plays a sound, and clicking either currency icon
 * opens the shop.
 */
using UnityEngine;

public class UIInventoryMoneyBar : MonoBehaviour 
{
	public UIPriceLabel softPriceLabel;
	public UIPriceLabel hardPriceLabel;

	public ParticleSystem particleStarsSoft;
	public ParticleSystem particleStarsHard;

	void Start()
	{
		// Both currency icons share one handler, so either one opens the same shop popup.
		GUIWidgetInput.Get(softPriceLabel.currency.gameObject).onClick += OnClick;
		GUIWidgetInput.Get(hardPriceLabel.currency.gameObject).onClick += OnClick;

		// Set scale
		transform.localScale = Singleton.DataManager.DeviceConfigManager.Data.InventoryMoneyBarScale;


		Vector3 moneyBarPos = transform.localPosition;
		// Places the bar half the configured page width to the left of the parent's origin,
		// keeping its y and z.
		moneyBarPos.x = -Singleton.DataManager.DeviceConfigManager.Data.InventoryPageWidth / 2;
		Usefull.SetLocalPosition(transform, moneyBarPos);
	}
	
	/// <summary>
	/// -1 marks a balance not read yet; Update treats it as the first poll and shows the real
	/// balance without counting up.
	/// </summary>
	private int _iCurrentSoftCurrency = -1;
	private int _iPrevSoftCurrency = -1;
	
	private int _iCurrentHardCurrency = -1;
	private int _iPrevHardCurrency = -1;
	
	void Update()
	{
		if (_iPrevSoftCurrency != _iCurrentSoftCurrency || _iPrevHardCurrency != _iCurrentHardCurrency)
		{
			// The step is a tenth of the remaining gap, rounded away from zero so it is at least
			// 1: from 100 toward 155 it is ceil(5.5) = 6, toward 95 it is floor(-0.5) = -1, so the
			// shown value lands exactly on the target.
			float softChangePerTick = (_iCurrentSoftCurrency - _iPrevSoftCurrency) / 10f;
			if (_iPrevSoftCurrency < _iCurrentSoftCurrency) {
                _iPrevSoftCurrency += Mathf.CeilToInt(softChangePerTick);
			} else {
                _iPrevSoftCurrency += Mathf.FloorToInt(softChangePerTick);
            }

            float hardChangePerTick = (_iCurrentHardCurrency - _iPrevHardCurrency) / 10f;
			if (_iPrevHardCurrency < _iCurrentHardCurrency) {
                _iPrevHardCurrency += Mathf.CeilToInt(hardChangePerTick);
			} else {
                _iPrevHardCurrency += Mathf.FloorToInt(hardChangePerTick);
            }
            SetCurrency(_iPrevSoftCurrency, _iPrevHardCurrency);
		}
        else
        {
            if (_iPrevSoftCurrency == _iCurrentSoftCurrency)
            {
                // Emission stops only once the shown value has caught up, so stars keep flowing
                // through the whole count-up.
                particleStarsSoft.enableEmission = false;
            }
            if (_iPrevHardCurrency == _iCurrentHardCurrency)
            {
                particleStarsHard.enableEmission = false;
            }
        }

		if (_iCurrentSoftCurrency != Singleton.DataManager.ProfileManager.Viewer.GetSoft() || 
			_iCurrentHardCurrency != Singleton.DataManager.ProfileManager.Viewer.GetHard())
		{
            // On the first read the shown value is set straight to the balance, so nothing
            // animates or sounds when the bar first appears.
            if (_iCurrentSoftCurrency == -1)
                _iPrevSoftCurrency = Singleton.DataManager.ProfileManager.Viewer.GetSoft();
            else if (_iCurrentSoftCurrency != Singleton.DataManager.ProfileManager.Viewer.GetSoft())
            {
                Singleton.AudioManager.PlaySound("cashCollect");
                // If the balance changes again mid count-up, the shown value jumps to the previous
                // target and counts from there to the new one.
                _iPrevSoftCurrency = _iCurrentSoftCurrency;
            }

			_iCurrentSoftCurrency = Singleton.DataManager.ProfileManager.Viewer.GetSoft();

            // Stars play only for a rise; a drop counts down with the sound but without particles.
            if (_iCurrentSoftCurrency != _iPrevSoftCurrency && _iCurrentSoftCurrency > _iPrevSoftCurrency)
            {
                particleStarsSoft.Play();
                particleStarsSoft.enableEmission = true;
            }

            // A change in either currency re-enters this block; the sound plays for each currency
            // that changed.
            if (_iCurrentHardCurrency == -1)
                _iPrevHardCurrency = Singleton.DataManager.ProfileManager.Viewer.GetHard();
            else if (_iCurrentHardCurrency != Singleton.DataManager.ProfileManager.Viewer.GetHard())
            {
                Singleton.AudioManager.PlaySound("cashCollect");
                _iPrevHardCurrency = _iCurrentHardCurrency;
            }

			_iCurrentHardCurrency = Singleton.DataManager.ProfileManager.Viewer.GetHard();

            if (_iCurrentHardCurrency != _iPrevHardCurrency && _iCurrentHardCurrency > _iPrevHardCurrency)
            {
                particleStarsHard.Play();
                particleStarsHard.enableEmission = true;
            }
            SetCurrency(_iPrevSoftCurrency, _iPrevHardCurrency);
		}
	}

	void SetCurrency(int iSoftCurrency, int iHardCurrency)
	{
		hardPriceLabel.SetValue(iHardCurrency, UIPriceLabel.Type.HARD);
		softPriceLabel.SetValue(iSoftCurrency, UIPriceLabel.Type.SOFT);
		
		// The hard label is placed right after the soft label's current width, so it shifts
		// whenever the soft number gains or loses digits.
		Vector3 pos = softPriceLabel.transform.localPosition;
		pos.x = pos.x + softPriceLabel.GetWidth();
		Usefull.SetLocalPosition(hardPriceLabel.transform, pos);
	}

    void OnClick(GameObject thiz)
    {
        Usefull.ShortCalls.ShowPopup(PopupManager.EPopupType.SHOP_WINDOW, new ShopWindow.ShopParams(1, 0.2f),false);
    }
}
