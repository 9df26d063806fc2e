/*
 * Stands in for the engine loading the inventory screen. It registers prefabs under resource
 * paths, builds the GUI camera, the tab bar, the scroll collider, the clipping viewport and the
 * page container, and turns screen-space GUI positions into touches. Load must come after the game
 * has booted and a level scene is set, and the tests then run frames so the container builds its
 * pages from the registered prefabs. Swipe and Tap are the only input paths, and both go through
 * EngineHost touches and frame steps.
 */
using UnityEngine;

/// <summary>
/// Acts as the engine loading the inventory: the prefabs the screens load by path (kept under an
/// inactive root, as assets are) and the inventory's scene objects.
/// </summary>
public class InventoryScene
{
	public UIPageContainer Container;
	public UITabContainer Tabs;
	public GameObject ScrollCollider;
	public UIInventoryViewportAdjuster Viewport;

	/// <summary>
	/// Gives the sprite its own collection holding exactly these names, so a spriteId is an index
	/// into the list passed in.
	/// </summary>
	public static tk2dSprite Sprite(GameObject go, params string[] names)
	{
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.Collection = new tk2dSpriteCollectionData();
		sprite.Collection.spriteNames.AddRange(names);
		return sprite;
	}

	public static int Layer { get { return LayerMask.NameToLayer("GUI"); } }

	/// <summary>
	/// Every helper object sits on the GUI layer, which only the GUI camera renders.
	/// </summary>
	public static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.layer = Layer;
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A GUI object at the root of the scene.</summary>
	public static GameObject Root(string name)
	{
		return new GameObject(name) { layer = Layer };
	}

	public static TextFieldExtension Label(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<tk2dTextMesh>();
		return go.AddComponent<TextFieldExtension>();
	}

	private static void QuantityLabel(GameObject icon, UIInventoryIcon item, UITerrainIcon terrain)
	{
		UIQuantityLabel label = icon.AddComponent<UIQuantityLabel>();
		label.InventoryIcon = item;
		label.TerrainIcon = terrain;
		label.QuantityText = Label(icon, "quantity");
		label.TagSprite = Sprite(Child(icon, "tag"));
		label.InfinityIcon = Sprite(Child(icon, "infinity"));
	}

	/// <summary>
	/// The prefab is named after its path and registered under it, so code that loads that path
	/// gets this object.
	/// </summary>
	private static GameObject Prefab(GameObject store, string path)
	{
		GameObject prefab = Child(store, path);
		EngineHost.AddResource(path, prefab);
		return prefab;
	}

	/// <summary>
	/// Terrain buttons share the 180-unit icon size and get a quantity label tied to the terrain
	/// icon rather than to an item icon.
	/// </summary>
	private static void TerrainButton(GameObject store, string name, GridTerrainBlockData.TerrainType type)
	{
		GameObject button = Prefab(store, "Prefabs/Common/GridTerrainInventory/" + name);
		button.AddComponent<BoxCollider>().size = new Vector3(180, 180, 1);
		UITerrainIcon icon = button.AddComponent<UITerrainIcon>();
		icon.TerrainType = type;
		icon.background = Sprite(Child(button, "background"));
		QuantityLabel(button, null, icon);
	}

	private static void SlopeButton(GameObject store, string name)
	{
		GameObject button = Prefab(store, "Prefabs/Common/GridTerrainInventory/" + name);
		button.AddComponent<BoxCollider>().size = new Vector3(180, 180, 1);
		button.AddComponent<UIIcon>().background = Sprite(Child(button, "background"));
		button.AddComponent<MeshRenderer>();
	}

	public static void Prefabs()
	{
		// The store stays inactive so the prefabs' scripts never start, the same way assets that
		// are only loaded never do.
		var store = new GameObject("prefabs");
		store.SetActive(false);

		GameObject page = Prefab(store, "Prefabs/GUI/GameUI/inventoryPage");
		page.AddComponent<UIItemPage>();
		Child(page, "grid").AddComponent<UIGrid>();

		GameObject spacer = Prefab(store, "Prefabs/GUI/GameUI/categorySpacer");
		spacer.AddComponent<UISpacer>().Label = Label(spacer, "label");

		GameObject icon = Prefab(store, "Prefabs/GUI/GameUI/inventoryIcon");
		icon.AddComponent<BoxCollider>().size = new Vector3(180, 180, 1);
		UIInventoryIcon item = icon.AddComponent<UIInventoryIcon>();
		item.background = Sprite(Child(icon, "background"));
		QuantityLabel(icon, item, null);

		GameObject terrainPage = Prefab(store, "Prefabs/GUI/GameUI/gridTerrainPage");
		UIGridTerrainPage grid = terrainPage.AddComponent<UIGridTerrainPage>();
		grid.slopesSection = Child(terrainPage, "slopes").AddComponent<UIGrid>();
		grid.slopesSection.maxPerLine = 2;
		grid.typesSection = Child(terrainPage, "types").AddComponent<UIGrid>();
		grid.typesSection.maxPerLine = 3;
		grid.slopesSectionLabel = Child(terrainPage, "slopesLabel").transform;
		grid.typesSectionLabel = Child(terrainPage, "typesLabel").transform;
		TerrainButton(store, "groundButton", GridTerrainBlockData.TerrainType.GROUND);
		TerrainButton(store, "sandButton", GridTerrainBlockData.TerrainType.SAND);
		TerrainButton(store, "stoneButton", GridTerrainBlockData.TerrainType.STONE);
		SlopeButton(store, "NoSlopeInTerrainButton");
		SlopeButton(store, "SlopeInTerrainButton");
	}

	/// <summary>The GUI camera (a pixel a unit), the GUI, the tabs (at y 300), the scroll collider
	/// behind the pages, and the page container at the origin.</summary>
	public static InventoryScene Load()
	{
		// The main camera stops drawing the GUI layer and a second camera draws only that layer.
		// An orthographic size of half the screen height makes one world unit equal one pixel.
		Camera.main.cullingMask &= ~(1 << Layer);
		Camera guiCamera = new GameObject("GUI Camera").AddComponent<Camera>();
		guiCamera.orthographicSize = Screen.height / 2;
		guiCamera.cullingMask = 1 << Layer;
		Prefabs();
		var scene = new InventoryScene();
		GUIManager gui = Root("gui").AddComponent<GUIManager>();
		gui.spriteCollection = new tk2dSpriteCollectionData();
		gui.spriteCollection.spriteNames.AddRange(new[] { "icoItems_01", "icoItems_02", "icoTerrain" });

		// The tab prefab lives under its own inactive store for the same reason as the other
		// prefabs.
		GameObject tabStore = Root("tabStore");
		tabStore.SetActive(false);
		GameObject tabPrefab = Child(tabStore, "tab");
		tabPrefab.AddComponent<BoxCollider>().size = new Vector3(180, 80, 1);
		UIInventoryTab tab = tabPrefab.AddComponent<UIInventoryTab>();
		tab.icon = Sprite(tabPrefab, "icoItems_01");
		tab.newTag = Child(tabPrefab, "new");

		GameObject tabsRoot = Root("tabsRoot");
		// The tab bar sits at y 300, which is why taps at (0, 300) and (400, 300) pick tabs.
		tabsRoot.transform.position = new Vector3(0, 300, 0);
		GameObject tabsObject = Child(tabsRoot, "tabs");
		tabsObject.SetActive(false);
		scene.Tabs = tabsObject.AddComponent<UITabContainer>();
		scene.Tabs.tabPrefab = tabPrefab;
		scene.Tabs.topLine = Child(tabsObject, "top").AddComponent<tk2dTiledSprite>();
		scene.Tabs.bottomLine = Child(tabsObject, "bottom").AddComponent<tk2dTiledSprite>();
		scene.Tabs.grid = Child(tabsObject, "tabGrid").AddComponent<UIGrid>();
		scene.Tabs.grid.maxPerLine = 3;
		tabsObject.SetActive(true);

		scene.ScrollCollider = Root("scroll");
		// The collider spans x 0 to 600 and y -400 to 0. It sits one unit deeper than the pages,
		// so touches on icons reach the icons first and the rest reach the scroller.
		scene.ScrollCollider.transform.position = new Vector3(300, -200, 1);
		scene.ScrollCollider.AddComponent<BoxCollider>().size = new Vector3(600, 400, 1);
		UIPagedController main = scene.ScrollCollider.AddComponent<UIPagedController>();

		// The viewport shares the scroll collider's centre and is handed that collider so it can
		// resize it.
		GameObject viewport = Root("viewport");
		viewport.transform.position = new Vector3(300, -200, 0);
		viewport.SetActive(false);
		scene.Viewport = viewport.AddComponent<UIInventoryViewportAdjuster>();
		scene.Viewport.inventoryViewport = viewport.AddComponent<GUIClippingViewport>();
		scene.Viewport.verticalScrollColider = scene.ScrollCollider.GetComponent<BoxCollider>();
		viewport.SetActive(true);

		GameObject containerObject = Root("inventory");
		containerObject.SetActive(false);
		scene.Container = containerObject.AddComponent<UIPageContainer>();
		scene.Container.tabs = scene.Tabs;
		scene.Container.mainConroller = main;
		scene.Container.positionAdjuster = Root("adjuster").transform;
		scene.Container.gridTerrainIconSpriteName = "icoTerrain";
		// The controller and the container hold each other, and both links are set before the
		// container wakes.
		main.pageContainer = scene.Container;
		containerObject.SetActive(true);
		return scene;
	}

	/// <summary>A GUI position on the screen (the GUI camera sits at the origin).</summary>
	public static Vector2 ScreenAt(float x, float y)
	{
		// GUI coordinates put the origin at the screen's centre, while touches are in pixels from
		// the bottom-left. On an 800-wide screen, for example, x 0 becomes 400.
		return new Vector2(x + Screen.width / 2, y + Screen.height / 2);
	}

	/// <summary>A finger touches at (x, y), moves by (dx, dy) each frame for the given frames, and lifts.</summary>
	public static void Swipe(float x, float y, float dx, float dy, int frames)
	{
		// Finger 9 is kept apart from Tap's finger 8.
		EngineHost.Touch(9, ScreenAt(x, y));
		EngineHost.RunFrame();
		// Step i touches at the start plus i steps, so the whole swipe moves frames times (dx, dy)
		// before the lift.
		for (int i = 1; i <= frames; i++)
		{
			EngineHost.Touch(9, ScreenAt(x + dx * i, y + dy * i));
			EngineHost.RunFrame();
		}
		EngineHost.Lift(9);
		EngineHost.RunFrame();
	}

	public static void Tap(Component c)
	{
		Tap(c.transform.position.x, c.transform.position.y);
	}

	public static void Tap(float x, float y)
	{
		// The finger is down for exactly one frame, with no movement.
		EngineHost.Touch(8, ScreenAt(x, y));
		EngineHost.RunFrame();
		EngineHost.Lift(8);
		EngineHost.RunFrame();
	}
}
