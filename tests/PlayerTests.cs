/*
 * Tests the player-side runtime: how PlayerManager tracks the character, vehicle and respawn
 * point, how a LandingZone lands a vehicle, how RotationConstraintXY clamps a transform, and how
 * LifeManager counts lives. Each test boots a fresh game with TestGame.Boot and switches to a
 * scene type through SceneManager. It then builds scene objects with the Item and MakeVehicle
 * helpers and advances EngineHost frames, so component callbacks run before the assertions read
 * PlayerManager, LifeManager or event lists. Scene type matters: lives are only counted in play
 * scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>A level item as the level's scene holds it.</summary>
	public static GameObject Item(string uid, ComponentItemData.PhysicsType physics, Vector3 position)
	{
		// The object is named after the UID so the level item can be told apart by name as well as
		// by its data component.
		var go = new GameObject(uid);
		go.transform.position = position;
		// The object stays inactive while components and data are added, because Unity defers
		// Awake and OnEnable on an inactive object. Registration therefore sees UID and Physics
		// already set when the object is activated below.
		go.SetActive(false);
		ComponentItemData data = go.AddComponent<ComponentItemData>();
		data.UID = uid;
		data.Physics = physics;
		// Only character items get the controller, Rigidbody and collider. A static item such as a
		// start point carries nothing but its item data. The Rigidbody added here is the one later
		// checked for isKinematic after boarding.
		if (physics == ComponentItemData.PhysicsType.Character)
		{
			go.AddComponent<PlatformerControllerPhysics>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<BoxCollider>();
		}
		go.SetActive(true);
		return go;
	}

	public static Vehicle MakeVehicle(VehicleBase.EVehicleType type, Vector3 position)
	{
		var go = new GameObject(type.ToString());
		go.transform.position = position;
		// The collider is a trigger, so a character overlapping the vehicle produces trigger
		// contacts rather than a solid collision.
		go.AddComponent<BoxCollider>().isTrigger = true;
		Vehicle vehicle = go.AddComponent<Vehicle>();
		vehicle.type = type;
		return vehicle;
	}

	[Fact]
	public void PlayerManagerFollowsCharacterVehicleAndRespawnPoints()
	{
		TestGame.Boot();
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.CREATE);
		PlayerManager player = Singleton.PlayerManger;
		var changes = new List<GameObject>();
		// Every argument is recorded, including null when the character goes away, so the whole
		// sequence of changes can be compared at once.
		player.OnCharacterChange += go => changes.Add(go);

		// With this start point in the level, the character is expected to count as a runner, as
		// IsRunner asserts below.
		Item("startPointRunner", ComponentItemData.PhysicsType.Static, Vector3.zero);
		GameObject hero = Item("characterRigged11", ComponentItemData.PhysicsType.Character, new Vector3(3, 0, 0));
		// The manager only picks up the character once a frame has run.
		EngineHost.RunFrame();
		Assert.Same(hero, player.CurrentCharacter);
		Assert.True(player.IsRunner);

		// Deactivating the character clears CurrentCharacter and IsRunner, and reactivating
		// restores them. The change events are therefore hero, null, hero.
		hero.SetActive(false);
		Assert.Null(player.CurrentCharacter);
		Assert.False(player.IsRunner);
		hero.SetActive(true);
		Assert.Same(hero, player.CurrentCharacter);
		Assert.Equal(new GameObject[] { hero, null, hero }, changes);
		// No respawn point is registered yet, so the respawn position is the character's own
		// position, (3, 0, 0), not the start point at the origin.
		Assert.Equal(new Vector3(3, 0, 0), player.GetRespawnPointPosition());

		// The character boards a vehicle it touches.
		Vehicle falcon = MakeVehicle(VehicleBase.EVehicleType.FALCON, new Vector3(3, 0, 0));
		// The vehicle sits exactly on the character, so one frame of overlap boards it. Boarding
		// makes the rider's Rigidbody kinematic.
		EngineHost.RunFrame();
		Assert.Same(falcon, player.CurrentVehicle);
		Assert.True(falcon.IsVehicleBoarded());
		Assert.True(hero.GetComponent<Rigidbody>().isKinematic);

		// Respawn points: a checkpoint undo keeps them, any other edit undo clears them.
		var checkpoint = new GameObject("checkpoint");
		checkpoint.transform.position = new Vector3(9, 1, 0);
		// A registered point overrides the character's position as the respawn position.
		player.RegisterRespawnPoint(checkpoint);
		Assert.Equal(new Vector3(9, 1, 0), player.GetRespawnPointPosition());
		Singleton.UndoManager.AddCommand(new UndoManager.UndoCommand { CommandType = UndoManager.UndoCommand.UndoCommandType.ITEM });
		Singleton.UndoManager.AddCommand(new UndoManager.UndoCommand { CommandType = UndoManager.UndoCommand.UndoCommandType.CHECKPOINT });
		// Undo takes the most recent command, the CHECKPOINT one, so the point survives. The ITEM
		// command is still pending.
		Singleton.UndoManager.Undo();
		Assert.Same(checkpoint, player.CurrentRespawnPoint);
		// While PLAY is in force, undoing a plain command still leaves the point in place.
		Singleton.SiEventManager.RaiseSiEvent(GameStateManager.GamePhysicsEvent.PLAY);
		Singleton.UndoManager.AddCommand(new UndoManager.UndoCommand());
		Singleton.UndoManager.Undo();
		Assert.Same(checkpoint, player.CurrentRespawnPoint);
		Singleton.SiEventManager.RaiseSiEvent(GameStateManager.GamePhysicsEvent.STOP);
		// After STOP, undoing a non-checkpoint command clears the respawn point.
		Singleton.UndoManager.Undo();
		Assert.Null(player.CurrentRespawnPoint);

		// Leaving the level drops the character and the vehicle.
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.MAIN_MENU);
		Assert.Null(player.CurrentCharacter);
		Assert.Null(player.CurrentVehicle);
	}

	[Fact]
	public void LandingZoneSendsTheCurrentVehicleToItsSlotAndAnimatesVisibleRings()
	{
		TestGame.Boot();
		// Landing zones are tested in a play scene.
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.PLAY_COMMUNITY);
		var detected = new List<LandingZone.LandingZonePlayerDetected>();
		// Collects every LandingZonePlayerDetected raised through SiEventManager, so the test can
		// count them and check which object triggered each one.
		Singleton.SiEventManager.RegisterEventHandler<LandingZone.LandingZonePlayerDetected>(d => detected.Add(d));

		var zoneObject = new GameObject("zone");
		zoneObject.transform.position = new Vector3(0, 20, 0);
		// The zone is built inactive so that LandingSlot and Rings are assigned before its enable
		// logic runs, which happens when it is activated below.
		zoneObject.SetActive(false);
		zoneObject.AddComponent<BoxCollider>().isTrigger = true;
		LandingZone zone = zoneObject.AddComponent<LandingZone>();
		zone.LandingSlot = new GameObject("slot").transform;
		zone.LandingSlot.parent = zoneObject.transform;
		zone.LandingSlot.localPosition = new Vector3(0, -0.5f, 0);
		var visible = new GameObject("ring0");
		visible.AddComponent<tk2dSprite>();
		visible.AddComponent<MeshRenderer>();
		var hidden = new GameObject("ring1");
		hidden.AddComponent<tk2dSprite>();
		hidden.AddComponent<MeshRenderer>();
		// Placed at x 100, away from everything else, this ring is the one the assertions expect
		// never to be animated: its local y stays 0.
		hidden.transform.position = new Vector3(100, 0, 0);
		zone.Rings = new[] { visible.transform, hidden.transform };
		zoneObject.SetActive(true);

		// Something that is neither the vehicle nor the character is not detected.
		var stone = new GameObject("stone");
		stone.AddComponent<BoxCollider>();
		stone.transform.position = new Vector3(0, 20, 0);
		// The zorball is created on top of the hero so the hero boards it. Both start at y 5, well
		// below the zone at y 20.
		GameObject hero = Item("characterRigged11", ComponentItemData.PhysicsType.Character, new Vector3(0, 5, 0));
		Vehicle zorball = MakeVehicle(VehicleBase.EVehicleType.ZORBALL, new Vector3(0, 5, 0));
		// Two frames pass with the stone overlapping the zone and the pair outside it. No
		// detection happens, but the visible ring has already risen to a local y between 2.2 and
		// 2.45.
		EngineHost.RunFrames(2);
		Assert.Empty(detected);
		Assert.Equal(0f, hidden.transform.localPosition.y);
		Assert.InRange(visible.transform.localPosition.y, 2.2f, 2.45f);

		// Moving the boarded zorball into the zone produces one detection for the vehicle and one
		// for its rider in a single frame.
		zorball.transform.position = new Vector3(0, 20, 0);
		EngineHost.RunFrame();
		// One event a contact: the zorball's and its rider's.
		Assert.Single(detected, d => d.Player == zorball.gameObject);
		Assert.Single(detected, d => d.Player == hero);
		Assert.Same(zoneObject, detected[0].LandingZone);
		Assert.Equal(VehicleBase.EVehicleState.LANDING, zorball.VehicleState);
		// Ten more frames finish the landing. No further events are raised, PlayerManager no
		// longer has a current vehicle, the hero has no parent, and the hidden ring is still
		// untouched.
		EngineHost.RunFrames(10);
		Assert.Equal(new Vector3(0, 20.5f, 0), zorball.transform.position);
		Assert.Equal(2, detected.Count);
		Assert.Null(Singleton.PlayerManger.CurrentVehicle);
		Assert.Null(hero.transform.parent);
		Assert.Equal(0f, hidden.transform.localPosition.y);
	}

	[Fact]
	public void RotationConstraintKeepsZAndWAndPinsDepth()
	{
		TestGame.Boot();
		var go = new GameObject("part");
		RotationConstraintXY constraint = go.AddComponent<RotationConstraintXY>();
		// The quaternion is set as given, without normalising. After a frame, x and y are zeroed
		// while z and w are kept unchanged.
		go.transform.rotation = new Quaternion(0.1f, 0.2f, 0.3f, 0.9f);
		go.transform.position = new Vector3(1, 2, 3);
		// With zFreeze set, the depth stays at the position's z of 3.
		constraint.zFreeze = true;
		EngineHost.RunFrame();
		Assert.Equal(new Quaternion(0, 0, 0.3f, 0.9f), go.transform.rotation);
		Assert.Equal(3f, go.transform.position.z);

		// ChangeZPosition moves the pinned depth to -2. Adding a PlatformerControllerAnimator
		// makes the next frame zero the z component of the rotation too, leaving only w.
		constraint.ChangeZPosition(-2f);
		go.AddComponent<PlatformerControllerAnimator>();
		EngineHost.RunFrame();
		Assert.Equal(new Quaternion(0, 0, 0, 0.9f), go.transform.rotation);
		Assert.Equal(new Vector3(1, 2, -2), go.transform.position);
	}

	[Fact]
	public void LivesAreShieldedLostAndRevivedOnlyInPlayScenes()
	{
		// The profile grants one revive, which Revive consumes later.
		TestGame.Boot(profileXml: "<profile version=\"2.34\"><life revives=\"1\" /></profile>");
		LifeManager lives = Singleton.LifeManager;
		int lastLifeLost = 0;
		lives.OnLostLastLife += () => lastLifeLost++;
		// Outside a play scene, losing a life is not counted in the level stats.
		lives.RemoveOneLife();
		Assert.Equal(0, Singleton.DataManager.LevelStats.LivesLostByCharacter);

		// Entering a play scene gives the default character its starting life count of 2.
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.PLAY_COMMUNITY);
		Assert.Equal(2, lives.LifeCount);
		// The single shield absorbs the next loss. The life count stays 2 and the shield is used
		// up.
		lives.AddShield(1);
		lives.RemoveOneLife();
		Assert.Equal(2, lives.LifeCount);
		Assert.Equal(0, lives.ShieldCount);
		// Three unshielded losses take the count from 2 to 1, 0 and -1. OnLostLastLife fires
		// exactly once, and the stats count 3 lost lives, not including the shielded hit.
		lives.RemoveOneLife();
		lives.RemoveOneLife();
		lives.RemoveOneLife();
		Assert.Equal(1, lastLifeLost);
		Assert.Equal(-1, lives.LifeCount);
		Assert.Equal(3, Singleton.DataManager.LevelStats.LivesLostByCharacter);

		bool revived = false;
		lives.OnRevive += ok => revived = ok;
		// Reviving reports success and lifts the count from -1 to 1. It also spends the profile's
		// one revive, leaving 0.
		lives.Revive();
		Assert.True(revived);
		Assert.Equal(1, lives.LifeCount);
		Assert.Equal(0, TestGame.Viewer.GetRevivesCount());

		// Another character's lives count from the next level.
		TestGame.Writer.UnlockCharacter("characterRigged12");
		TestGame.Writer.SetChoosenCharacter("characterRigged12");
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.PLAY_TUTORIAL);
		Assert.Equal(3, lives.LifeCount);
	}
}
