/*
 * Checks the HUD's move arrows and jump button, built by hand in a community play scene, with a
 * character and a vehicle added through PlayerTests. Touches and the space key are driven through
 * EngineHost frame by frame. Move states are read from the SiEventManager, jump states from a
 * Recorder set as the controlled object, and the pressed look from the tk2d sprite id. Screen
 * turns world points into the touch positions the camera would report, so each touch can aim at a
 * known part of a control.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ControlsTests
{
	/// <summary>
	/// Receives control events in place of the character and keeps only the jump states, in order.
	/// </summary>
	private class Recorder : IControlReceiver
	{
		public readonly List<IControlEvents.JumpDesc.JumpState> Jumps = new List<IControlEvents.JumpDesc.JumpState>();
		public void OnMove(IControlEvents.MoveDesc moveDesc) { }
		public void OnJump(IControlEvents.JumpDesc jumpDesc) { Jumps.Add(jumpDesc.jumpState); }
		public void OnFire(IControlEvents.FireDesc fireDesc) { }
	}

	/// <summary>
	/// Makes a child object with a tk2dSprite whose collection holds the given names, so spriteId 1
	/// means the second name, such as "directionTap"; when T is tk2dSprite the sprite just added is
	/// returned, otherwise a new T is added beside it.
	/// </summary>
	private static T Graphic<T>(string name, Transform parent, params string[] sprites) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.Collection = new tk2dSpriteCollectionData();
		sprite.Collection.spriteNames.AddRange(sprites);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>The HUD's move arrows as the level scene holds them (bounds x -6..-2, y -4..-2).</summary>
	private static CharacterMoveControl MoveArrows()
	{
		var arrows = new GameObject("arrows");
		// The object stays inactive while its collider, control and sprite fields are added, and
		// is switched on only once all of them are set.
		arrows.SetActive(false);
		arrows.layer = LayerMask.NameToLayer("GUI_HUD");
		arrows.AddComponent<BoxCollider>();
		CharacterMoveControl move = arrows.AddComponent<CharacterMoveControl>();
		move.leftSprite = Graphic<BaseGraphicControl>("left", arrows.transform, "directionNormal", "directionTap");
		move.rightSprite = Graphic<BaseGraphicControl>("right", arrows.transform, "directionNormal", "directionTap");
		move.tipMovementMove = Graphic<TipMovement>("tipMove", null);
		arrows.SetActive(true);
		return move;
	}

	private static Vector2 Screen(float x, float y)
	{
		// Maps a world point to the screen through the main camera; z is dropped because touches
		// are 2D.
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		return new Vector2(p.x, p.y);
	}

	[Fact]
	public void MoveArrowsDriveTheCharacter()
	{
		TestGame.Boot();
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.PLAY_COMMUNITY);
		var moves = new List<IControlEvents.MoveDesc.MoveState>();
		Singleton.SiEventManager.RegisterEventHandler<IControlEvents.MoveDesc>(d => moves.Add(d.moveState));
		CharacterMoveControl arrows = MoveArrows();
		GameObject hero = PlayerTests.Item("characterRigged11", ComponentItemData.PhysicsType.Character, Vector3.zero);
		// Two draggable items at the origin with 2 by 2 boxes on the tap-active layer, so a touch
		// at (0, 0) lands on both.
		foreach (string name in new[] { "spring", "crate" })
		{
			var draggable = new GameObject(name);
			draggable.layer = LayerMask.NameToLayer("ITEM_PART_TAP_ACTIVE");
			draggable.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		}
		EngineHost.RunFrames(3);

		// With the arrows spanning x -6 to -2, x -2.5 lies near the right end and x -5.5 near the
		// left end; the right press moves the hero to positive x and shows the pressed sprite, id
		// 1.
		EngineHost.Touch(1, Screen(-2.5f, -3));
		EngineHost.RunFrames(3);
		Assert.Equal(new[] { IControlEvents.MoveDesc.MoveState.RIGHT }, moves);
		Assert.True(hero.transform.position.x > 0f);
		Assert.Equal(1, arrows.rightSprite.GetComponent<tk2dSprite>().spriteId);

		EngineHost.Touch(1, Screen(-5.5f, -3));
		EngineHost.RunFrame();
		Assert.Equal(IControlEvents.MoveDesc.MoveState.LEFT, moves[moves.Count - 1]);
		// After the lift, LEFT stays the last state for one frame, and STOP comes on the frame
		// after, leaving the hero at negative x.
		EngineHost.Lift(1);
		EngineHost.RunFrame();
		Assert.Equal(IControlEvents.MoveDesc.MoveState.LEFT, moves[moves.Count - 1]);
		EngineHost.RunFrame();
		Assert.Equal(IControlEvents.MoveDesc.MoveState.STOP, moves[moves.Count - 1]);
		Assert.True(hero.transform.position.x < 0f);

		// A touch that first selected two items does not take the arrows when it slides onto them,
		// and its id, once lifted, can take them again.
		EngineHost.Touch(2, Screen(0, 0));
		EngineHost.RunFrame();
		EngineHost.Touch(2, Screen(-2.5f, -3));
		EngineHost.RunFrames(2);
		// Still the three states from before (RIGHT, LEFT, STOP), so the sliding touch added none.
		Assert.Equal(3, moves.Count);
		EngineHost.Lift(2);
		EngineHost.RunFrames(2);

		// A character riding a vehicle does not walk on the arrows.
		Vehicle falcon = PlayerTests.MakeVehicle(VehicleBase.EVehicleType.FALCON, hero.transform.position);
		EngineHost.RunFrame();
		Vector3 seat = hero.transform.localPosition;
		// This touch starts off the arrows at x 3 and then slides onto them: it does send RIGHT as
		// moves[3], but the seated hero keeps its local position.
		EngineHost.Touch(2, Screen(3, -3));
		EngineHost.RunFrame();
		EngineHost.Touch(2, Screen(-2.5f, -3));
		EngineHost.RunFrames(3);
		Assert.Equal(IControlEvents.MoveDesc.MoveState.RIGHT, moves[3]);
		Assert.Equal(seat, hero.transform.localPosition);
		EngineHost.Lift(2);
		EngineHost.RunFrames(2);
		Object.Destroy(falcon.gameObject);

		// In runner mode the next level's arrows are hidden and ignore touches.
		Object.Destroy(arrows.gameObject);
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.PLAY_COMMUNITY);
		// A runner start point puts the new level in runner mode; the arrows are expected to be
		// fully transparent, and touch 3 to add no move state.
		PlayerTests.Item("startPointRunner", ComponentItemData.PhysicsType.Static, Vector3.zero);
		PlayerTests.Item("characterRigged11", ComponentItemData.PhysicsType.Character, Vector3.zero);
		arrows = MoveArrows();
		EngineHost.RunFrames(3);
		Assert.Equal(0f, arrows.leftSprite.GetComponent<tk2dSprite>().color.a);
		EngineHost.Touch(3, Screen(-2.5f, -3));
		EngineHost.RunFrames(2);
		Assert.Equal(5, moves.Count);
	}

	[Fact]
	public void JumpButtonJumpsOnTapOrKeyButNotInThePowerFist()
	{
		TestGame.Boot();
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.PLAY_COMMUNITY);
		var button = new GameObject("jump");
		button.SetActive(false);
		button.AddComponent<BoxCollider>();
		FalconJumpControl jump = button.AddComponent<FalconJumpControl>();
		// The sprite frames are falconJumpNormal then falconJumpTap, so a pressed button shows id
		// 1.
		jump.jumpButtonSprite = Graphic<tk2dSprite>("jumpSprite", button.transform, "falconJumpNormal", "falconJumpTap");
		jump.RunnerControl = new GameObject("runner");
		jump.RunnerControl.AddComponent<BoxCollider>();
		var fist = new GameObject("fist");
		// The power fist sits at (0, 3); with PowerFistActive set, a touch there must not jump.
		fist.transform.position = new Vector3(0, 3, 0);
		jump.PowerFistCollider = fist.AddComponent<BoxCollider>();
		jump.PowerFistActive = true;
		button.SetActive(true);
		GameObject hero = PlayerTests.Item("characterRigged11", ComponentItemData.PhysicsType.Character, Vector3.zero);
		EngineHost.RunFrames(3);

		// A tap lifts the character, and it lands back at its take-off height.
		EngineHost.Touch(4, Screen(5, -3));
		// The lift comes before any frame runs, so this is a tap within one frame; three frames
		// later the hero is above 0.5, and after 30 more it is back at exactly 0.
		EngineHost.Lift(4);
		EngineHost.RunFrames(3);
		Assert.True(hero.transform.position.y > 0.5f);
		EngineHost.RunFrames(30);
		Assert.Equal(0f, hero.transform.position.y);
		var recorder = new Recorder();
		jump.SetControlledObjectReference(recorder);

		// From here jump events go to the recorder; a touch on the fist must leave it empty.
		EngineHost.Touch(1, Screen(0, 3));
		EngineHost.RunFrames(2);
		EngineHost.Lift(1);
		EngineHost.RunFrames(2);
		Assert.Empty(recorder.Jumps);

		EngineHost.Touch(2, Screen(5, -3));
		EngineHost.RunFrames(3);
		Assert.Equal(new[] { IControlEvents.JumpDesc.JumpState.JUMP }, recorder.Jumps);
		Assert.Equal(1, jump.jumpButtonSprite.spriteId);
		// As with the arrows, STOP comes one frame after the lift, not on the lift frame.
		EngineHost.Lift(2);
		EngineHost.RunFrame();
		Assert.Single(recorder.Jumps);
		EngineHost.RunFrame();
		Assert.Equal(IControlEvents.JumpDesc.JumpState.STOP, recorder.Jumps[1]);

		// The space key gives the same pattern, JUMP and then STOP one frame after release, at
		// indices 2 and 3.
		EngineHost.PressKey(KeyCode.Space);
		EngineHost.RunFrames(2);
		Assert.Equal(IControlEvents.JumpDesc.JumpState.JUMP, recorder.Jumps[2]);
		EngineHost.ReleaseKey(KeyCode.Space);
		EngineHost.RunFrame();
		Assert.Equal(3, recorder.Jumps.Count);
		EngineHost.RunFrame();
		Assert.Equal(IControlEvents.JumpDesc.JumpState.STOP, recorder.Jumps[3]);

		// A quick tap, lifted before the next frame, jumps and then ends.
		EngineHost.Touch(3, Screen(5, -3));
		EngineHost.Lift(3);
		// Indices 4 and 5: the quick tap still yields both states.
		EngineHost.RunFrames(3);
		Assert.Equal(new[] { IControlEvents.JumpDesc.JumpState.JUMP, IControlEvents.JumpDesc.JumpState.STOP }, recorder.Jumps.GetRange(4, 2));
	}
}
