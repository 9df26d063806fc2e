/*
 * Boots a game in the CREATE scene with the inventory loaded, then checks the page container and
 * its pages. Paging by drag and tab, vertical scrolling and grid layout are covered, along with
 * item and terrain icons built from a profile. InventoryPageTests reuse InventoryTests.Boot with
 * an older-version profile that owns four springs and three ground terrain. Positions in the
 * assertions are GUI units, which equal pixels because of the camera set up in
 * InventoryScene.Load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	internal static InventoryScene Boot(string profileXml = null)
	{
		TestGame.Boot(profileXml: profileXml);
		// The level scene is set before the inventory loads, and three frames then let the
		// container build its tabs and pages.
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.CREATE);
		InventoryScene scene = InventoryScene.Load();
		EngineHost.RunFrames(3);
		return scene;
	}

	[Fact]
	public void PageContainerPagesByDragAndTabsAndScrollsALongPage()
	{
		InventoryScene scene = Boot();
		UIPageContainer container = scene.Container;
		// Two item pages plus the terrain page, which comes last at index 2, and one tab for each.
		Assert.Equal(3, container.listOfPages.Count);
		Assert.IsType<UIGridTerrainPage>(container.listOfPages[2]);
		Assert.Equal(3, scene.Tabs.grid.transform.childCount);
		var changes = new List<int>();
		Singleton.SiEventManager.RegisterEventHandler<GameUI.InventoryPageChangedEvent>(e => changes.Add(e.CurrentPageIndex));

		// Short of the margin the container springs back; past it the next page comes.
		InventoryScene.Swipe(400, -350, -15, 0, 8);
		EngineHost.RunFrames(30);
		Assert.Equal(0, container.currentPageIndex);
		Assert.Equal(0f, container.transform.localPosition.x, 0);
		InventoryScene.Swipe(400, -350, -30, 0, 12);
		EngineHost.RunFrames(30);
		Assert.Equal(1, container.currentPageIndex);
		Assert.Equal(-680f, container.transform.localPosition.x, 0);
		Assert.Equal(1, changes.Last());

		// A tab click shows its page.
		InventoryScene.Tap(0, 300);
		Assert.Equal(0, container.currentPageIndex);
		Assert.Equal(0f, container.transform.localPosition.x, 0);
		Assert.True(container.listOfPages[0].gameObject.activeSelf);
		Assert.False(container.listOfPages[1].gameObject.activeSelf);

		// The long first page scrolls up within its bounds.
		UIVerticalPage first = container.listOfPages[0];
		// Eight steps of 25 lift the page 200 units, and the result stays within its bounds.
		// Twelve steps of 60 are 720 units, more than enough, and the page ends clamped at its
		// upper limit of 300.
		Assert.Equal(300f, first.upperLimit, 0);
		InventoryScene.Swipe(400, -350, 0, 25, 8);
		EngineHost.RunFrames(40);
		Assert.InRange(first.transform.localPosition.y, 50f, 300f);
		InventoryScene.Swipe(400, -350, 0, 60, 12);
		EngineHost.RunFrames(60);
		Assert.Equal(300f, first.transform.localPosition.y, 0);

		// A quick flick on a controller without a page container is no tap.
		var taps = new List<bool>();
		GameObject loose = InventoryScene.Root("loose");
		loose.transform.position = new Vector3(-400, -300, 0);
		loose.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		loose.AddComponent<UIPagedController>().OnCustomTap = (fast, proxy) => taps.Add(fast);
		EngineHost.RunFrame();
		// A single 40-unit move in one frame is reported to OnCustomTap with fast set to false.
		InventoryScene.Swipe(-400, -300, 40, 0, 1);
		Assert.Equal(new[] { false }, taps);

		// A centred column puts its middle cell on the grid's origin.
		UIGrid column = InventoryScene.Root("column").AddComponent<UIGrid>();
		column.arrangement = UIGrid.Arrangement.Vertical;
		column.Alignment = UIGrid.Align.CENTER;
		column.maxPerLine = 3;
		column.cellHeight = 100;
		for (int i = 0; i < 3; i++)
		{
			InventoryScene.Child(column.gameObject, "cell" + i);
		}
		EngineHost.RunFrame();
		Assert.Equal(new[] { 100f, 0f, -100f }, Enumerable.Range(0, 3).Select(i => column.transform.GetChild(i).localPosition.y));

		// A tab bar made with no tabs has none to mark.
		UITabContainer noTabs = InventoryScene.Root("noTabs").AddComponent<UITabContainer>();
		// Nothing is asserted: the test passes as long as marking tab 0 on an empty bar throws
		// nothing.
		noTabs.CreateTabs(new List<string>(), new List<UIVerticalPage>());
		noTabs.SetActiveTab(0);
	}
}

public class InventoryPageTests
{
	/// <summary>
	/// The profile claims an older version, and its shop owns four springs and three units of
	/// ground.
	/// </summary>
	private const string FromOlderVersion = "<profile version=\"2.34\"><init baseVersion=\"2.0\" />" +
		"<shop><itemQuantities><quantityData uid=\"itemSpring\" quantity=\"4\" /></itemQuantities>" +
		"<terrainQuantities><quantityData uid=\"terrainGround\" quantity=\"3\" /></terrainQuantities></shop></profile>";

	private static InventoryScene Boot()
	{
		return InventoryTests.Boot(FromOlderVersion);
	}

	[Fact]
	public void ItemPageLaysOutGroupsAndBadgesNewItemsUntilTapped()
	{
		InventoryScene scene = Boot();
		var page = (UIItemPage)scene.Container.listOfPages[0];
		Assert.Equal(9, page.Items.Count);
		Assert.Equal("characterRigged11", page.Items["startPoint"].name);
		UISpacer[] spacers = page.GetComponentsInChildren<UISpacer>();
		Assert.Equal(new[] { "INVGROUPBASIC", "INVGROUPMORE" }, spacers.Select(s => s.Label.Text));
		// Three icons a row, 200 apart; the second group starts below the first group's row and its spacer.
		Vector3 spring = page.Items["itemSpring"].transform.position, balloon = page.Items["itemBalloon"].transform.position;
		// Icons in a row are 200 apart. The balloon sits 250 below the spring.
		Assert.Equal(200f, spring.x - page.Items["startPoint"].transform.position.x, 1);
		Assert.Equal(250f, spring.y - balloon.y, 1);

		GameObject newTag = scene.Tabs.grid.transform.GetChild(0).GetComponent<UIInventoryTab>().newTag;
		Assert.True(page.HasNewContent);
		Assert.True(newTag.activeSelf);
		// Tapping any item on the page clears both the page's new flag and its tab's badge.
		InventoryScene.Tap(page.Items["itemBomb"]);
		Assert.False(page.HasNewContent);
		Assert.False(newTag.activeSelf);
	}

	[Fact]
	public void QuantityLabelsShowCountsSearchAndInfinity()
	{
		InventoryScene scene = Boot();
		var page = (UIItemPage)scene.Container.listOfPages[0];
		UIQuantityLabel Label(string uid) => page.Items[uid].GetComponent<UIQuantityLabel>();
		// An owned item shows its count, an unowned one shows "Search" and is greyed out, and the
		// start point shows the infinity icon with empty text.
		Assert.Equal("4", Label("itemSpring").QuantityText.Text);
		Assert.Equal("Search", Label("itemBomb").QuantityText.Text);
		Assert.Equal(UIInventoryIcon.IconState.GRAYED_OUT, page.Items["itemBomb"].State);
		Assert.True(Label("startPoint").InfinityIcon.gameObject.activeSelf);
		Assert.Equal("", Label("startPoint").QuantityText.Text);

		// Tapping a missing item opens the loot box that holds it.
		InventoryScene.Tap(page.Items["itemBomb"]);
		PopupManager.OpenPopup popup = Singleton.MenuManager.Popups.OpenPopups.Last();
		Assert.Equal(PopupManager.EPopupType.LOOT_BOX_WINDOW, popup.Type);
		Assert.Equal("lootBoxGold", ((LootBoxWindow.LootBoxParams)popup.Parameters).LootBox.UID);

		Singleton.ItemQuantityManager.ChangeItemQuantity("itemBomb", 2);
		// The label updates from the quantity change alone, with no frame run.
		Assert.Equal("2", Label("itemBomb").QuantityText.Text);
		Assert.NotEqual(UIInventoryIcon.IconState.GRAYED_OUT, page.Items["itemBomb"].State);
	}

	[Fact]
	public void TerrainPagePreselectsOwnedGroundAndSwitchesSlopes()
	{
		InventoryScene scene = Boot();
		var terrainEvents = new List<GameUI.GridTerrainEvents>();
		Singleton.SiEventManager.RegisterEventHandler<GameUI.GridTerrainEvents>(e => terrainEvents.Add(e));
		// This tap selects the third tab, the terrain page. Ground is owned, so it comes
		// preselected and painting starts. Sand is not owned.
		InventoryScene.Tap(400, 300);
		Assert.Equal(2, scene.Container.currentPageIndex);
		UIGridTerrainPage page = (UIGridTerrainPage)scene.Container.listOfPages[2];
		UITerrainIcon[] types = page.typesSection.GetComponentsInChildren<UITerrainIcon>();
		Assert.Equal(UIInventoryIcon.IconState.SELECTED, types.Single(t => t.TerrainType == GridTerrainBlockData.TerrainType.GROUND).State);
		Assert.Equal(DrawingAdapterManager.CurrentDrawModeEnum.PAINT, Singleton.DrawingAdapterManager.Mode);
		Assert.Equal("Search", types.Single(t => t.TerrainType == GridTerrainBlockData.TerrainType.SAND).GetComponent<UIQuantityLabel>().QuantityText.Text);

		// The viewport (600 x 400 around its centre) draws only the buttons inside it.
		Assert.Equal((-300f, -200f), (scene.Viewport.inventoryViewport.localBottomLeftPosition.x, scene.Viewport.inventoryViewport.localBottomLeftPosition.y));
		// The collider is widened from 600 to 620 and its centre moved by 10, so it now spans -300
		// to 320 and the left edge stays put.
		Assert.Equal((620f, 10f), (scene.Viewport.verticalScrollColider.size.x, scene.Viewport.verticalScrollColider.center.x));
		UIIcon noSlopes = page.slopesSection.GetComponentsInChildren<UIIcon>().Single(i => i.name == "1_NoSlopesTerrainButton");
		Assert.True(noSlopes.GetComponent<Renderer>().enabled);
		// A 500-unit drop takes the button below the 400-unit viewport, so its renderer is turned
		// off on the next frame.
		noSlopes.transform.localPosition += new Vector3(0, -500, 0);
		EngineHost.RunFrame();
		Assert.False(noSlopes.GetComponent<Renderer>().enabled);
		// The button is moved back so the later slope tap hits it in its usual place.
		noSlopes.transform.localPosition += new Vector3(0, 500, 0);

		UIIcon slopes = page.slopesSection.GetComponentsInChildren<UIIcon>().Single(i => i.name == "2_SlopeInTerrainButton");
		InventoryScene.Tap(slopes);
		Assert.Equal(new[] { GameUI.GridTerrainEvents.Slopes }, terrainEvents);
		Assert.Equal(slopes.SelectedColor.r, slopes.background.color.r);

		// Back on an items page the editor moves and selects items again.
		InventoryScene.Tap(0, 300);
		Assert.Equal(DrawingAdapterManager.CurrentDrawModeEnum.MOVE_AND_SELECT, Singleton.DrawingAdapterManager.Mode);
	}
}
