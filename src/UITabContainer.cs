/*
 * Builds a row of tabs in a UIGrid, one per sprite name, spread evenly over the page width, marks
 * tabs whose page has new content, and turns clicks into page requests. Start positions the
 * container and sizes the top and bottom lines; CreateTabs creates the tabs; SetActiveTab
 * highlights one.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITabContainer : MonoBehaviour
{
    public GameObject tabPrefab;


    private float width;

    public tk2dTiledSprite topLine;
    public tk2dTiledSprite bottomLine;

    public string defaultTabSpriteName;


    private UIInventoryTab[] uiTabIcons;

    public UIGrid grid;

    void Awake()
    {
        // Read in Awake; CreateTabs divides it by the tab count.
        width = Singleton.DataManager.DeviceConfigManager.Data.InventoryPageWidth;
    }

    // Use this for initialization
    void Start()
    {

        Vector3 localPos = transform.localPosition;
        // The container moves down by half the tabs section height and the top line sits a full
        // section height above it.
        localPos.y = -Singleton.DataManager.DeviceConfigManager.Viewer.GetTabsSectionHeight() / 2f;
        Usefull.SetLocalPosition(transform, localPos);
		
		// bar position
        localPos = topLine.transform.localPosition;
        localPos.y = Singleton.DataManager.DeviceConfigManager.Viewer.GetTabsSectionHeight();
        Usefull.SetLocalPosition(topLine.transform, localPos);
        // bar size
        Vector2 dim = bottomLine.dimensions;
        dim.x = Singleton.DataManager.DeviceConfigManager.Data.InventoryPageWidth;
        bottomLine.dimensions = dim;
        bottomLine.ForceBuild();
        // The top line takes the bottom line's new width but keeps its own height.
        dim.y = topLine.dimensions.y;
        topLine.dimensions = dim;
        topLine.ForceBuild();
    }

    public void CreateTabs(List<string> tabSpritesName, List<UIVerticalPage> pages )
    {
        int count = tabSpritesName.Count;
        // An empty list makes no tabs.
        if(count == 0)
        {
            uiTabIcons = new UIInventoryTab[0];
            return;
        }
        uiTabIcons = new UIInventoryTab[count];
        for(int i = 0; i < count; i++)
        {
            GameObject calbackTabIcon = (GameObject) GameObject.Instantiate(tabPrefab);
            GUIHelper.AddChild( grid.gameObject, calbackTabIcon );
            calbackTabIcon.transform.localScale = Singleton.DataManager.DeviceConfigManager.Data.InventoryItemIconsScale;


            calbackTabIcon.name = "tab_" + i;
            uiTabIcons[i] = calbackTabIcon.GetComponent<UIInventoryTab>();
            

            if(tabSpritesName != null && i < tabSpritesName.Count && !string.IsNullOrEmpty(tabSpritesName[i]) )
            {
                // Only a non-empty name replaces the prefab's requested sprite.
                uiTabIcons[i].requestedSpriteName = tabSpritesName[i];
            }            

            GUIWidgetInput.Get(calbackTabIcon).onClick += onTabClicked;

        }
		
        // Pages are indexed alongside tabs, so there must be no more pages than sprite names.
        for( int i = 0; i < pages.Count; i++ )
        {
            if (pages[i].HasNewContent)
            {
                uiTabIcons[i].SetNewTag(true);
            }
            else
            {
                uiTabIcons[i].SetNewTag(false);
            }
            pages[i].OnNewContentAvailableEvent += uiTabIcons[i].OnNewContentAvailable;
        }

        // For example, width 900 with 3 tabs gives cells 300 wide.
        grid.cellWidth = width / count;
        grid.Reposition();

        Vector3 localPos = grid.transform.localPosition;
        localPos.y = Singleton.DataManager.DeviceConfigManager.Viewer.GetTabsSectionHeight() / 2f;
        Usefull.SetLocalPosition(grid.transform, localPos);
    }

    private void SetNewOnTab( int i, bool setNew )
    {
        uiTabIcons[i].SetNewTag( setNew );
    }

    /// <summary>
    /// Exactly one tab is active when iDot is in range; an out-of-range value leaves all inactive.
    /// </summary>
    public void SetActiveTab( int iDot )
    {
        for (int i = 0; i < uiTabIcons.Length; i++)
        {
            uiTabIcons[i].SetTabActive(i == iDot);
        }
    }

    private float GetSpacing(int count)
    {
        return width / count;
    }

    private void onTabClicked(GameObject clickedTab)
    {
        for (int i = 0; i < uiTabIcons.Length; ++i)
        {
            if (clickedTab == uiTabIcons[i].gameObject)
            {
                // Clicking the already active tab does nothing; otherwise the page switch is
                // requested by event with the tab's index.
                if (!uiTabIcons[i].isTabActive)
                {
                    Singleton.SiEventManager.RaiseSiEvent(new GameUI.RequestShowInventoryPageEvent(i));
                }
                break;
            }
        }
    }
}
