/*
 * Turns press, drag and drop input on this GameObject into a custom drag reported through
 * callbacks, a horizontal or vertical scroll forwarded to pageContainer, or a tap. A press enters
 * measure mode and sums the drag deltas; once timeToStartDrag seconds of real time have passed,
 * Update calls GuessUserIntentions, which picks a mode from the speed and the dominant axis. Later
 * drags are routed by that mode. Release runs OnUserInputReleased, from OnPress if no drag
 * happened and from OnDrop otherwise, which ends whatever the mode started and resets to disabled.
 */
using UnityEngine;
using System;


public class UIPagedController : MonoBehaviour
{

	public delegate void OnCustomDragHandler(Vector3 worldDelta, Vector3 worldPosition);
	public delegate void OnCustomDragStartHandler(GameObject thiz, bool bStart, GameObject droppedOver);

	/// <summary>
	/// MEASURE is the state between a press and its classification; DISABLE makes drags do nothing.
	/// </summary>
	private enum DragMode
	{
		DRAGMODE_DISABLE,
		DRAGMODE_HORIZONTAL_SCROLL,
		DRAGMODE_VERTICAL_SCROLL,
		DRAGMODE_CUSTOM, 
		DRAGMODE_MEASURE
	}


	/// <summary>
	/// Seconds of real time after a press before the gesture is classified; also the divisor used
	/// for the speed.
	/// </summary>
	public float	timeToStartDrag	= .1f;


	public UIVerticalPage		currentVerticalPage		= null;
	public UIPageContainer		pageContainer			= null;


	private float pressTimestamp;
	private DragMode mode;
	public bool		IsProxyController		= false;
	/// <summary>
	/// Sum of world drag deltas since the last press, reset to zero on each press.
	/// </summary>
	private Vector3 	distanceTraveled;
	public float 		speedMarginForScroll {get;set;} //This is set from DataManager.DeviceConfigManager.Data
	//for in-controller-measure
	public OnCustomDragStartHandler OnCustomDragStart		= null;    
	public OnCustomDragHandler 		OnCustomDrag			= null;    
	public Action<bool,bool> OnCustomTap					= null;		//bool could be true if fast tap, false if slow tap.

    /// <summary>
    /// Set by every OnDrag and cleared by OnDrop, so a release that follows a drag is handled once,
    /// by OnDrop, and not again by OnPress.
    /// </summary>
    private bool willCompleteByDrop = false;
	
	private Vector3 _clickWorldPos;

	void Awake()
	{
	}


	// Use this for initialization
	void Start ()
	{
		speedMarginForScroll = Singleton.DataManager.DeviceConfigManager.Data.SpeedMarginForScroll;
		GUIWidgetInput.Get(gameObject).onPress 							+= OnPress;
		GUIWidgetInput.Get(gameObject).onDrag							+= OnDrag;
		GUIWidgetInput.Get(gameObject).onDrop							+= OnDrop;	    
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Polling only happens while measuring; any classification that changes the mode stops it.
		if(mode == DragMode.DRAGMODE_MEASURE)
		{
			float deltaT = Singleton.TimeMachine.totalTimeReal;
			// The value read is the current total real time, compared against the time stored at
			// press.
			if( deltaT - pressTimestamp >= timeToStartDrag )
			{
				GuessUserIntentions( timeToStartDrag, IsProxyController );
			}			
		}
	}

	private void GuessUserIntentions(float fTime, bool bIsProxyControler )
	{
        // For example, 0.3 units travelled with timeToStartDrag 0.1 gives a speed of 3.
        float speed = MeasureSpeed(timeToStartDrag);
        // Proxy controllers never enter custom mode; on a non-proxy, slow movement starts a custom
        // drag with the object itself as droppedOver.
        if (!bIsProxyControler && speed < speedMarginForScroll)
        {
            if (OnCustomDragStart != null)
            {
                OnCustomDragStart(gameObject, true, gameObject);
            }
            mode = DragMode.DRAGMODE_CUSTOM;
            return;
        }
        // The mode is set before OnDragScrollStart because that method reads it to choose the
        // scroll direction.
        if ( Mathf.Abs(distanceTraveled.x) > Mathf.Abs(distanceTraveled.y) )
        {
			mode = DragMode.DRAGMODE_HORIZONTAL_SCROLL;
			OnDragScrollStart(true, _clickWorldPos);
			
			if( OnCustomTap != null )
			{
				OnCustomTap.Invoke( false, IsProxyController );
			}
        }
        else if ( Mathf.Abs(distanceTraveled.x) < Mathf.Abs(distanceTraveled.y) )
        {
			mode = DragMode.DRAGMODE_VERTICAL_SCROLL;
			OnDragScrollStart(true, _clickWorldPos);
			
			if( OnCustomTap != null )
			{
				OnCustomTap.Invoke( false, IsProxyController );
			}
        }
		else if( !bIsProxyControler )
		{
			mode = DragMode.DRAGMODE_DISABLE;
		}
	}

	private float MeasureSpeed(float speed)
	{
		// Divides the summed distance by the given time and takes the vector's length.
		return (distanceTraveled/speed).magnitude;
	}
	// called externally (by input GUIWidget)
    private void OnDrag(GameObject thisGo, Vector3 worldDelta, Vector3 worldPosition)
	{
        willCompleteByDrop = true;
		if (enabled && gameObject.activeSelf)
        {
			switch (mode)
			{
				// While measuring, deltas are only accumulated, nothing moves.
				case DragMode.DRAGMODE_MEASURE:
					
					distanceTraveled += worldDelta;
					
					break;
				
				case DragMode.DRAGMODE_CUSTOM:
		
					if( OnCustomDrag != null )
					{
						OnCustomDrag.Invoke( worldDelta, worldPosition );
					}
					
					break;
	
				case DragMode.DRAGMODE_VERTICAL_SCROLL:
					// Zeroing x keeps only vertical motion for the container; the horizontal case
					// zeroes y the same way.
					worldDelta.x = 0;
		
					OnDragScroll( worldDelta, worldPosition, true );				
					break;
		
				case DragMode.DRAGMODE_HORIZONTAL_SCROLL:
					worldDelta.y = 0;
		
					OnDragScroll( worldDelta, worldPosition, false );				
					break;
			}
		}
	}
	
	private void OnDrop(GameObject thisGo, GameObject droppeOverThisObject, Vector3 dropWorldPosition)
	{
        OnUserInputReleased(droppeOverThisObject);
        willCompleteByDrop = false;
    }
	
	private void OnPress(GameObject thizGo, bool pressed, Vector3 worldPos)
	{		
		// A disabled or inactive object ignores both press and release, so the current mode is
		// left as it was.
		if (!enabled || !gameObject.activeSelf)
		{
			return;
		}

		if(pressed)
		{
			_clickWorldPos = worldPos;
			
			// A new press restarts measurement, with its timestamp from the same clock Update
			// reads.
			mode = DragMode.DRAGMODE_MEASURE;
			distanceTraveled = Vector3.zero;
			pressTimestamp = Singleton.TimeMachine.totalTimeReal;
		}
		else
		{
            // We want to avoid the drop 'cape'
            if (!willCompleteByDrop)
            {
                OnUserInputReleased(gameObject);
            }
		}
	}

    /// <summary>
    /// Ends the gesture according to the current mode, then always returns to DISABLE.
    /// </summary>
    private void OnUserInputReleased(GameObject droppedOver)
    {
        switch (mode)
        {
            case DragMode.DRAGMODE_CUSTOM:
                if ( OnCustomTap != null )
                {
                    OnCustomTap(false,IsProxyController);
                }
                if (OnCustomDragStart != null)
                {
                    OnCustomDragStart(gameObject, false, droppedOver);
                }
				break;

			case DragMode.DRAGMODE_HORIZONTAL_SCROLL:
			case DragMode.DRAGMODE_VERTICAL_SCROLL:
				OnDragScrollStart(false, _clickWorldPos);
				break;
					
            // Still measuring means release came before timeToStartDrag elapsed. Travel beyond the
            // threshold on either axis acts as a quick swipe: the container gets a start, one drag
            // and an end. The horizontal drag carries only the sign, so x = -0.4 becomes (-1,0,0);
            // the vertical one carries the raw y. Equal axes beyond the threshold send nothing to
            // the container; travel within it reports a fast tap (true).
            case DragMode.DRAGMODE_MEASURE:
				
				float distanceTreshold = Singleton.DataManager.DeviceConfigManager.Data.TapOrDragTreshold;				
				
				if (Mathf.Abs(distanceTraveled.x) > distanceTreshold || Mathf.Abs(distanceTraveled.y) > distanceTreshold) {
					if( OnCustomTap != null )
					{
						OnCustomTap.Invoke( false, IsProxyController );
					}
					
					if ( pageContainer != null && Mathf.Abs(distanceTraveled.x) > Mathf.Abs(distanceTraveled.y) )
					{
						pageContainer.OnDragStart(true, true, Vector3.zero);
						pageContainer.OnDrag(Vector3.zero, new Vector3(Mathf.Sign(distanceTraveled.x), 0, 0), false);
						pageContainer.OnDragStart(false, true, Vector3.zero);
					}
					else if ( pageContainer != null && Mathf.Abs(distanceTraveled.x) < Mathf.Abs(distanceTraveled.y) )
					{
						pageContainer.OnDragStart(true, false, Vector3.zero);
						pageContainer.OnDrag(Vector3.zero, new Vector3(0, distanceTraveled.y, 0), true);
						pageContainer.OnDragStart(false, false, Vector3.zero);
					}
				}
				else
				{
					if( OnCustomTap != null )
					{
						OnCustomTap.Invoke( true, IsProxyController );
					}
				}			
				break;
			}

        mode = DragMode.DRAGMODE_DISABLE;
    }

	/// <summary>
	/// bvalue true starts a scroll and false ends it; the second argument is true for horizontal.
	/// In other modes nothing is sent.
	/// </summary>
	private void OnDragScrollStart( bool bvalue, Vector3 clickWorldPos )
	{
		if( mode == DragMode.DRAGMODE_HORIZONTAL_SCROLL )
		{
			if (pageContainer != null )
			{
				pageContainer.OnDragStart( bvalue, true, clickWorldPos );
			}
		}
		else if( mode == DragMode.DRAGMODE_VERTICAL_SCROLL )
		{
			if (pageContainer != null )
			{
				pageContainer.OnDragStart( bvalue, false, clickWorldPos );
			}
		}
	}
	
	/// <summary>
	/// Passes position and delta to the container; the last argument is true only for vertical
	/// scrolling.
	/// </summary>
	private void OnDragScroll( Vector3 worldDelta, Vector3 worldPosition, bool bVerticalOnly )
	{
		{
			if (pageContainer != null )
			{
				pageContainer.OnDrag( worldPosition, worldDelta, bVerticalOnly );
			}
		}
		
	}
}
