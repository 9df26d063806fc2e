/*
 * Turns touches on an on-screen pair of left/right arrows into move commands for a controlled
 * object. Start sizes and places the arrows from device config and caches the collider's screen
 * rectangle. Activate subscribes to the tap and layer-selection events; Deactivate unsubscribes
 * and resets. A touch that begins or rests inside the rectangle becomes the single owner of the
 * arrows, and each of its frames picks LEFT or RIGHT by which side of the rectangle's center it is
 * on. When the owner lifts, LateUpdate sends STOP on the next frame, and every state change goes
 * through SetNewState to the receiver, the event manager and the tips.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using System.Collections.Generic;
using LayerUtils = Usefull.LayerUtils;
using Gestures.Tap;

public class CharacterMoveControl : BaseControlContainer, InputControl.IBaseInput
{
	public BaseGraphicControl   leftSprite					= null;
	public BaseGraphicControl   rightSprite					= null;
	public TipMovement          tipMovementMove				= null;
	public TipMovement          tipMovementJump				= null;

	/// <summary>
	/// _moveDirection and _moveSpeed hold the last state sent; SetNewState compares against them,
	/// so repeated frames in the same direction produce no new event.
	/// </summary>
	private IControlEvents.MoveDesc.MoveState _moveDirection = IControlEvents.MoveDesc.MoveState.STOP;
	private float _moveSpeed = 0.0f;
	/// <summary>
	/// True while subscribed to input events; it guards against double subscription and makes
	/// LateUpdate do nothing while the control is inactive.
	/// </summary>
	private bool _registered = false;

	private int  		_normalSpriteId				= 0;
	private int  		_tappedSpriteId				= 0;
	private Collider 	_collider 					= null;
	/// <summary>
	/// Screen-space edges of the collider, computed once in Start through the GUI_HUD camera; later
	/// moves of the control are not reflected here.
	/// </summary>
	private float 		_colliderLeftInScreenPos 	= 0;
	private float 		_colliderRightInScreenPos 	= 0;
	private float 		_colliderTopInScreenPos 	= 0;
	private float 		_colliderBottomInScreenPos 	= 0;
	private float 		_colliderHorizontalCenterInScreenPos = 0;

	private IControlReceiver 		_controlReceiver 					= null;
	/// <summary>
	/// Tap ids that entered a draggable item or another HUD object; such touches can't claim the
	/// arrows by sliding onto them. An id can appear more than once, since both selectors add to
	/// it.
	/// </summary>
	private List<int>             _listOfIdsWhichSelectedSomething	= new List<int>();
	/// <summary>
	/// -1 means no touch owns the arrows; otherwise it is the tap id whose position drives the
	/// direction.
	/// </summary>
	private int                   _idOfTouchThatAreCurrentlyUsingArrows = -1;
	/// <summary>
	/// Frame of the owner's release; LateUpdate sends STOP only in the frame right after it.
	/// </summary>
	private int                   _frameInWhichWeReleasedInput = -1;

	
	private bool _isArrowsUsedByAnyTouch { get { return _idOfTouchThatAreCurrentlyUsingArrows != -1; } }
	
	protected override void Start()
	{
		base.Start();

		leftSprite.SetTK2DScaleMultiplier     (Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsLeftScale.x,   Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsLeftScale.y);
		// The negative x scale mirrors the right sprite horizontally.
		rightSprite.SetTK2DScaleMultiplier    (-Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsRightScale.x,  Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsRightScale.y);
		
		gameObject.GetComponent<BoxCollider>().size          = Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsColliderSize;
		gameObject.GetComponent<BoxCollider>().center        = Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsColliderCenter;
		gameObject.transform.localPosition					 = Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsGlobalPosition;
		leftSprite.gameObject.transform.localPosition       = Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsLeftSpritePosition;
		rightSprite.gameObject.transform.localPosition      = Singleton.DataManager.DeviceConfigManager.Data.InputMoveArrowsRightSpritePosition;

		_collider = GetComponent<Collider>();

		Camera camera = LayerUtils.GetLayerCamera(LayerUtils.LayerNameToMask("GUI_HUD"));
		// Top and right come from the projected max corner, bottom and left from the projected min
		// corner.
		_colliderTopInScreenPos    = camera.WorldToScreenPoint(_collider.bounds.max).y;
		_colliderBottomInScreenPos = camera.WorldToScreenPoint(_collider.bounds.min).y;
		_colliderLeftInScreenPos   = camera.WorldToScreenPoint(_collider.bounds.min).x;
		_colliderRightInScreenPos  = camera.WorldToScreenPoint(_collider.bounds.max).x;
		// Example: left 100 and right 300 give a center of 200, so GetDirection picks RIGHT for
		// any x above 200.
		_colliderHorizontalCenterInScreenPos = (_colliderLeftInScreenPos + _colliderRightInScreenPos) / 2.0f;

		// Both sprite ids are looked up in rightSprite's collection and then applied to leftSprite
		// too, so both sprites must use the same collection.
		_normalSpriteId = rightSprite.gameObject.GetComponent<tk2dSprite>().Collection.GetSpriteIdByName("directionNormal");
		_tappedSpriteId = rightSprite.gameObject.GetComponent<tk2dSprite>().Collection.GetSpriteIdByName("directionTap");

		// The collider starts disabled; Activate enables it unless runner mode applies.
		_collider.enabled = false;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Unsubscription is skipped once the singleton is no longer valid, since every handler
		// lives on it.
		if (Singleton.IsValid)
			UnregisterInputHandlers();
	}
	
	private void RegisterInputHandlers()
	{
		if (_registered)
			return;
		_registered = true;
		Singleton.InputHandler.TapGesture.OnContinuousTapGesture += OnContinuousTapGesture;
		
		Singleton.InputHandler.Selector.GetSelector(LayerUtils.LayerNameToMask("ITEM_PART_TAP_ACTIVE"), 0).OnObjectSelected += OnDraggableObjectSelected;
		Singleton.InputHandler.Selector.GetSelector(LayerUtils.LayerNameToMask("GUI_HUD"             ), 0).OnObjectSelected += OnTk2dObjectSelect;
	}

	private void UnregisterInputHandlers()
	{
		if (!_registered)
			return;
		_registered = false;
		
		if (Singleton.IsValid)
		{
			Singleton.InputHandler.TapGesture.OnContinuousTapGesture	-= OnContinuousTapGesture;
			Singleton.InputHandler.Selector.GetSelector(LayerUtils.LayerNameToMask("ITEM_PART_TAP_ACTIVE"), 0).OnObjectSelected	-= OnDraggableObjectSelected;
			Singleton.InputHandler.Selector.GetSelector(LayerUtils.LayerNameToMask("GUI_HUD"             ), 0).OnObjectSelected	-= OnTk2dObjectSelect;
		}
	}
	
	private void OnContinuousTapGesture(ref Gestures.Tap.TapDescription tapDescription)
	{
		if (tapDescription.tapState == Gestures.Tap.TapState.TAP_BEGAN)
		{
			if (!_isArrowsUsedByAnyTouch)
			{
				// A new touch claims the arrows only if none owns them and it starts inside the
				// rectangle; unlike TAP_STILL, it is not checked against the selected-ids list.
				Vector3 tapPosition = Singleton.InputHandler.TapGesture.GetTapPosition(tapDescription.tapId);
				if (IsPositionInsideCollider(ref tapPosition))
				{
					_idOfTouchThatAreCurrentlyUsingArrows = tapDescription.tapId;
					SetMoveState(ref tapPosition);
				}
			}
			return;
		}
		if (tapDescription.tapState == Gestures.Tap.TapState.TAP_UP)
		{
			if (_idOfTouchThatAreCurrentlyUsingArrows == tapDescription.tapId)
			{
				_idOfTouchThatAreCurrentlyUsingArrows = -1;
				// Ownership ends here, but STOP is sent later from LateUpdate.
				_frameInWhichWeReleasedInput = Time.frameCount;
			}
			// Removes every copy of this id, because both selectors may have added it.
			while (_listOfIdsWhichSelectedSomething.Remove(tapDescription.tapId)) { }
			return;
		}
		if (tapDescription.tapState == Gestures.Tap.TapState.TAP_STILL)
		{
			if (_isArrowsUsedByAnyTouch)
			{
				// The owner is re-evaluated each frame without a bounds check, so sliding past the
				// center switches direction and leaving the rectangle keeps steering. Other
				// touches are ignored while it holds the arrows.
				if (_idOfTouchThatAreCurrentlyUsingArrows == tapDescription.tapId)
				{
					Vector3 tapPosition = Singleton.InputHandler.TapGesture.GetTapPosition(_idOfTouchThatAreCurrentlyUsingArrows);
					SetMoveState(ref tapPosition);
				}
				return;
			}
			
			// A free touch that slides into the rectangle can claim the arrows, unless it selected
			// something earlier.
			if (!_isArrowsUsedByAnyTouch && !_listOfIdsWhichSelectedSomething.Contains(tapDescription.tapId))
			{
				Vector3 tapPosition = Singleton.InputHandler.TapGesture.GetTapPosition(tapDescription.tapId);
				if (IsPositionInsideCollider(ref tapPosition))
				{
					_idOfTouchThatAreCurrentlyUsingArrows = tapDescription.tapId;
					SetMoveState(ref tapPosition);
				}
			}
			return;
		}
	}

	private void OnDraggableObjectSelected(LayerSelector.SelectedDesc selectedObject)
	{
		if (selectedObject.state != LayerSelector.CollisionState.ENTER)
			return;

		_listOfIdsWhichSelectedSomething.Add(selectedObject.tapId);
	}

	private void OnTk2dObjectSelect(LayerSelector.SelectedDesc selectedObject)
	{
		// Selections of this control's own object are ignored, so touching the arrows does not
		// block them.
		if (selectedObject.gameObject == gameObject)
			return;
		
		if (selectedObject.state != LayerSelector.CollisionState.ENTER)
			return;
		
		_listOfIdsWhichSelectedSomething.Add(selectedObject.tapId);
	}
	
	private void LateUpdate()
	{
		if (!_registered)
			return;

		// Keyboard input runs only in frames where no release stop was sent.
		if (!TryHandleMoveArrowsStop())
			UpdateKeyboardInput();
	}
	
	private bool TryHandleMoveArrowsStop()
	{
		// Example: a release in frame 100 sends STOP in the LateUpdate of frame 101. In any other
		// frame, or if a new touch took the arrows meanwhile, nothing happens.
		if (_frameInWhichWeReleasedInput + 1 != Time.frameCount)
			return false;
		if (_isArrowsUsedByAnyTouch)
			return false;
		if (_moveDirection == IControlEvents.MoveDesc.MoveState.STOP)
			return false;
		SetNewState(IControlEvents.MoveDesc.MoveState.STOP, 0);
		return true;
	}

	private void UpdateKeyboardInput()
	{
	}

	//FRAMEWORK
	
	public void Activate(float time)
	{
		RegisterInputHandlers();

		Show(time);
		_collider.enabled = true;
		
		// Runner mode hides the arrows and disables the collider again right after it was enabled;
		// IsPositionInsideCollider also refuses every tap while the player is a runner.
		if (Singleton.PlayerManger.IsRunner)
			EnableRunnerMode();
		else
			DisableRunnerMode();
	}

	public void Deactivate(float time)
	{
		UnregisterInputHandlers();

		Hide(time);
		_collider.enabled = false;

		// Clears touch ownership and selection state so a touch held across Deactivate does not
		// resume control later; SetNewState then reports STOP if the last state differed.
		_listOfIdsWhichSelectedSomething.Clear();
		_idOfTouchThatAreCurrentlyUsingArrows = -1;
		_frameInWhichWeReleasedInput = -1;
		SetNewState(IControlEvents.MoveDesc.MoveState.STOP, 0.0f);
		_moveSpeed = 0;
	}
	
	//HELPER
	
	private void EnableRunnerMode()
	{
		leftSprite.Hide(0);
		rightSprite.Hide(0);
		tipMovementMove.Hide(0);

		GetComponent<Collider>().enabled = false;
	}

	private void DisableRunnerMode()
	{
		leftSprite.Show(0);
		rightSprite.Show(0);
		tipMovementMove.Show(0);

		GetComponent<Collider>().enabled = true;
	}
	
	private void SetNewState(IControlEvents.MoveDesc.MoveState direction, float speed)
	{
		// The update is skipped when the direction matches and the speed differs by less than
		// 0.001. GetSpeed always returns 1.0, so only direction changes pass.
		if (Mathf.Abs(_moveSpeed - speed) < 0.001f && _moveDirection == direction)
			return;
		_moveDirection = direction;
		_moveSpeed     = speed;
		
		switch (direction)
		{
		case IControlEvents.MoveDesc.MoveState.STOP:
			Usefull.Sprite.ChangeSprite(rightSprite.GetComponent<tk2dSprite>(), _normalSpriteId, "");
			Usefull.Sprite.ChangeSprite(leftSprite .GetComponent<tk2dSprite>(), _normalSpriteId, "");
			break;
		case IControlEvents.MoveDesc.MoveState.LEFT:
			Usefull.Sprite.ChangeSprite(rightSprite.GetComponent<tk2dSprite>(), _normalSpriteId, "");
			Usefull.Sprite.ChangeSprite(leftSprite .GetComponent<tk2dSprite>(), _tappedSpriteId, "");
			break;
		case IControlEvents.MoveDesc.MoveState.RIGHT:
			Usefull.Sprite.ChangeSprite(rightSprite.GetComponent<tk2dSprite>(), _tappedSpriteId, "");
			Usefull.Sprite.ChangeSprite(leftSprite .GetComponent<tk2dSprite>(), _normalSpriteId, "");
			break;
		}
		IControlEvents.MoveDesc moveDesc = new IControlEvents.MoveDesc(direction, speed);
		// _controlReceiver must have been set through SetControlledObjectReference before any
		// state change, including the STOP sent by Deactivate.
		_controlReceiver.OnMove(moveDesc);
		
		Singleton.SiEventManager.RaiseSiEvent(moveDesc);
		
		if (tipMovementJump != null) tipMovementJump.OnMove(moveDesc);
		if (tipMovementMove != null) tipMovementMove.OnMove(moveDesc);
	}

	private void SetMoveState(ref Vector3 tapPosition)
	{
		SetNewState(GetDirection(ref tapPosition), GetSpeed(ref tapPosition));
	}

	private IControlEvents.MoveDesc.MoveState GetDirection(ref Vector3 tapPosition)
	{
		// A tap exactly on the center counts as LEFT.
		if (tapPosition.x > _colliderHorizontalCenterInScreenPos)
			return IControlEvents.MoveDesc.MoveState.RIGHT;
		return IControlEvents.MoveDesc.MoveState.LEFT;
	}

	private float GetSpeed(ref Vector3 tapPosition)
	{
		return 1.0f;
	}
		
	private bool IsPositionInsideCollider(ref Vector3 position)
	{
		if (Singleton.PlayerManger.IsRunner)
			return false;
		// Edges are inclusive, and tap positions from TapGesture.GetTapPosition are compared as
		// screen coordinates.
		if (position.x < _colliderLeftInScreenPos  ) return false;
		if (position.x > _colliderRightInScreenPos ) return false;
		if (position.y < _colliderBottomInScreenPos) return false;
		if (position.y > _colliderTopInScreenPos   ) return false;
		return true;
	}

	public void SetControlledObjectReference(IControlReceiver controlReceiver)
	{
		_controlReceiver = controlReceiver;
	}

	[Conditional("DEBUG_ARROW_INPUT_CONTROL")]
	private void ArrowInputDebugPrint(string log)
	{
		UnityEngine.Debug.Log(log);
	}
}
