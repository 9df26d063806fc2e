/*
 * Holds the inventory pages side by side and moves between them by dragging, momentum and a
 * snapping spring. Awake builds the pages and their tabs through LoadPagaes; OnDragStart, OnDrag
 * and OnDragStart(false) then move either the whole row horizontally or only the current page
 * vertically. Update steps the momentum and spring and calls UpdateCurrentPage to track which page
 * is shown, while RestrictWithinBounds springs the moved transform back to its rest position. Once
 * motion settles, MovementCompleted and InvalidatePage hide the other pages, enable the current
 * page's colliders and raise the page events; OnRequestShowPageEvent jumps to a page without
 * animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPageContainer : MonoBehaviour 
{
	public int currentPageIndex=0;

	/// <summary>
	/// Gap between neighbouring pages; one page stride is pageWidth plus this.
	/// </summary>
	public  float pageMargin = 80f;
	float   pageWidth;
    /// <summary>
    /// Fraction of one page stride the row must pass beyond the current page before
    /// UpdateCurrentPage moves to the next one; Awake replaces it with the device setting.
    /// </summary>
    private float _margin = 0.25f;
	
	// Tabs
	public UITabContainer tabs;
	
	// The list of pages to show
	public List<UIVerticalPage> listOfPages = new List<UIVerticalPage>();
	
	// Some default sprite references
	public string gridTerrainIconSpriteName;

	/// <summary>
	/// Rest position the spring aims for, rebuilt by UpdateCurrentPage and adjusted for vertical
	/// overshoot in RestrictWithinBounds.
	/// </summary>
	private Vector3 snapTo = new Vector3();
	/// <summary>
	/// True from drag start until the moved transform has settled; RestrictWithinBounds does
	/// nothing while it is false.
	/// </summary>
	private bool bStabilizing = false;
	
	// Rubberband effect
	private enum DragMode
	{
		DRAGMODE_NONE,
		DRAGMODE_HORIZONTAL,
		DRAGMODE_VERTICAL,
	}

	private enum ScrollDirection
	{
		SCROLL_NONE,
		SCROLL_LEFT,
		SCROLL_RIGHT,
		SCROLL_UP,
		SCROLL_DOWN,
	}

	private struct DragStatrDesc
	{
		public DragMode dragMode;
		public ScrollDirection scrollDirection;
		public float dragCoefficient;
		private Vector3 _localOffset;
		public Vector3 localOffset
		{
			get { return _localOffset; }
			// Keeps only the axis of the current drag mode, so dragMode must be assigned before
			// the offset; in horizontal mode a diagonal swipe moves the row only in x.
			set
			{
				_localOffset = value;
				_localOffset.z = 0.0f;
				
				if (dragMode == DragMode.DRAGMODE_HORIZONTAL)
					_localOffset.y = 0.0f;
				if (dragMode == DragMode.DRAGMODE_VERTICAL)
					_localOffset.x = 0.0f;
			}
		}
		public Transform transToDrag;
	};

	private DragStatrDesc _dragDescription;
	private int _prevPageWhenDragStarts = 0;
	public Transform positionAdjuster;
	public float momentumAmount = 35f;
	public float momentumDamper = 9f;
	/// <summary>
	/// Direction of the latest OnDrag delta; the drag coefficients and page-change checks read this
	/// field, not the struct's scrollDirection.
	/// </summary>
	private ScrollDirection scrollDir = ScrollDirection.SCROLL_NONE;
	protected Vector3 targetPosition = new Vector3();
	protected bool bDraggingStarted = false;
	private GUIHelper.GUISpring spring;
	private GUIHelper.GUIMomentum momentum;

	public UIPagedController mainConroller;

	public event Action<bool> OnNewContentChangedEvent = (a) => { };

	/// <summary>
	/// Parents a page under the container at its slot, links the page back to this container, and
	/// subscribes to its new-content event so the combined flag can be raised again.
	/// </summary>
	private void AddPage(GameObject pageObject, int k)
	{
		Vector3 pos = Vector3.zero;
		pageObject.name = "page_" + k;
		pageObject.transform.parent = transform;
		pos = GetPositionForPage(k);
		pageObject.transform.localScale = Vector3.one;
		Usefull.SetLocalPosition(pageObject.transform, pos);
		UIVerticalPage verticalPage = pageObject.GetComponent<UIVerticalPage>();
		verticalPage.pageContainer = this;
		listOfPages.Add(verticalPage);
		verticalPage.OnNewContentAvailableEvent += OnNewContentStateChanged;
	}

	private Vector3 GetPositionForPage(int k)
	{
		// Page k sits k strides to the right, and the container moves left by the same amount to
		// show it: with width 800 and margin 80, page 2 is at x 1760.
		return new Vector3(k * (pageMargin + pageWidth), 0.0F, 0.0F);
	}

	public void LoadPagaes()
	{
		var inventoryLayoutData = Singleton.DataViewer.InventoryLayout.GetCurrentInventoryLayout();
		var pageRes = Resources.Load("Prefabs/GUI/GameUI/inventoryPage");
		var tabSpriteNames = new List<string>();
		int k = 0;
		// One item page is made per layout page, and tab sprite names are collected in the same
		// order so tab i matches page i.
		foreach(var page in inventoryLayoutData.Pages)
		{
			var pageObject = (GameObject)GameObject.Instantiate(pageRes);
			AddPage(pageObject, k);
			tabSpriteNames.Add(page.TabSpriteName);
			var itemPage = pageObject.GetComponent<UIItemPage>();
			itemPage.FillPage(page);
			++k;
		}

		// The terrain grid page is appended last, only when the level enables it and the grid
		// limit is non-zero; otherwise TerrainPageIdx stays 0.
		if (Singleton.DataViewer.LevelSettings.Get.ShowTerrainPage && Singleton.LevelManager.Data.GridTerrainContainter.Limit != 0)
		{
			var gridPageResource = Resources.Load("Prefabs/GUI/GameUI/gridTerrainPage");
			var gridPage = (GameObject) GameObject.Instantiate(gridPageResource);
			AddPage(gridPage, k);
			tabSpriteNames.Add(gridTerrainIconSpriteName);
			TerrainPageIdx = k;
			++k;
		}

		tabs.CreateTabs(tabSpriteNames, listOfPages);
		// Selects the clamped current page and its tab before any drag happens.
		UpdateCurrentPage();
	}

	private void OnNewContentStateChanged(bool newContentavaialble)
	{
		// The argument is ignored; the state is recomputed across all pages so listeners always
		// get the combined value.
		OnNewContentChangedEvent(HasNewContent);
	}

	public int TerrainPageIdx { get; private set; }

	public bool HasNewContent
	{
		get
		{
			// Tutorial creations never report new content.
			if (Singleton.ContentManager.Viewer.IsTutorialKey(Singleton.LevelManager.CreationID))
				return false;
			for (int i = 0; i < listOfPages.Count; ++i)
				if (listOfPages[i].HasNewContent)
					return true;
			return false;
		}
	}

	public float ContentsWidth
	{
		get
		{
			// Distance the row travels from the first page to the last; -ContentsWidth is the
			// leftmost rest x.
			return (listOfPages.Count - 1) * (pageWidth + pageMargin);
		}
	}

	public void Awake()
	{
		// The page width must be read before LoadPagaes, since page positions and strides depend
		// on it.
		pageWidth = Singleton.DataManager.DeviceConfigManager.Data.InventoryPageWidth;
		_margin = Singleton.DataManager.DeviceConfigManager.Data.MarginScrollToChangePage;
		targetPosition = transform.position;

		spring = new GUIHelper.GUISpring();
		spring.OnFinished = new GUIHelper.GUISpring.OnFinishedDelegate(OnSpringCompleted);

		momentum = new GUIHelper.GUIMomentum(5f, 20f);
		momentum.OnFinished = new GUIHelper.GUIMomentum.OnFinishedDelegate(OnMomentumCompleted);
		LoadPagaes();

		// Register to events
		Singleton.SiEventManager.RegisterEventHandler<GameUI.RequestShowInventoryPageEvent>(OnRequestShowPageEvent);
	}

	public void Start()
	{
		Usefull.SetLocalPosition(positionAdjuster, Singleton.DataManager.DeviceConfigManager.Viewer.GetPageCollectionAdjusterPosition());
        int i = 0;
        foreach (var page in listOfPages)
        {
            // Pages other than the current one start with their colliders off, so only the shown
            // page takes input.
            if (i != currentPageIndex)
            {
                page.EnableColliders(false);
            }
            i++;
        }
	}

	private void OnDestroy()
	{
		// Skipped when Singleton is not valid, so teardown does not touch the event manager.
		if (Singleton.IsValid)
			Singleton.SiEventManager.UnregisterEventHandler<GameUI.RequestShowInventoryPageEvent>(OnRequestShowPageEvent);
	}

	public void OnDragStart(bool bStart, bool bHorizontalDrag, Vector3 worldPos)
	{
		if (bStart)
		{
			bDraggingStarted = true;

			_prevPageWhenDragStarts = currentPageIndex;

			// A horizontal drag moves the whole row, a vertical drag moves only the shown page,
			// and the spring and momentum are bound to that same transform.
			if (bHorizontalDrag)
				_dragDescription.transToDrag = transform;
			else
				_dragDescription.transToDrag = mainConroller.currentVerticalPage.transform;
			spring.trans = _dragDescription.transToDrag;
			momentum._transform = _dragDescription.transToDrag;

			_dragDescription.dragMode = bHorizontalDrag ? DragMode.DRAGMODE_HORIZONTAL : DragMode.DRAGMODE_VERTICAL;
			_dragDescription.scrollDirection = ScrollDirection.SCROLL_NONE;
			// All pages are shown during the drag so neighbours are visible as the row slides, and
			// colliders are off so the drag does not click items.
			ShowPages(true);
			EnablePagesColliders(false);

			spring.Stop();
			momentum.Reset();

			bStabilizing = true;
		}
		else
		{
			bDraggingStarted = false;

			// On release, momentum carries on from the accumulated drag, and the page index and
			// bounds are checked at once.
			momentum.Start(_dragDescription.transToDrag);
			UpdateCurrentPage();

			RestrictWithinBounds();
		}
	}
	
	void Update()
	{
		momentum.Update();
		spring.Update();

		// Bounds are checked every frame while momentum runs, so an overshoot hands over to the
		// spring.
		if (momentum.IsActive)
			RestrictWithinBounds();
		if (momentum.IsActive || spring.IsActive || bDraggingStarted)
			UpdateCurrentPage();
	}

	private void ShowCurrentPage(bool bShow)
	{
		UIVerticalPage curPageItem = listOfPages[currentPageIndex];
		curPageItem.gameObject.SetActive(bShow);
	}

	private void ShowCurrentPageAndHideOther()
	{
		if (listOfPages.Count > 0)
		{
			for (var i = 0; i < listOfPages.Count; i++)
			{
				if (i == currentPageIndex)
					listOfPages[i].gameObject.SetActive(true);
				else
					listOfPages[i].gameObject.SetActive(false);
			}
		}
	}

	public void OnDrag(Vector3 worldPosition, Vector3 worldDelta, bool bVerticalOnly)
	{
		targetPosition = worldPosition;
	
		// Transforming both the delta and the origin and subtracting them cancels the translation,
		// leaving the delta as a local direction.
		Vector3 localOffset = _dragDescription.transToDrag.InverseTransformPoint(worldDelta);
		Vector3 originPoint = _dragDescription.transToDrag.InverseTransformPoint(Vector3.zero);
		_dragDescription.localOffset = localOffset - originPoint;
		// The rubberband coefficient below reads scrollDir from the previous OnDrag call, since
		// scrollDir is only updated at the end of this one.
		Vector3 curPos = _dragDescription.transToDrag.localPosition;
		
		// Check the dragging mode
		if (_dragDescription.dragMode == DragMode.DRAGMODE_HORIZONTAL)
			_dragDescription.dragCoefficient = CalculateHorizontalDragCoeffcieint(curPos);
		else if (_dragDescription.dragMode == DragMode.DRAGMODE_VERTICAL)
			_dragDescription.dragCoefficient = CalculateVerticalDragCoeffcieint(curPos);
		
		// multiply 
		curPos += _dragDescription.localOffset * _dragDescription.dragCoefficient;
		_dragDescription.transToDrag.localPosition = curPos;
		
		// Only vertical drags feed momentum, so a horizontal release relies on the spring alone.
		if (_dragDescription.dragMode == DragMode.DRAGMODE_VERTICAL)
			momentum.Accumulate(_dragDescription.dragCoefficient * _dragDescription.localOffset);
		
		// Calculate the scroll direction
		_dragDescription.scrollDirection = ScrollDirection.SCROLL_NONE;
		
		if (_dragDescription.dragMode == DragMode.DRAGMODE_HORIZONTAL)
			scrollDir = (worldDelta.x < 0.0f) ? UIPageContainer.ScrollDirection.SCROLL_LEFT : UIPageContainer.ScrollDirection.SCROLL_RIGHT;
		else if (_dragDescription.dragMode == DragMode.DRAGMODE_VERTICAL)
			scrollDir = (worldDelta.y < 0.0f) ? UIPageContainer.ScrollDirection.SCROLL_DOWN : UIPageContainer.ScrollDirection.SCROLL_UP;
	}

	private float CalculateVerticalDragCoeffcieint(Vector3 localPos)
	{
		float retValue = 1.0f;
		
		if (localPos.y > mainConroller.currentVerticalPage.upperLimit && scrollDir == ScrollDirection.SCROLL_UP)
		{
			float overContentVerticalPos = localPos.y - mainConroller.currentVerticalPage.upperLimit;
			
			// Resistance grows with the square root of the overshoot: the coefficient is 1 at the
			// limit and 0 once the page is 30% of its height past it.
			retValue = 1.0f - Mathf.Sqrt(overContentVerticalPos / (mainConroller.currentVerticalPage.PageHeight * 0.3f));
		}
		else if (localPos.y < 0.0f && scrollDir == ScrollDirection.SCROLL_DOWN)
			retValue = 1.0f - Mathf.Sqrt(-localPos.y / (mainConroller.currentVerticalPage.PageHeight * 0.3f));
		
		return retValue;
	}

	private float CalculateHorizontalDragCoeffcieint(Vector3 localPos)
	{
		float retValue = 1.0f;

		if (localPos.x > 0.0f && scrollDir == ScrollDirection.SCROLL_RIGHT)
		{
			float overContentHorizPos = localPos.x;
			// Same curve horizontally: with pageWidth 800, being 100 units past the first page
			// gives 1 - sqrt(100/400) = 0.5, so the row moves half as far as the finger.
			retValue = 1.0f - Mathf.Sqrt(overContentHorizPos / (pageWidth * 0.5f));
		}
		else if (localPos.x < -ContentsWidth  && scrollDir == ScrollDirection.SCROLL_LEFT)
		{
			float overContentHorizPos = -(localPos.x + ContentsWidth);
			retValue = 1.0f - Mathf.Sqrt(overContentHorizPos / ((pageWidth + pageMargin) * 0.5f));
		}

		return retValue;
	}


	private void UpdateCurrentPage()
	{
		float entirePageWidth = (pageWidth + pageMargin);

		int iPrevIndex = currentPageIndex;

		Vector3 localPos = transform.localPosition;
		// The index steps by at most one per call, once the row is more than _margin of a stride
		// past the current page in the scroll direction: with stride 880 and _margin 0.25, page 0
		// turns into page 1 when x drops below -220 while scrolling left.
		float lowerBoundary = -currentPageIndex * entirePageWidth - entirePageWidth * _margin;
		float upperBoundary = -currentPageIndex * entirePageWidth + entirePageWidth * _margin;
		if (lowerBoundary > localPos.x && scrollDir == ScrollDirection.SCROLL_LEFT)
			currentPageIndex++;
		else if (upperBoundary < localPos.x && scrollDir == ScrollDirection.SCROLL_RIGHT)
            currentPageIndex--;
		
		// Clamping keeps the index within the page list.
		if (currentPageIndex < 0) 
			currentPageIndex = 0; 
		else if (currentPageIndex >= listOfPages.Count) 
			currentPageIndex = listOfPages.Count - 1;
		
		// Set the new item pointer
		UIVerticalPage newItemPage = listOfPages[currentPageIndex];
		mainConroller.currentVerticalPage = newItemPage;

		snapTo = Vector3.zero;

		snapTo.x = -currentPageIndex * entirePageWidth;
		// In vertical mode the target keeps the page's own x, so the spring moves it only in y.
		if (_dragDescription.dragMode == DragMode.DRAGMODE_HORIZONTAL)
			snapTo.y = 0.0f;
		else
			snapTo.x =  mainConroller.currentVerticalPage.transform.localPosition.x;

		tabs.SetActiveTab(currentPageIndex);

		// Handle pages when movementends
		if (!bDraggingStarted && iPrevIndex != currentPageIndex)
			InvalidatePage();
	}

	private void InvalidatePage()
	{
		UIVerticalPage curPageItem = listOfPages[currentPageIndex];
		
		// Disable all other pages
		for (int i = 0; i < listOfPages.Count; i++)
		{
			if (i != currentPageIndex)
			{
				UIVerticalPage verticalPage = listOfPages[i];
				verticalPage.EnableColliders(false);
				verticalPage.IsCurrent = false;
                // Other pages are scrolled back to y 0, so they open at that position when shown
                // again.
                Vector3 pos = verticalPage.transform.localPosition;
				pos.y = 0f;
                verticalPage.transform.localPosition  = pos;
			}
		}	
		
		curPageItem.EnableColliders(true);
		curPageItem.IsCurrent = true;
		
		// Notify the system
		GameUI.InventoryModeEvent mode = GameUI.InventoryModeEvent.MODE_ITEMS;
		// Grid mode is chosen only when the page's exact runtime type is UIGridTerrainPage.
		if (listOfPages[currentPageIndex].GetType() == typeof(UIGridTerrainPage))
			mode = GameUI.InventoryModeEvent.MODE_GRID;

		Singleton.SiEventManager.RaiseSiEvent(mode);
	}

	private void OnMomentumCompleted()
	{
		RestrictWithinBounds();

		// Completion is left to the spring while it is still running, and skipped if a new drag
		// has begun.
		if (!spring.IsActive && !bDraggingStarted)
			MovementCompleted();
	}

	private void OnSpringCompleted()
	{
		momentum.Reset();
		MovementCompleted();
	}
	
	public void EnablePagesColliders(bool bEnableColliders)
	{
		if (listOfPages.Count > 0)
		{
			foreach(var page in listOfPages)
				page.EnableColliders(bEnableColliders);
		}
	}
	
	public void ShowPages(bool bShow)
	{
		if (listOfPages.Count > 0)
		{
			foreach(var page in listOfPages)
				page.gameObject.SetActive(bShow);
		}
	}
	
	private void RestrictWithinBounds()
	{
		// Runs only after release and before the transform has settled.
		if (bDraggingStarted == true)
			return;

		if (bStabilizing == false)
			return;

		if (_dragDescription.dragMode == DragMode.DRAGMODE_HORIZONTAL)
		{
			Vector3 pagePos = transform.localPosition;
			// Kind of hack? which is not working without it.
			if (Mathf.Abs(pagePos.x - snapTo.x) < 1.0f)
			{
				if (momentum.IsActive)
					momentum.Reset();
				if (spring.IsActive)
					spring.Stop();
				MovementCompleted();
				bStabilizing = false;
			}
			else
			{
				spring.Start(gameObject, snapTo, 190);
			}
		}

		if (_dragDescription.dragMode == DragMode.DRAGMODE_VERTICAL)
		{
			Vector3 verPagePos = _dragDescription.transToDrag.localPosition;
			
			if (Mathf.Abs(verPagePos.y - snapTo.y) < 1.0f)
			{
				if (momentum.IsActive)
					momentum.Reset();
				if (spring.IsActive)
					spring.Stop();
				MovementCompleted();
				bStabilizing = false;
			}
			else
			{
				Vector3 pagePosition = _dragDescription.transToDrag.localPosition;
				// A page scrolled below 0 springs back to 0 and one past upperLimit springs to
				// upperLimit; between those nothing is started, so momentum keeps scrolling.
				if (pagePosition.y < 0.0f)
				{
					snapTo.y = 0.0f;
					snapTo.x =  mainConroller.currentVerticalPage.transform.localPosition.x;
					spring.Start(mainConroller.currentVerticalPage.gameObject, snapTo, 190);
				}
				else
				{
					Vector3 curVerticalPos = _dragDescription.transToDrag.localPosition;
					if (curVerticalPos.y > mainConroller.currentVerticalPage.upperLimit)
					{
						snapTo.y = mainConroller.currentVerticalPage.upperLimit;
						snapTo.x =  mainConroller.currentVerticalPage.transform.localPosition.x;
						spring.Start(mainConroller.currentVerticalPage.gameObject, snapTo, 190);
					}
				}
			}
		}
	}

	public void OnRequestShowPageEvent(GameUI.RequestShowInventoryPageEvent evt)
	{
        int prevPageIdx = currentPageIndex;
		// The index is used as given, without clamping, so it must be a valid page index.
		currentPageIndex = evt.PageIndx;
		Vector3 newpos = transform.localPosition;
		
		float entirePageWidth = (pageWidth + pageMargin);
        newpos.x = -currentPageIndex * entirePageWidth;
		Usefull.SetLocalPosition(transform, newpos);
		
		mainConroller.currentVerticalPage = listOfPages[currentPageIndex];
		if (momentum.IsActive)
			momentum.Reset();
		if (spring.IsActive)
			spring.Stop();

		// Clearing bStabilizing stops RestrictWithinBounds from moving the row again until the
		// next drag.
		bStabilizing = false;
		
		InvalidatePage();
		ShowCurrentPageAndHideOther();
		tabs.SetActiveTab(evt.PageIndx);
        Singleton.SiEventManager.RaiseSiEvent(new GameUI.InventoryPageChangedEvent(currentPageIndex, prevPageIdx));
	}
	
	public void MovementCompleted()
	{
		ShowCurrentPageAndHideOther();
		InvalidatePage();
		// The reported previous index is the page when the last drag began, not the one before the
		// latest step.
		Singleton.SiEventManager.RaiseSiEvent(new GameUI.InventoryPageChangedEvent(currentPageIndex, _prevPageWhenDragStarts));
	}

	public void ScrollPageVertically(float y)
	{
		// Runs a one-step vertical drag, so the page moves by y and then momentum and bounds
		// settle it as after a real swipe.
		OnDragStart(true, false,Vector3.zero);
		OnDrag(Vector3.zero, new Vector3(0, y, 0), true);
		OnDragStart(false, false, Vector3.zero);
	}
}
