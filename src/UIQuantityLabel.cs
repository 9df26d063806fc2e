/*
 * Shows a quantity tag for either an inventory item icon or a terrain icon, checking InventoryIcon
 * first. Quantity changes and crafting toggles trigger a refresh through SetQuantity, which
 * decides between a count, an infinity icon, hidden elements or a search label, and grays the icon
 * when the thing can't be used. Tapping a selected grayed-out icon opens a loot-box popup for it.
 * Awake subscribes the handlers and OnDestroy removes the same ones under the same conditions.
 */
using UnityEngine;

public class UIQuantityLabel : MonoBehaviour
{
	public UIInventoryIcon InventoryIcon;
	public UITerrainIcon TerrainIcon;
    public TextFieldExtension QuantityText;
    public tk2dSprite TagSprite;

	public tk2dSprite InfinityIcon;
	
    /// <summary>
    /// While true, SetQuantity shows a count even for things that can't be used.
    /// </summary>
    private bool _craftingActive = false;

    public void Start()
    {
        // The tag colour is taken from each icon that is set; if both are set, the terrain colour
        // is applied last.
        SetQuantity();
		if(InventoryIcon != null)
		{
			SetColor(InventoryIcon.TagColor);
		}
		if(TerrainIcon != null)
		{
			SetColor(TerrainIcon.TagColor);
		}
    }

    public void Awake()
    {
        // Manager subscriptions are made only while Singleton is valid; OnDestroy uses the same
        // guard to remove them.
        if (Singleton.IsValid)
        {
            Singleton.ItemQuantityManager.OnItemQuantityChange += OnItemQuantityChange;
            Singleton.SiEventManager.RegisterEventHandler<GameUI.ToggleInventoryCraftingEvent>(OnCraftingToggled);
        }

		// Only one tap handler is attached, the inventory one taking precedence, matching the
		// else-if in OnDestroy so the same handler is removed.
		if(InventoryIcon != null)
		{
			InventoryIcon.OnTapEvent += OnTapItemEvent;
		}
		else if(TerrainIcon != null)
		{
			TerrainIcon.OnTapEvent += OnTapTerrrainEvent;
		}
    }

    public void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.ItemQuantityManager.OnItemQuantityChange -= OnItemQuantityChange;
            Singleton.SiEventManager.UnregisterEventHandler<GameUI.ToggleInventoryCraftingEvent>(OnCraftingToggled);
        }
		
		if(InventoryIcon != null)
		{
			InventoryIcon.OnTapEvent -= OnTapItemEvent;
		}
		else if(TerrainIcon != null)
		{
			TerrainIcon.OnTapEvent -= OnTapTerrrainEvent;
		}
    }

    private void OnItemQuantityChange(string uid, int quantity)
    {
		if(InventoryIcon != null)
		{
	        // Only a change to this icon's UID refreshes; terrain is first resolved to its economy
	        // UID for the comparison.
	        if (uid == InventoryIcon.UID)
	        {
	            SetQuantity();
	        }
		}
		else if(TerrainIcon != null)
		{
			string claimUID = Singleton.DataViewer.EconomyData.ResolveTerrainTypeToEconomyUID( TerrainIcon.TerrainType );
			if(uid == claimUID)
			{
				SetQuantity();
			}
		}
    }

    // used for search
    private void OnTapItemEvent(UIInventoryIcon icon, UIInventoryIcon.IconState iconStateAtTheMomentOfTap, bool bSelected)
    {
        // During the create tutorial taps do nothing.
        if (Singleton.ContentManager.Viewer.IsCreateTutorial(Singleton.LevelManager.CreationID))
        {
            return;
        }

        // A selected tap on a grayed-out icon is a search; the popup opens and the event is logged
        // only when both the price bonus data and loot-box data are found.
        if (bSelected && iconStateAtTheMomentOfTap == UIInventoryIcon.IconState.GRAYED_OUT) // SEARCH
        {
			PriceBonusData priceBonusData = Singleton.DataManager.Economy.ItemPrices.GetPriceBonusDataWithUID(icon.UID);
			if(priceBonusData != null)
			{        
				LootManager.LootBoxCombinedData lootBoxData = Singleton.LootManager.GetLootBoxCombinedDataFromPriceBonusData(priceBonusData);
				if(lootBoxData != null)
				{
			        Usefull.ShortCalls.ShowPopup(PopupManager.EPopupType.LOOT_BOX_WINDOW,
                        new LootBoxWindow.LootBoxParams(lootBoxData, null, false, false, 0.2f), true);
					
					Singleton.BIManager.LogEvent<BIManager.LOOT_BOX_SEARCH_BAEVENT>( BIManager.LOOT_BOX_SEARCH_BAEVENT.ITEM, "UID", icon.UID );
				}
			}
        }
		
    }
	
	// used for search
    private void OnTapTerrrainEvent(UITerrainIcon icon, UIInventoryIcon.IconState iconStateAtTheMomentOfTap, bool bSelected)
    {
        if (Singleton.ContentManager.Viewer.IsCreateTutorial(Singleton.LevelManager.CreationID))
        {
            return;
        }

        if (bSelected && iconStateAtTheMomentOfTap == UIInventoryIcon.IconState.GRAYED_OUT) // SEARCH
        {
			string claimUID = Singleton.DataViewer.EconomyData.ResolveTerrainTypeToEconomyUID( TerrainIcon.TerrainType );
			PriceBonusData priceBonusData = Singleton.DataManager.Economy.TerrainPrices.GetPriceBonusDataWithUID(claimUID);
			if(priceBonusData != null)
			{    
				LootManager.LootBoxCombinedData lootBoxData = Singleton.LootManager.GetLootBoxCombinedDataFromPriceBonusData(priceBonusData);
				if(lootBoxData != null)
				{					
			        Usefull.ShortCalls.ShowPopup(PopupManager.EPopupType.LOOT_BOX_WINDOW,
                        new LootBoxWindow.LootBoxParams(lootBoxData, null, false, false, 0.2f), true);
					
					Singleton.BIManager.LogEvent<BIManager.LOOT_BOX_SEARCH_BAEVENT>( BIManager.LOOT_BOX_SEARCH_BAEVENT.TERRAIN, "UID", claimUID );
				}
			}
        }
		
    }

    private void SetQuantityValue(int value)
    {
        // The number is written with localization and text lookup left on.
        const bool _skipLocalization = false;
        const bool _skipGetText = false;
        bool _upperCase = false;
        QuantityText.SetTextOnLabel(value.ToString(), true, _skipLocalization, _skipGetText, _upperCase);
    }

    private void SetSearch()
    {
        const bool _skipLocalization = false;
        const bool _skipGetText = false;
        bool _upperCase = false;
        QuantityText.SetTextOnLabel(Singleton.TextManager.GetText("COMMONBTNSEARCH"), true, _skipLocalization, _skipGetText, _upperCase);
    }

    public void SetColor(Color color)
    {
        TagSprite.color = color;
    }

    private bool CanIUseThisThing()
    {
		if(InventoryIcon != null)
		{
	        string itemUID = InventoryIcon.UID;
	        return Singleton.ItemQuantityManager.CanIUseThatItem(itemUID);
		}
		else if(TerrainIcon != null)
		{
			string claimUID = Singleton.DataViewer.EconomyData.ResolveTerrainTypeToEconomyUID( TerrainIcon.TerrainType );
	        return Singleton.ItemQuantityManager.CanIUseThatTerrain(claimUID);
		}
		
		return false;
    }

    /// <summary>
    /// Unlimited items are handled first and return early, so they are never grayed: with the
    /// ITEMS_LIMITED limiter the infinity icon shows with empty text, otherwise text, tag and
    /// infinity icon are all hidden. Terrain icons skip this check.
    /// </summary>
    public void SetQuantity()
    {
		if(InventoryIcon != null)
		{
			if( Singleton.ItemQuantityManager.IsItemUnlimited( InventoryIcon.UID ) )
			{
				if( Singleton.ItemQuantityManager.GetItemLimiterState() == ItemQuantityManager.ItemLimiterKillSwitch.ITEMS_LIMITED )
				{
					InfinityIcon.gameObject.SetActive(true);
					QuantityText.SetTextOnLabel( string.Empty, true, false, false, false );
				}
				else
				{
					QuantityText.gameObject.SetActive(false);
	                TagSprite.gameObject.SetActive(false);
					InfinityIcon.gameObject.SetActive(false);
				}
				return;
			}
			else
			{
				InfinityIcon.gameObject.SetActive(false);
			}
		}
		
        if (CanIUseThisThing() || _craftingActive )
        {
			// Text and tag show only under the ITEMS_LIMITED limiter, but the value below is
			// written either way, and a grayed icon is restored.
			if( Singleton.ItemQuantityManager.GetItemLimiterState() == ItemQuantityManager.ItemLimiterKillSwitch.ITEMS_LIMITED )
			{
	            QuantityText.gameObject.SetActive(true);
	            TagSprite.gameObject.SetActive(true);
			}
			else
			{
	            QuantityText.gameObject.SetActive(false);
	            TagSprite.gameObject.SetActive(false);
			}
			
			if(InventoryIcon != null)
	        {
				string itemUID = InventoryIcon.UID;
	            SetQuantityValue(Singleton.ItemQuantityManager.GetItemQuantity( itemUID ));
	        }
			else if(TerrainIcon != null)
			{
				string claimUID = Singleton.DataViewer.EconomyData.ResolveTerrainTypeToEconomyUID( TerrainIcon.TerrainType );
				SetQuantityValue(Singleton.ItemQuantityManager.GetTerrainQuantity(claimUID));
			}
            if (InventoryIcon != null )
            {
                if (InventoryIcon.State == UIInventoryIcon.IconState.GRAYED_OUT)
                {
                    InventoryIcon.GrayOut(false);
                }
            }
			else if (TerrainIcon != null )
            {
                if (TerrainIcon.State == UIInventoryIcon.IconState.GRAYED_OUT)
                {
                    TerrainIcon.GrayOut(false);
                }
            }
        }
        else
        {
            // An unusable thing shows 0 in the create tutorial with limits on, otherwise the
            // search label, and its icon is grayed in both cases; text and tag visibility are not
            // changed here.
            if (Singleton.ContentManager.Viewer.IsCreateTutorial(Singleton.LevelManager.CreationID) && Singleton.ItemQuantityManager.GetItemLimiterState() == ItemQuantityManager.ItemLimiterKillSwitch.ITEMS_LIMITED)
            {
                SetQuantityValue(0);
            }
            else
            {
                SetSearch();
            }
            if (InventoryIcon != null )
            {
                InventoryIcon.GrayOut(true);
            }
			else if (TerrainIcon != null )
            {
                TerrainIcon.GrayOut(true);
            }
        }
    }

    private void OnCraftingToggled(GameUI.ToggleInventoryCraftingEvent evt)
    {
        // Turning crafting on only writes 0 for icons in the CRAFTING state without a full
        // refresh; turning it off clears the flag and recomputes everything.
        if (evt == GameUI.ToggleInventoryCraftingEvent.CRAFTING_ON)
        {
            _craftingActive = true;
			if (InventoryIcon != null )
            {
                if (InventoryIcon.State == UIInventoryIcon.IconState.CRAFTING)
                {
                    SetQuantityValue( 0 );
                }
            }
			else if (TerrainIcon != null )
            {
                if (TerrainIcon.State == UIInventoryIcon.IconState.CRAFTING)
                {
                    SetQuantityValue( 0 );
                }
            }
        }
        else if (evt == GameUI.ToggleInventoryCraftingEvent.CRAFTING_OFF)
        {
            _craftingActive = false;
            SetQuantity();
        }
    }
}
