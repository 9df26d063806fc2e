using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inventory page that builds one grid and one labelled spacer per group, and tracks icons by
/// inventory uid.
/// </summary>
public class UIItemPage : UIVerticalPage
{
    #region Private properties
    //Array of grids that very accurately represent your inventory groups
    //UIGrids are MonoBehaviours so we cant create a subclass of this.
    UIGrid[] _arrayUIGrids;

    //Same but with UISpacers
    UISpacer[] _arraySpacers;

    bool bBoundsCalculated;
    #endregion

    #region Public properties
    public Dictionary<string, UIInventoryIcon> Items = new Dictionary<string, UIInventoryIcon>();
    #endregion

    #region Virtual functions

    public override void OnLevelStaticManagers(SceneManager.LevelStatePhase phase)
    {
    }

    /// <summary>
    /// Computed once per reset flag. Later calls return upperLimit until bBoundsCalculated is
    /// cleared.
    /// </summary>
    public override float CalculateBounds()
    {
        //get ALL the uigrids in the page
        UIGrid[] grids = GetComponentsInChildren<UIGrid>();

        float fullLength = upperLimit; //for the case we dont have anything in the inventory.
        if (!bBoundsCalculated)
        {
            float totalHeight = 0;

            //Buckle up

            foreach (UIGrid grid in grids)
            {
                int gridChildremCount = grid.transform.childCount % grid.maxPerLine;
                int gridHeight = grid.transform.childCount / grid.maxPerLine;
                if (gridChildremCount > 0) gridHeight += 1;
                totalHeight += gridHeight * grid.cellHeight;
            }

            //We have to add this to make up for the spacers
            totalHeight += grids.Length * SpacerSize;

            // Scroll range is how far the content exceeds the visible height. Content shorter than
            // the view clamps to 0 and sets bContentsFit.
            fullLength = totalHeight - PageHeight;

            fullLength = fullLength < 0 ? 0 : fullLength;

            bBoundsCalculated = true;
            //If its bigger than zero, then we will just use the "upper" bounds that way we will never be able to move below it
            if (fullLength <= 0)
                bContentsFit = true;
            else
                bContentsFit = false;
        }

        return fullLength;
    }
    #endregion

    #region Public API
    /// <summary>
    /// Requires a child UIGrid to serve as group 0 and at least one group. With zero groups
    /// indexing [0] throws.
    /// </summary>
    public virtual void FillPage(InventoryPageData pageData)
    {
        UIGrid baseGrid = null;

        //We should only have one child, the UIGrid, so instead of iterating over a bunch of crap we use a for loop and a little tweak:
        //GameObjects do not really have a IEnumerator, so we query its transform and we get the collection that way.
        int i = 0;
        for (i = 0; i < transform.childCount; ++i)
        {
            baseGrid = transform.GetChild(i).GetComponent<UIGrid>();
            if (baseGrid != null)
                break;
        }

        //Oppa array style
        _arrayUIGrids = new UIGrid[pageData.Groups.Count];
        _arrayUIGrids[0] = baseGrid; //first group is also the base grid, we dont need to add this grid
        baseGrid.gameObject.name = "group_0";

        //set the spacers
        _arraySpacers = new UISpacer[_arrayUIGrids.Length];

        UnityEngine.Object spacer = Resources.Load("Prefabs/GUI/GameUI/categorySpacer");
        //set the width
        baseGrid.maxPerLine = Singleton.DataManager.DeviceConfigManager.Data.InventoryIconsPerLine;
        // All grids share the base grid's square cells, copied onto each new grid below.
        baseGrid.cellWidth = Singleton.DataManager.DeviceConfigManager.Data.InventoryPageWidth / baseGrid.maxPerLine;
        baseGrid.cellHeight = baseGrid.cellWidth;
        //now create stuffs
        for (i = 0; i < _arrayUIGrids.Length; ++i)
        {
            //this is the current group
            InventoryGroupData currentGroup = pageData.Groups[i];

            #region Spacer creation
            if (i < _arrayUIGrids.Length)
            {
                GameObject spacerInstance = (GameObject)GameObject.Instantiate(spacer);
                spacerInstance.transform.parent = this.gameObject.transform;
                spacerInstance.transform.localScale = Vector3.one;

                //set some UISpacer properties, maybe receive a reference to it.
                _arraySpacers[i] = spacerInstance.GetComponent<UISpacer>();
                _arraySpacers[i].gameObject.name = "spacer_" + i;

                _arraySpacers[i].gameObject.transform.localPosition = Vector3.zero;

                _arraySpacers[i].setText(currentGroup.GroupName);
            }

            #endregion

            //Instead of doing some weird-ass game object cloning stuffs with UIGrids, we are going to instantiate an empty object, which equals one UIGrid, and bypass the Inspector drawn resource grabbing thingie.
            if (_arrayUIGrids[i] == null)
            {
                GameObject newGridObj = new GameObject();
                newGridObj.layer = baseGrid.gameObject.layer;

                _arrayUIGrids[i] = newGridObj.AddComponent<UIGrid>(); //this grid is the same object as the base grid but with no children.

                _arrayUIGrids[i].transform.parent = this.transform;
                _arrayUIGrids[i].transform.localPosition = baseGrid.transform.localPosition; //We will reset this down there, dont worry about this.
                _arrayUIGrids[i].transform.localScale = Vector3.one;

                //Set the rest of the properties, which will be the same in every UIGrid, so no sweat.
                _arrayUIGrids[i].cellWidth = baseGrid.cellWidth;
                _arrayUIGrids[i].cellHeight = baseGrid.cellHeight;
                _arrayUIGrids[i].maxPerLine = baseGrid.maxPerLine;
                _arrayUIGrids[i].gameObject.name = "group_" + i;
            }

            //Add the icons to the groups
            foreach (InventoryEntryData data in currentGroup.Entries)
            {
                string uid = data.Uid;
                // Start-point entries show the chosen character's icon. The stored UID below stays
                // the inventory uid so lookups and badges match.
                if (uid == "startPoint") uid = Singleton.DataManager.ProfileManager.Viewer.GetChoosenCharacter();
                if (uid == "startPointRunner") uid = Singleton.DataManager.ProfileManager.Viewer.GetChoosenCharacterRunner();
                UIInventoryIcon icon = GUIHelper.CreateItemIcon(uid, _arrayUIGrids[i].gameObject);

                // Hack: GUIHelper's UID will not correspond in the case of the starting chaacter being selected. so we must use the uid
                // form the inventory instead.
                icon.UID = data.Uid;
                if (IsThisItemPurchaseNew(data.Uid))
                {
                    AddNewContent(data.Uid);
                }
                icon.OnTapEvent += OnItemIconTapped;
                AddPageControllerToIcon(icon.gameObject);
                
                // Dictionary.Add throws if the same uid appears twice on the page.
                Items.Add(data.Uid, icon);
            }
        }

        //Now we reposition the grids and calculate the bounds that way we have the lower boundary and the other one fixed
        Vector3 position = new Vector3(0, 0, 0);
        // Lays out spacer then grid for each group downward from y = 0, advancing by rows rounded
        // up.
        for (i = 0; i < _arrayUIGrids.Length; ++i)
        {
            UIGrid currentGrid = _arrayUIGrids[i];

            Usefull.SetLocalPosition(_arraySpacers[i].transform, position);
            position.y -= SpacerSize;

            Vector3 location = position;
            location.y -= currentGrid.cellHeight / 2f;
            location.x = currentGrid.cellWidth / 2f;

            Usefull.SetLocalPosition(_arrayUIGrids[i].transform, location);

            //Because Grids are weird, I need to calculate the number of extra lines based on how many objects are in the
            //grid and how many youre allowed to have per line.
            int gridChildremCount = currentGrid.transform.childCount % currentGrid.maxPerLine;
            int gridHeight = currentGrid.transform.childCount / currentGrid.maxPerLine;
            if (gridChildremCount != 0) gridHeight += 1;
            position.y -= gridHeight * currentGrid.cellHeight; //if we only have one line, then the next row should start one row height down. etc
        }

        // Recomputes bContentsFit now, then clears the flag so the next CalculateBounds call
        // recomputes as well.
        CalculateBounds();
        bBoundsCalculated = false;
    }

    public override void EnableColliders(bool bValue)
    {
        if (_arrayUIGrids == null) return;

        foreach (UIGrid grid in _arrayUIGrids)
        {
            Transform gridTransform = grid.transform;
            for (int i = 0; i < gridTransform.childCount; ++i)
            {
                UIInventoryIcon itemComponent = gridTransform.GetChild(i).GetComponent<UIInventoryIcon>();
                if (itemComponent != null)
                    itemComponent.EnableColliderByParent(bValue);
            }
        }
    }
    #endregion

    /// <summary>
    /// Selecting an icon clears its new-purchase badge entry.
    /// </summary>
    void OnItemIconTapped(UIInventoryIcon icon, UIInventoryIcon.IconState state, bool selected)
    {
        // We want to select it only the first time, if it is first aquired/seen and
        // presently on-screen.
        if (selected)
        {
            RemoveNewContent(icon.UID);
        }

    }

    /// <summary>
    /// Items count as new only for users from a previous application version, when the price data
    /// is marked new and the user has not seen it.
    /// </summary>
    bool IsThisItemPurchaseNew(string uid)
    {
        if (!Singleton.DataManager.ProfileManager.Viewer.IsUserFromPreviousApplicationVersion())
            return false;
        PriceBonusData itemPriceData = Singleton.DataManager.Economy.ItemPrices.GetPriceBonusDataWithUID(uid);
        if (Singleton.DataViewer.Badges.IsPurchaseNew(itemPriceData))
        {
            // Has User seen it before?
            if (Singleton.DataManager.ProfileManager.Viewer.IsItemSeenByUser(uid))
            {
                return false;
            }
            else // he has not seen it!
            {
                return true;
            }
        }
        return false;
    }

    public UIInventoryIcon GetItemIcon(string uid)
    {
        if (Items.ContainsKey(uid))
        {
            return Items[uid];
        }
        else
        {
            return null;
        }
    }
}
