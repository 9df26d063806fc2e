/*
 * Builds an inventory page with two stacked grids of buttons: a pair that switches between slopes
 * and no slopes, and three terrain-type buttons (ground, sand, stone). Start creates the buttons
 * from Resources prefabs through PopulateGridSection, which places each section's label and grid
 * downward and returns the next free y position. It then wires the page controllers, sets the
 * initial colours, registers the buttons with the clipping viewport, and finally sets
 * isInitialized. Until that flag is set, EnableColliders and the tutorial block only store their
 * flags. Colliders are enabled only when the page allows them and the tutorial block is off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGridTerrainPage : UIVerticalPage
{
    /// <summary>
    /// OnSetTerrainPageStateInTutorial handles this event payload: BLOCK_PAGE turns the tutorial
    /// block on, and any other value turns it off.
    /// </summary>
    public enum SetTerrainPageStateEvent
    {
        BLOCK_PAGE,
        UNBLOCK_PAGE
    }

    #region Public properties
    public UIGrid slopesSection;
    public UIGrid typesSection;
    public Transform slopesSectionLabel;
    public Transform typesSectionLabel;
    #endregion

    /// <summary>
    /// These stay null until Start runs the populators, which is why the setters below return early
    /// while isInitialized is false.
    /// </summary>
    GameObject NoSlopesTerrainButton;
    GameObject SlopesInTerrainButton;
    GameObject TerrainTypeGroundButton;
    GameObject TerrainTypeStoneButton;
    GameObject TerrainTypeSandButton;
    List<GameObject> _terrainTypeButtons = new List<GameObject>();
    List<GameObject> _slopeButtons = new List<GameObject>();
    #region Private properties
    /// <summary>
    /// False means no slopes, which matches Start's initial colouring, where the no-slopes button
    /// gets its SelectedColor.
    /// </summary>
    private bool slopes = false;
    public tk2dSpriteCollectionData commonBrushSpriteCollection;
    /// <summary>
    /// Keeps the last EnableColliders request so that Start can apply it once the buttons exist.
    /// </summary>
    private bool collidersEnabled = true;
    #endregion

    bool isInitialized = false;
	/// <summary>
	/// While true, all five button colliders stay disabled whatever collidersEnabled says, and
	/// becoming current reapplies the tutorial look instead of preselecting ground.
	/// </summary>
	bool _tutorialBlock = false;
	#region Unity functions

    public override bool IsCurrent
    {
        get
        {
            return base.IsCurrent;
        }
        set
        {
            // First call select this page (otherwise the icon will not be selected)
            base.IsCurrent = value;

            // If the page is being selected, preselect the GROUND button.
            if (true == value)
            {
                // base.Start sets IsCurrent to false after isInitialized is already true, but with
                // a false value this branch is never reached.
                if (!isInitialized) return;
                if (!_tutorialBlock)
                {
                    // Ground is clicked only when its quantity is above zero and no terrain icon
                    // is already selected, so an existing choice is kept. The PAINT request is
                    // raised whenever ground quantity is positive.
                    int ground = Singleton.ItemQuantityManager.GetTerrainQuantity(GridTerrainBlockData.TerrainType.GROUND);
                    if (ground > 0)
                    {
                        if (!IsAnyTerrainSelected())
                            TerrainTypeGroundButton.GetComponent<UITerrainIcon>().OnClick(TerrainTypeGroundButton);
                        Singleton.SiEventManager.RaiseSiEvent(DrawingAdapterManager.RequestDrawingModeChangeEvent.PAINT);
                    }
                }
                else
                {
                    // Each time the page becomes current while blocked, the grayed tutorial state
                    // is reapplied.
                    SetCreationTutorialState();
                }
            }
        }
    }

	public override void OnDestroy ()
	{
		base .OnDestroy ();
        // The handler is unregistered only while Singleton reports itself valid.
        if (Singleton.IsValid)
            Singleton.SiEventManager.UnregisterEventHandler<UIGridTerrainPage.SetTerrainPageStateEvent>(OnSetTerrainPageStateInTutorial);
	}

    public override void Awake()
    {
        base.Awake();
        // Registering in Awake means block events that arrive before Start still set
        // _tutorialBlock; the collider and icon updates wait until isInitialized.
        Singleton.SiEventManager.RegisterEventHandler<UIGridTerrainPage.SetTerrainPageStateEvent>(OnSetTerrainPageStateInTutorial);
    }

    #region UnityMainFunctions

    public override void Start()
    {
        //we need a new initial position for everything
        Vector3 newPosition = Vector3.zero;

        // Sections stack downward from y = 0: slopes first, then types starting at the y returned
        // for the slopes section.
        newPosition = PopulateGridSection(slopesSection, slopesSectionLabel, PopulateSlopesSection, newPosition);
        newPosition = PopulateGridSection(typesSection, typesSectionLabel, PopulateTypesSection, newPosition);

        // This must follow population, because the handlers attach to the button objects that were
        // just created.
        RegisterButtonHandlers();

        //UIPageController Added to work with UIButtons
        UIPagedController currentButtonController;
          // AddPageControllerToIcon reuses or adds the controller and copies drag settings from
          // the page container; each one is then flagged as a proxy.
          currentButtonController = AddPageControllerToIcon(SlopesInTerrainButton);
        currentButtonController.IsProxyController = true;
        currentButtonController = AddPageControllerToIcon(NoSlopesTerrainButton);
        currentButtonController.IsProxyController = true;
        currentButtonController = AddPageControllerToIcon(TerrainTypeGroundButton);
        currentButtonController.IsProxyController = true;
        currentButtonController = AddPageControllerToIcon(TerrainTypeSandButton);
        currentButtonController.IsProxyController = true;
        currentButtonController = AddPageControllerToIcon(TerrainTypeStoneButton);
        currentButtonController.IsProxyController = true;
        
        // The initial colours match slopes == false: no-slopes shows its SelectedColor and the
        // slopes button is white.
        SlopesInTerrainButton.GetComponent<UIIcon>().background.color = Color.white;
        NoSlopesTerrainButton.GetComponent<UIIcon>().background.color = NoSlopesTerrainButton.GetComponent<UIIcon>().SelectedColor;

        TerrainTypeGroundButton.GetComponent<UITerrainIcon>().GrayOut(true);
        TerrainTypeSandButton.GetComponent<UITerrainIcon>().GrayOut(true);
        TerrainTypeStoneButton.GetComponent<UITerrainIcon>().GrayOut(true);
        RefreshTypeButtons();

        //Register new controllers in the PageContainerViewport
        Singleton.SiEventManager.RaiseSiEvent( new GUIClippingViewport.EventAddGameObjectToViewport(SlopesInTerrainButton));
        Singleton.SiEventManager.RaiseSiEvent(new GUIClippingViewport.EventAddGameObjectToViewport(NoSlopesTerrainButton));

        // The flag is set before EnableColliders so that a request stored before Start is actually
        // applied. base.Start then stores this class's CalculateBounds (0) as upperLimit.
        isInitialized = true;
        EnableColliders(collidersEnabled);
        base.Start();
    }

	/// <summary>
	/// Stores the requested state and applies it to the colliders only once the buttons exist.
	/// </summary>
	override public void EnableColliders (bool bValue)
	{
        collidersEnabled = bValue;
		if (!isInitialized) return;
        UpdateColldiersState();
	}

	/// <summary>
	/// Blocking updates the colliders and applies the tutorial look. Unblocking only re-enables the
	/// colliders (still subject to collidersEnabled) and leaves the icon states and colours as the
	/// tutorial set them.
	/// </summary>
	public void SetTerrainPageStateInTutorial(bool bGrayout)
	{
		_tutorialBlock = bGrayout;
		if (!isInitialized) return;
        UpdateColldiersState();
		if (bGrayout) { 
			SetCreationTutorialState();
			return;
		} 
	}
    /// <summary>
    /// Each collider is on only when both flags allow it. For example, collidersEnabled = true with
    /// _tutorialBlock = true gives false for all five.
    /// </summary>
    private void UpdateColldiersState()
    {
        SlopesInTerrainButton.GetComponent<Collider>().enabled = collidersEnabled && !_tutorialBlock;
        NoSlopesTerrainButton.GetComponent<Collider>().enabled = collidersEnabled && !_tutorialBlock;
        TerrainTypeGroundButton.GetComponent<Collider>().enabled = collidersEnabled && !_tutorialBlock;
        TerrainTypeStoneButton.GetComponent<Collider>().enabled = collidersEnabled && !_tutorialBlock;
        TerrainTypeSandButton.GetComponent<Collider>().enabled = collidersEnabled && !_tutorialBlock;
    }
    #endregion

    #region Grid section population

    /// <summary>
    /// The cell height comes from device configuration here, and PopulateGridSection keeps it for
    /// typesSection, setting only the width.
    /// </summary>
    private void PopulateTypesSection(UIGrid parent)
    {
        //Populating the Types
        //Data from DevicesConfiguration.xml
        parent.cellHeight = Singleton.DataManager.DeviceConfigManager.Viewer.GetGridPageTypesSectionCellHeight();
        TerrainTypeGroundButton = CreateGriddTerrainButton("Prefabs/Common/GridTerrainInventory/groundButton", "1_groundButton", parent);
        _terrainTypeButtons.Add(TerrainTypeGroundButton);

        TerrainTypeSandButton = CreateGriddTerrainButton("Prefabs/Common/GridTerrainInventory/sandButton", "2_sandButton", parent);
        _terrainTypeButtons.Add(TerrainTypeSandButton);

        TerrainTypeStoneButton = CreateGriddTerrainButton("Prefabs/Common/GridTerrainInventory/stoneButton", "3_stoneButton", parent);
        _terrainTypeButtons.Add(TerrainTypeStoneButton);
    }

    /// <summary>
    /// Creates no-slopes first, then slopes. Because this is not typesSection, PopulateGridSection
    /// later makes its cells square.
    /// </summary>
    private void PopulateSlopesSection(UIGrid parent)
    {
        NoSlopesTerrainButton = CreateGriddTerrainButton("Prefabs/Common/GridTerrainInventory/NoSlopeInTerrainButton", "1_NoSlopesTerrainButton", parent);
        _slopeButtons.Add(NoSlopesTerrainButton);

        SlopesInTerrainButton = CreateGriddTerrainButton("Prefabs/Common/GridTerrainInventory/SlopeInTerrainButton", "2_SlopeInTerrainButton", parent);
        _slopeButtons.Add(SlopesInTerrainButton);
    }

    #endregion

    /// <summary>
    /// Both slope buttons share one handler, which tells them apart by the GameObject it receives.
    /// </summary>
    private void RegisterButtonHandlers()
    {
        GUIWidgetInput.Get(SlopesInTerrainButton).onClick += OnSlopeButtonClicked;
        GUIWidgetInput.Get(NoSlopesTerrainButton).onClick += OnSlopeButtonClicked;
    }

    /// <summary>
    /// Loads the prefab, parents it under the grid, applies the device icon scale and zeroes its
    /// local position; the grid's Reposition call later lays the icons out.
    /// </summary>
    private GameObject CreateGriddTerrainButton(string prefabName, string objectname, UIGrid parent)
    {
        GameObject gridIcon = (GameObject)(GameObject.Instantiate(Resources.Load(prefabName)));
        gridIcon.transform.parent = parent.transform;
        gridIcon.name = objectname;
        gridIcon.transform.localScale = Singleton.DataManager.DeviceConfigManager.Data.InventoryGridPageIconsScale;
        Usefull.SetLocalPosition(gridIcon, Vector3.zero);

        return gridIcon;
    }
    
    /// <summary>
    /// Raises one viewport registration event for each terrain-type button; Start calls it once
    /// after graying them out.
    /// </summary>
    public void RefreshTypeButtons()
    {
        Singleton.SiEventManager.RaiseSiEvent(new GUIClippingViewport.EventAddGameObjectToViewport(TerrainTypeGroundButton));
        Singleton.SiEventManager.RaiseSiEvent(new GUIClippingViewport.EventAddGameObjectToViewport(TerrainTypeSandButton));
        Singleton.SiEventManager.RaiseSiEvent(new GUIClippingViewport.EventAddGameObjectToViewport(TerrainTypeStoneButton));
    }


    /// <summary>
    /// A click on the button for the current mode returns early, so only the other button flips the
    /// flag. For example, with slopes false a click on no-slopes changes nothing and raises no
    /// event. A flip swaps the two colours and raises Slopes or Blocks.
    /// </summary>
    private void OnSlopeButtonClicked(GameObject go)
    {
        if (slopes == false && go == NoSlopesTerrainButton) return;
        if (slopes == true && go == SlopesInTerrainButton) return;

        slopes = !slopes;

        if (slopes)
        {
            SlopesInTerrainButton.GetComponent<UIIcon>().background.color = NoSlopesTerrainButton.GetComponent<UIIcon>().SelectedColor;
            NoSlopesTerrainButton.GetComponent<UIIcon>().background.color = Color.white;
        }
        else
        {
            SlopesInTerrainButton.GetComponent<UIIcon>().background.color = Color.white;
            NoSlopesTerrainButton.GetComponent<UIIcon>().background.color = NoSlopesTerrainButton.GetComponent<UIIcon>().SelectedColor;
        }

        Singleton.SiEventManager.RaiseSiEvent((slopes? GameUI.GridTerrainEvents.Slopes : GameUI.GridTerrainEvents.Blocks));
    }

    /// <summary>
    /// Runs the populator, places the label at pos, steps down one spacer, and sizes the cells as
    /// page width divided by maxPerLine. It then centres the first cell half a cell below and right
    /// of that point, repositions the grid, and steps down by the number of rows. The returned y is
    /// where the next section starts.
    /// </summary>
    private Vector3 PopulateGridSection(UIGrid grid, Transform label, Action<UIGrid> populator, Vector3 pos)
    {
        populator(grid);

        //first we need to grab the current position
        Vector3 returnPosition = pos;

        //then set the "label" for the group
        Usefull.SetLocalPosition(label, returnPosition);

        returnPosition.y -= SpacerSize;

        grid.cellWidth = Singleton.DataManager.DeviceConfigManager.Data.InventoryPageWidth / grid.maxPerLine;
        if (grid != typesSection)
          grid.cellHeight = grid.cellWidth;

        Vector3 location = returnPosition;
        location.y -= grid.cellHeight / 2f;
        // x is set absolutely rather than offset from pos.x, so every section's first column sits
        // at half a cell from local x = 0.
        location.x = grid.cellWidth / 2f;

        Usefull.SetLocalPosition(grid.transform, location);
        grid.GetComponent<UIGrid>().Reposition();

        // The row count is a ceiling division. For example, 5 children with maxPerLine 3 gives 5 %
        // 3 = 2 and 5 / 3 = 1, so 2 rows and a drop of 2 * cellHeight.
        int gridChildremCount = grid.transform.childCount % grid.maxPerLine;
        int gridHeight = grid.transform.childCount / grid.maxPerLine;
        if (gridChildremCount > 0) gridHeight += 1;

        returnPosition.y -= gridHeight * grid.cellHeight;

        return returnPosition;
    }

    /// <summary>
    /// Forwards the same tap event to the stone, sand and ground icons, in that order.
    /// </summary>
    public void CallTapEvent(GameUI.InventoryIconTapEvent evt)
    {
        TerrainTypeStoneButton.GetComponent<UITerrainIcon>().CallTapEvent(evt);
        TerrainTypeSandButton.GetComponent<UITerrainIcon>().CallTapEvent(evt);
        TerrainTypeGroundButton.GetComponent<UITerrainIcon>().CallTapEvent(evt);
    }

    /// <summary>
    /// Checks ground, sand and stone for the SELECTED state; the IsCurrent setter uses this to
    /// avoid replacing the user's choice.
    /// </summary>
    public bool IsAnyTerrainSelected()
    {
        if (TerrainTypeGroundButton.GetComponent<UITerrainIcon>().State == UIInventoryIcon.IconState.SELECTED) return true;
        if (TerrainTypeSandButton.GetComponent<UITerrainIcon>().State == UIInventoryIcon.IconState.SELECTED) return true;
        if (TerrainTypeStoneButton.GetComponent<UITerrainIcon>().State == UIInventoryIcon.IconState.SELECTED) return true;
        return false;
    }

	void OnSetTerrainPageStateInTutorial(UIGridTerrainPage.SetTerrainPageStateEvent evt)
	{
		if(SetTerrainPageStateEvent.BLOCK_PAGE == evt)
		{
			SetTerrainPageStateInTutorial(true);
		}
		else
		{
			SetTerrainPageStateInTutorial(false);
		}
	}
	
	/// <summary>
	/// Sets the tutorial look: ground normal, stone and sand grayed out, the slopes button tinted
	/// with ground's GrayedOutColor and no-slopes shown as selected. The slopes flag itself is left
	/// unchanged.
	/// </summary>
	void SetCreationTutorialState()
	{
        TerrainTypeGroundButton.GetComponent<UITerrainIcon>().SetState(UIInventoryIcon.IconState.NORMAL);
        TerrainTypeStoneButton.GetComponent<UITerrainIcon>().SetState(UIInventoryIcon.IconState.GRAYED_OUT);
        TerrainTypeSandButton.GetComponent<UITerrainIcon>().SetState(UIInventoryIcon.IconState.GRAYED_OUT);
		SlopesInTerrainButton.GetComponent<UIIcon>().background.color = TerrainTypeGroundButton.GetComponent<UITerrainIcon>().GrayedOutColor;
		NoSlopesTerrainButton.GetComponent<UIIcon>().background.color = NoSlopesTerrainButton.GetComponent<UIIcon>().SelectedColor;
	}
    /// <summary>
    /// Returning 0 makes base.Start store upperLimit as 0 for this page.
    /// </summary>
    public override float CalculateBounds()
    {
        return 0;
    }
    #endregion
}
