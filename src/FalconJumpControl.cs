/*
 * Turns touches and the Space or Up Arrow keys into jump commands for a controlled object through
 * an on-screen jump button. Start applies device-config scale and position, caches the runner
 * control's screen rectangle and the button's two sprite ids. Activate subscribes to tap and
 * selection events; Deactivate unsubscribes and resets. A touch that begins or rests where
 * IsPositionInsideCollider accepts it, and that has not selected a draggable item or another HUD
 * object, becomes the sole owner and sends JUMP. Releasing it, or releasing a jump key, sends STOP
 * on the following frame from LateUpdate, and SetNewState swaps the button sprite and forwards
 * each change to the receiver.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using System.Collections.Generic;
using LayerUtils = Usefull.LayerUtils;
using Gestures.Tap;

public class FalconJumpControl : BaseGraphicControl, InputControl.IBaseInput
{
	public  tk2dSprite          jumpButtonSprite			= null;

	/// <summary>
	/// Last state sent; SetNewState acts only when it changes.
	/// </summary>
	private IControlEvents.JumpDesc.JumpState _state = IControlEvents.JumpDesc.JumpState.STOP;
	private bool                 		 _registered               = false;

	private int  						_normalSpriteId				= 0;
	private int  						_tappedSpriteId				= 0;
	private Collider 					_collider 					= null;
	private IControlReceiver 			_controlReceiver 			= null;
	/// <summary>
	/// Tap ids that entered a draggable item, or a HUD object other than this one or fireControl;
	/// they can't start a jump.
	/// </summary>
	private List<int>                   _listOfIdsWhichSelectedSomething	= new List<int>();
	/// <summary>
	/// -1 when no touch holds the jump; otherwise the owning tap id.
	/// </summary>
	private int                   		_idOfTouchThatAreCurrentlyUsingJump = -1;
	/// <summary>
	/// Frame of the last touch or key release; the stop is sent in the frame after it.
	/// </summary>
	private int                         _lastFrameWeReleasedJump = -1;

	/// <summary>
	/// When set, touches inside PowerFistCollider's screen rectangle are not treated as jumps.
	/// </summary>
	public  bool					PowerFistActive				= false;
	public  Collider				PowerFistCollider			= null;

	public  GameObject				RunnerControl				= null;
	private float 					_runnerColliderLeftInScreenPos 	= 0;
	private float 					_runnerColliderRightInScreenPos = 0;
	private float 					_runnerColliderTopInScreenPos 	= 0;
	private float 					_runnerColliderBottomInScreenPos = 0;

	private bool                    _isJumpUsedByAnyTouch { get { return _idOfTouchThatAreCurrentlyUsingJump != -1; } }


	protected override void Start()
	{
		base.Start();
		
		jumpButtonSprite.scale                               = Singleton.DataManager.DeviceConfigManager.Data.InputJumpArrowScale;
		gameObject.GetComponent<BoxCollider>().size          = Singleton.DataManager.DeviceConfigManager.Data.InputJumpArrowColliderSize;
		gameObject.transform.localPosition     			     = Singleton.DataManager.DeviceConfigManager.Data.InputJumpArrowPosition;

		_collider = GetComponent<Collider>();

		Camera camera = LayerUtils.GetLayerCamera(LayerUtils.LayerNameToMask("GUI_HUD"));
		// RunnerControl must be assigned and carry a Collider before Start; its rectangle is
		// cached once.
		_runnerColliderLeftInScreenPos   = camera.WorldToScreenPoint(RunnerControl.GetComponent<Collider>().bounds.min).x;
		_runnerColliderRightInScreenPos  = camera.WorldToScreenPoint(RunnerControl.GetComponent<Collider>().bounds.max).x;
		_runnerColliderBottomInScreenPos = camera.WorldToScreenPoint(RunnerControl.GetComponent<Collider>().bounds.min).y;
		_runnerColliderTopInScreenPos    = camera.WorldToScreenPoint(RunnerControl.GetComponent<Collider>().bounds.max).y;

		_normalSpriteId = jumpButtonSprite.Collection.GetSpriteIdByName("falconJumpNormal");
		_tappedSpriteId = jumpButtonSprite.Collection.GetSpriteIdByName("falconJumpTap");

		// The collider starts disabled; Activate enables it.
		_collider.enabled = false;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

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
			// Both TAP_BEGAN and TAP_STILL need a free jump and skip ids in the selected list; the
			// state goes back to STOP only after release.
			if (!_isJumpUsedByAnyTouch && !_listOfIdsWhichSelectedSomething.Contains(tapDescription.tapId))
			{
				Vector3 tapPosition = Singleton.InputHandler.TapGesture.GetTapPosition(tapDescription.tapId);
				if (IsPositionInsideCollider(ref tapPosition))
				{
					_idOfTouchThatAreCurrentlyUsingJump = tapDescription.tapId;
					SetNewState(IControlEvents.JumpDesc.JumpState.JUMP);
				}
			}
			return;
		}
		if (tapDescription.tapState == Gestures.Tap.TapState.TAP_UP)
		{
			if (_idOfTouchThatAreCurrentlyUsingJump == tapDescription.tapId)
			{
				_idOfTouchThatAreCurrentlyUsingJump = -1;
				// Ownership ends here, but STOP is sent later from LateUpdate.
				_lastFrameWeReleasedJump = Time.frameCount;
			}
			_listOfIdsWhichSelectedSomething.Remove(tapDescription.tapId);
			return;
		}
		if (tapDescription.tapState == Gestures.Tap.TapState.TAP_STILL)
		{
			// A touch that did not start on the button can still take the jump while it is held.
			if (!_isJumpUsedByAnyTouch && !_listOfIdsWhichSelectedSomething.Contains(tapDescription.tapId))
			{
				Vector3 tapPosition = Singleton.InputHandler.TapGesture.GetTapPosition(tapDescription.tapId);
				if (IsPositionInsideCollider(ref tapPosition))
				{
					_idOfTouchThatAreCurrentlyUsingJump = tapDescription.tapId;
					SetNewState(IControlEvents.JumpDesc.JumpState.JUMP);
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
		if (selectedObject.gameObject == gameObject)
			return;
		
		if (selectedObject.state != LayerSelector.CollisionState.ENTER)
			return;
		
		if (selectedObject.gameObject.name.Equals("fireControl"))
			return; // don't count fireControl as select.
		
		_listOfIdsWhichSelectedSomething.Add(selectedObject.tapId);
	}

	private void LateUpdate()
	{
		if (!_registered)
			return;
		
		// The keyboard is polled only in frames where no release stop was sent.
		if (!TryHandleFalconJumpStop())
			UpdateKeyboardInput();
	}

	private bool TryHandleFalconJumpStop()
	{
		if (_isJumpUsedByAnyTouch)
			return false;
		// Example: a release in frame 50 makes this pass only in frame 51; if another touch
		// claimed the jump by then, no STOP is sent.
		if (_lastFrameWeReleasedJump + 1 != Time.frameCount)
			return false;
		if (_state == IControlEvents.JumpDesc.JumpState.STOP)
			return false;
		SetNewState(IControlEvents.JumpDesc.JumpState.STOP);
		return true;
	}
	
	private void UpdateKeyboardInput()
	{
		// Key down sends JUMP at once, whatever the touches do; key up only records the frame, so
		// the stop follows one frame later through TryHandleFalconJumpStop.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Space) || UnityEngine.Input.GetKeyDown(KeyCode.UpArrow)){
			SetNewState(IControlEvents.JumpDesc.JumpState.JUMP);
		} else if (UnityEngine.Input.GetKeyUp(KeyCode.Space) || UnityEngine.Input.GetKeyUp(KeyCode.UpArrow)){
			_lastFrameWeReleasedJump = Time.frameCount;
		}
	}

	//FRAMEWORK
	
	public void Activate(float time)
	{
		RegisterInputHandlers();
		
		Show(time);
		_collider.enabled = true;
	}
	
	public void Deactivate(float time)
	{
		UnregisterInputHandlers();
		
		Hide(time);
		_collider.enabled = false;
		
		// Resets ownership and release tracking, then reports STOP to the receiver if the state
		// was JUMP.
		_listOfIdsWhichSelectedSomething.Clear();
		_idOfTouchThatAreCurrentlyUsingJump = -1;
		_lastFrameWeReleasedJump = -1;
		SetNewState(IControlEvents.JumpDesc.JumpState.STOP);
	}
	
	//HELPER
	
	private void SetNewState(IControlEvents.JumpDesc.JumpState newState)
	{
		// Repeated JUMP requests from several frames or keys are dropped here, so the receiver
		// sees one event per change.
		if (_state == newState)
			return;
		_state = newState;
		
		switch (newState)
		{
		case IControlEvents.JumpDesc.JumpState.STOP:  jumpButtonSprite.spriteId = _normalSpriteId; break;
		case IControlEvents.JumpDesc.JumpState.JUMP:  jumpButtonSprite.spriteId = _tappedSpriteId; break;
		}
		
		// Requires SetControlledObjectReference to have been called first.
		_controlReceiver.OnJump(new IControlEvents.JumpDesc(newState));
	}
	
	private bool IsPositionInsideCollider(ref Vector3 position)
	{
		// The power-fist rectangle is projected to screen on every call; a position inside it,
		// edges included, returns false so that touch does not jump.
		if (PowerFistActive)
		{
			bool correctPower = true;
			Camera camera = LayerUtils.GetLayerCamera(LayerUtils.LayerNameToMask("GUI_HUD"));
			if (position.x < camera.WorldToScreenPoint(PowerFistCollider.bounds.min).x) correctPower = false;
			if (position.x > camera.WorldToScreenPoint(PowerFistCollider.bounds.max).x) correctPower = false;
			if (position.y < camera.WorldToScreenPoint(PowerFistCollider.bounds.min).y) correctPower = false;
			if (position.y > camera.WorldToScreenPoint(PowerFistCollider.bounds.max).y) correctPower = false;
			
			if (correctPower)
				return false;
		}

		if (position.x < _runnerColliderLeftInScreenPos  ) return true;
		if (position.x > _runnerColliderRightInScreenPos ) return true;
		if (position.y < _runnerColliderBottomInScreenPos) return true;
		if (position.y > _runnerColliderTopInScreenPos   ) return true;
		return true;
	}
	
	public void SetControlledObjectReference(IControlReceiver controlReceiver)
	{
		_controlReceiver = controlReceiver;
	}
	
	[Conditional("DEBUG_FALCON_JUMP_INPUT_CONTROL")]
	private void FalconJumpInputDebugPrint(string log)
	{
		UnityEngine.Debug.Log(log);
	}
}
