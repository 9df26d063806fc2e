/*
 * Checks the HUD widgets against the state they show. The price label places its coin and text by
 * alignment, and the inventory money bar counts up to a new balance. The pin, undo and terrain
 * buttons follow the profile, the undo queue, the draw mode and the level type. Components are
 * added to inactive objects so that every field is wired before Unity runs their Awake and
 * OnEnable. LoadLevelWithHud builds each level's buttons while that level loads, the same way the
 * level's scene would.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests
{
	/// <summary>
	/// Builds a price label with a coin whose collider is 40 units wide, a three-sprite currency
	/// icon (hard, soft, cash, in that order, so SOFT is id 1) and a text mesh at 10 units per
	/// character.
	/// </summary>
	private static UIPriceLabel PriceLabel(GameObject parent)
	{
		GameObject go = InventoryScene.Child(parent, "price");
		UIPriceLabel label = go.AddComponent<UIPriceLabel>();
		GameObject coin = InventoryScene.Child(go, "coin");
		coin.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
		label.currency = coin.AddComponent<UICurrencyIcon>();
		label.currency.currentCurrencySprite = InventoryScene.Sprite(coin, "currencyHard", "currencySoft", "currencyCash");
		label.currency.currentCurrencySprite.Collection.spriteSizes.AddRange(new[] { new Vector2(40, 40), new Vector2(40, 40), new Vector2(40, 40) });
		GameObject text = InventoryScene.Child(go, "text");
		label.priceText = text.AddComponent<TextMesh>();
		label.priceText.characterSize = 10;
		text.AddComponent<MeshRenderer>();
		return label;
	}

	[Fact]
	public void PriceLabelAlignsAndMoneyBarCountsUpToTheBalance()
	{
		TestGame.Boot();
		InventoryScene.Load();
		UIPriceLabel label = PriceLabel(InventoryScene.Root("labels"));
		EngineHost.RunFrame();
		label.SetValue(150, UIPriceLabel.Type.SOFT);
		Assert.Equal(" 150", label.priceText.text);
		Assert.Equal(1, label.currency.currentCurrencySprite.spriteId);
		// With LEFT the coin spans 0 to 40 and is centred at 20, and the text starts at 40. With
		// RIGHT the 40-unit text " 150" plus the coin ends at 0, giving -60 and -40. With CENTER
		// the 30-unit "12K" plus the coin is 70 wide and runs from -35 to 35, giving -15 and 5.
		Assert.Equal((20f, 40f), (label.currency.transform.localPosition.x, label.priceText.transform.localPosition.x));
		label.Align = UIPriceLabel.AlignHorizontal.RIGHT;
		label.SetValue(150, UIPriceLabel.Type.SOFT);
		Assert.Equal((-60f, -40f), (label.currency.transform.localPosition.x, label.priceText.transform.localPosition.x));
		label.Align = UIPriceLabel.AlignHorizontal.CENTER;
		label.limitDigits = 3;
		label.SetValue(12500, UIPriceLabel.Type.HARD);
		Assert.Equal("12K", label.priceText.text);
		Assert.Equal((-15f, 5f), (label.currency.transform.localPosition.x, label.priceText.transform.localPosition.x));

		GameObject barObject = InventoryScene.Root("moneyBar");
		// Kept inactive until every field is set, because Unity defers Awake and OnEnable on an
		// inactive object until it is activated.
		barObject.SetActive(false);
		UIInventoryMoneyBar bar = barObject.AddComponent<UIInventoryMoneyBar>();
		bar.softPriceLabel = PriceLabel(barObject);
		bar.hardPriceLabel = PriceLabel(barObject);
		bar.particleStarsSoft = InventoryScene.Child(barObject, "softStars").AddComponent<ParticleSystem>();
		bar.particleStarsHard = InventoryScene.Child(barObject, "hardStars").AddComponent<ParticleSystem>();
		barObject.SetActive(true);
		EngineHost.RunFrames(2);
		// The soft balance rises by 100. A few frames later the stars play and the text is partway
		// through counting. After 40 more frames it reads " 100" and emission has stopped.
		TestGame.Writer.ChangeMoney(100, 0);
		EngineHost.RunFrames(3);
		Assert.True(bar.particleStarsSoft.isPlaying);
		Assert.InRange(int.Parse(bar.softPriceLabel.priceText.text), 1, 99);
		EngineHost.RunFrames(40);
		Assert.Equal(" 100", bar.softPriceLabel.priceText.text);
		Assert.False(bar.particleStarsSoft.enableEmission);

		// Tapping the hard-currency coin opens the shop on tab 1.
		Vector3 coin = bar.hardPriceLabel.currency.transform.position;
		InventoryScene.Tap(coin.x, coin.y);
		PopupManager.OpenPopup popup = Singleton.MenuManager.Popups.OpenPopups.Last();
		Assert.Equal(PopupManager.EPopupType.SHOP_WINDOW, popup.Type);
		Assert.Equal(1, ((ShopWindow.ShopParams)popup.Parameters).TabIndex);
	}

	/// <summary>
	/// Holds the buttons made for one level. A field stays null if the level never built that
	/// button.
	/// </summary>
	private class Hud
	{
		public ButtonPin Pin;
		public ButtonUndo Undo;
		public ButtonTerrainDrawErase Terrain;
	}

	/// <summary>The level's HUD, made while the level loads, as the level's scene holds it.</summary>
	private static Hud LoadLevelWithHud(SceneManager.ESceneTypeExtended scene)
	{
		var hud = new Hud();
		// The variable is declared null first so the lambda can refer to itself and unsubscribe.
		SceneManager.LevelStateCallback load = null;
		load = phase =>
		{
			// Only the ENTER phase builds the HUD. Other phases of the same load pass through.
			if (phase != SceneManager.LevelStatePhase.ENTER)
			{
				return;
			}
			// Unsubscribing on the first ENTER keeps a later scene change from building a second
			// HUD into this object.
			Singleton.SceneManager.OnLevelStaticManagers -= load;
			GameObject pin = InventoryScene.Root("pin");
			pin.SetActive(false);
			pin.AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
			hud.Pin = pin.AddComponent<ButtonPin>();
			hud.Pin.pinSprite = InventoryScene.Sprite(InventoryScene.Child(pin, "pinSprite"));
			hud.Pin.backgroundSprite = InventoryScene.Sprite(InventoryScene.Child(pin, "background"));
			pin.SetActive(true);

			GameObject undo = InventoryScene.Root("undo");
			undo.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
			InventoryScene.Sprite(undo);
			hud.Undo = undo.AddComponent<ButtonUndo>();

			GameObject limiter = InventoryScene.Root("limiter");
			GameObject terrain = InventoryScene.Root("terrain");
			terrain.SetActive(false);
			terrain.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
			InventoryScene.Sprite(terrain, "addActive", "addInactive", "eraseActive", "eraseInactive");
			hud.Terrain = terrain.AddComponent<ButtonTerrainDrawErase>();
			hud.Terrain.terrainAddActiveSpriteName = "addActive";
			hud.Terrain.terrainAddInactiveSpriteName = "addInactive";
			hud.Terrain.terrainEraserActiveSpriteName = "eraseActive";
			hud.Terrain.terrainEraserInactiveSpriteName = "eraseInactive";
			hud.Terrain.limiterParent = limiter;
			hud.Terrain.limiterBackground = InventoryScene.Child(limiter, "background");
			hud.Terrain.limiterTextLeftScript = InventoryScene.Label(limiter, "left");
			hud.Terrain.limiterTextSeparatorScript = InventoryScene.Label(limiter, "separator");
			hud.Terrain.limiterTextRightScript = InventoryScene.Label(limiter, "right");
			terrain.SetActive(true);
		};
		Singleton.SceneManager.OnLevelStaticManagers += load;
		Singleton.SceneManager.ChangeScene(scene);
		// Two frames let the load reach ENTER and let the new buttons run their start-up.
		EngineHost.RunFrames(2);
		return hud;
	}

	[Fact]
	public void HudButtonsFollowTheirStatesAndRaiseTheirEvents()
	{
		TestGame.Boot();
		InventoryScene.Load();
		var pins = new List<GameUI.ToggleInventoryPinEvent>();
		Singleton.SiEventManager.RegisterEventHandler<GameUI.ToggleInventoryPinEvent>(e => pins.Add(e));
		Hud hud = LoadLevelWithHud(SceneManager.ESceneTypeExtended.CREATE);

		// The pin starts unpinned without sound; a click pins it, with sound, and the profile keeps it.
		Assert.Equal(new[] { GameUI.ToggleInventoryPinEvent.PIN_OFF_NO_SOUND }, pins);
		InventoryScene.Tap(hud.Pin);
		Assert.Equal(GameUI.ToggleInventoryPinEvent.PIN_ON, pins.Last());
		Assert.True(TestGame.Viewer.IsInventoryPinMarked());
		Assert.Equal(new Vector3(-25, 0, 0), hud.Pin.transform.localPosition);

		// Undo is greyed out while the queue is empty and undoes on a click.
		tk2dSprite undoSprite = hud.Undo.GetComponent<tk2dSprite>();
		// The undo button's alpha tracks the queue: 0.5 when it is empty, 1 once a command is
		// added.
		Assert.Equal(new Vector3(-330, 330, 0), hud.Undo.transform.localPosition);
		Assert.Equal(0.5f, undoSprite.color.a);
		Singleton.UndoManager.AddCommand(new UndoManager.UndoCommand());
		Assert.Equal(1f, undoSprite.color.a);
		InventoryScene.Tap(hud.Undo);
		Assert.Equal(0.5f, undoSprite.color.a);
		// The click also turns the collider off. The unpause event is raised before the next
		// command is tapped.
		Assert.False(hud.Undo.GetComponent<Collider>().enabled);
		Singleton.UndoManager.AddCommand(new UndoManager.UndoCommand());
		Singleton.SiEventManager.RaiseSiEvent(GameStateManager.GamePauseEvent.UNPAUSE);
		InventoryScene.Tap(hud.Undo);
		Assert.Equal(1f, undoSprite.color.a);

		// Terrain: the level's limit shows, clicks switch painting and erasing, the items pages stop both.
		Assert.Equal("  0", hud.Terrain.limiterTextLeftScript.Text);
		Assert.Equal("200", hud.Terrain.limiterTextRightScript.Text);
		tk2dSprite terrainSprite = hud.Terrain.GetComponent<tk2dSprite>();
		// Sprite ids index the names given on creation: 0 addActive, 1 addInactive, 2 eraseActive,
		// 3 eraseInactive. So the button starts with painting inactive, shows active paint after
		// one click, active erase after two clicks and some frames, and inactive erase on the
		// items mode.
		Assert.Equal(1, terrainSprite.spriteId);
		InventoryScene.Tap(hud.Terrain);
		Assert.Equal(DrawingAdapterManager.CurrentDrawModeEnum.PAINT, Singleton.DrawingAdapterManager.Mode);
		Assert.Equal(0, terrainSprite.spriteId);
		InventoryScene.Tap(hud.Terrain);
		Assert.Equal(DrawingAdapterManager.CurrentDrawModeEnum.ERASE, Singleton.DrawingAdapterManager.Mode);
		EngineHost.RunFrames(10);
		Assert.Equal(2, terrainSprite.spriteId);
		Singleton.SiEventManager.RaiseSiEvent(GameUI.InventoryModeEvent.MODE_ITEMS);
		Assert.Equal(3, terrainSprite.spriteId);

		// A level without terrain greys the button out; a level without undo has none.
		Object.Destroy(hud.Pin.gameObject);
		Object.Destroy(hud.Undo.gameObject);
		Object.Destroy(hud.Terrain.gameObject);
		Hud tutorial = LoadLevelWithHud(SceneManager.ESceneTypeExtended.CREATION_TUTORIAL);
		Assert.Equal(0.5f, tutorial.Terrain.GetComponent<tk2dSprite>().color.a);
		Assert.False(tutorial.Terrain.GetComponent<Collider>().enabled);
		Object.Destroy(tutorial.Pin.gameObject);

		// The command left in the last level is gone: the next level's first command turns undo on.
		var undone = new List<UndoManager.UndoCommand>();
		Singleton.SiEventManager.RegisterEventHandler<UndoManager.Events.UndoPerformedEvent>(e => undone.Add(e.Command));
		Singleton.UndoManager.AddCommand(new UndoManager.UndoCommand { CommandType = UndoManager.UndoCommand.UndoCommandType.TERRAIN });
		Assert.Equal(1f, tutorial.Undo.GetComponent<tk2dSprite>().color.a);
		InventoryScene.Tap(tutorial.Undo);
		// Single also shows that the command left over from the previous level was not the one
		// undone.
		Assert.Equal(UndoManager.UndoCommand.UndoCommandType.TERRAIN, undone.Single().CommandType);
		Assert.Equal(0.5f, tutorial.Undo.GetComponent<tk2dSprite>().color.a);
		Hud play = LoadLevelWithHud(SceneManager.ESceneTypeExtended.PLAY_COMMUNITY);
		// This is Unity's ==, which also treats a destroyed component as null, unlike a plain
		// reference check.
		Assert.True(play.Undo == null);
		Assert.True(play.Terrain == null);
	}
}
