/*
 * Base class for vertical inventory pages. Awake reads the page height and spacer size from device
 * configuration and subscribes to level-phase events. Start stores the virtual CalculateBounds
 * result as upperLimit and sets IsCurrent to false, so subclass overrides decide both. The page
 * also tracks new-content ids and raises OnNewContentAvailableEvent when the list changes between
 * empty and non-empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIVerticalPage : MonoBehaviour
{
    #region Public properties
    public int pageIndex;
    public UIPageContainer pageContainer;
    public tk2dSpriteCollection uiatlas;
    public bool bContentsFit;
    public float upperLimit;
    #endregion

    #region Private properties
    private List<string> _listOfNewPurchasesIds = new List<string>();
    #endregion

    #region Public Properties
    public float PageHeight
    {
        get;
        private set;
    }

    public float SpacerSize
    {
        get;
        private set;
    }
    #endregion

    #region Public spring API
    public float springStrength = 50.0f;
    #endregion

    #region NewContent callback stuff
    /// <summary>
    /// Starting with an empty lambda lets the event be invoked without a null check, even when
    /// nothing has subscribed.
    /// </summary>
    public event Action<bool> OnNewContentAvailableEvent = (a) => { };
    #endregion
    #region UnityFunctions

    public virtual void Awake()
    {
        PageHeight = Singleton.DataManager.DeviceConfigManager.Viewer.GetViewportSectionHeight();
        SpacerSize = Singleton.DataManager.DeviceConfigManager.Data.InventoryCategorySpacerHeight;
        Singleton.SceneManager.OnLevelStaticManagers += OnLevelStaticManagers;
    }

    public virtual void OnLevelStaticManagers(SceneManager.LevelStatePhase phase)
    {
        //do nothing.
    }

    public virtual void OnDestroy()
    {
        // The handler is removed only while Singleton reports itself valid.
        if (Singleton.IsValid)
            Singleton.SceneManager.OnLevelStaticManagers -= OnLevelStaticManagers;
    }

    public virtual void Start()
    {
        // Both calls go through virtual members, so subclass overrides of CalculateBounds and
        // IsCurrent run here.
        upperLimit = CalculateBounds();
        IsCurrent = false;
    }
    #endregion

    #region Boundaries
    public virtual float CalculateBounds()
    {
        return PageHeight;
    }
    #endregion

    #region Page Colliders State
    virtual public void EnableColliders(bool bValue)
    {
    }
	#endregion

	/// <summary>
	/// Reuses an existing controller or adds one, points it at this page, and copies drag timing
	/// and scroll speed margin from the container's main controller, so pageContainer must already
	/// be set.
	/// </summary>
	public UIPagedController AddPageControllerToIcon(GameObject go)
    {
        UIPagedController ctrl = go.GetComponent<UIPagedController>();
        if (ctrl == null)
        {
            ctrl = go.AddComponent<UIPagedController>();
        }
        ctrl.currentVerticalPage = this;
		ctrl.timeToStartDrag = pageContainer.mainConroller.timeToStartDrag;
		ctrl.speedMarginForScroll = pageContainer.mainConroller.speedMarginForScroll;
        ctrl.pageContainer = pageContainer;

        return ctrl;
    }
    #region New Content Badge handling

    public virtual bool HasNewContent
    {
        get
        {
            return _listOfNewPurchasesIds.Count > 0;
        }
    }

    /// <summary>
    /// An unknown uid does nothing. The event fires false only when the last listed id is removed.
    /// </summary>
    protected void RemoveNewContent(string uid)
    {
        if (_listOfNewPurchasesIds.Contains(uid))
        {
            _listOfNewPurchasesIds.Remove(uid);
            if (_listOfNewPurchasesIds.Count == 0)
                OnNewContentAvailableEvent(false);
        }
    }

    /// <summary>
    /// Duplicates are stored as given, so one Remove can leave the same uid still listed. Fires true
    /// only when the first new id is added.
    /// </summary>
    protected void AddNewContent(string uid)
    {
        _listOfNewPurchasesIds.Add(uid);
        if (_listOfNewPurchasesIds.Count == 1)
            OnNewContentAvailableEvent(true);
    }
    #endregion

    #region Current property
    public virtual bool IsCurrent { get; set; }
    #endregion
}
