using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out active children in cells. Children are sorted by name if requested, then aligned left,
/// centered or right.
/// </summary>
[ExecuteInEditMode] 
[AddComponentMenu("NGUI/Interaction/Grid")]
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}
	
	public enum Align
	{
		LEFT,
		CENTER,
		RIGHT,
	};
	
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	
	public Align Alignment;    
	public Arrangement arrangement;
	public int maxPerLine;

	public bool repositionNow = false;
	public bool sorted = false;				// Whether the children will be sorted alphabetically prior to repositioning
	
	bool mStarted = false;

	// Use this for initialization
	void Start () 
	{
		mStarted = true;
		Reposition();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
	
	public static int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }
	
	public void Reposition()
	{
		// Before Start, the call is deferred by setting repositionNow, so Update runs it once the
		// grid has started.
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		
		Transform tf = transform;
		int x = 0;
		int y = 0;
		Vector3 startPos = Vector3.zero;
		
		List<Transform> childs = new List<Transform>();

		for( int i = 0; i < tf.childCount; i++ )
		{
			Transform child = tf.GetChild(i);
			if (child == null)
				continue;
			if (!child.gameObject.activeSelf && hideInactive)
				continue;
			
			childs.Add(child);
		}
		
		if (sorted)
			childs.Sort(SortByName);
		
		// Cells in the first line: all children when maxPerLine is 0 or less.
		int lineCells = maxPerLine > 0 ? Mathf.Min(childs.Count, maxPerLine) : childs.Count;
		if( Alignment == Align.CENTER)
		{			
			if( arrangement == Arrangement.Horizontal )
			{
				// Centering uses the first line's cells. For example, 3 children 200 wide start
				// at -200, so they sit at -200, 0 and 200.
				startPos.x = -(cellWidth) * lineCells / 2 + cellWidth / 2;					
			}
			else
			{					
				// The same for a column, which runs downward from the top cell.
				startPos.y = cellHeight * lineCells / 2 - cellHeight / 2;
			}
		}
		else if( Alignment == Align.RIGHT)
		{
			if( arrangement == Arrangement.Horizontal )
			{
				startPos.x = -(cellWidth) *  lineCells  + cellWidth;					
			}
			else
			{					
				startPos.y = cellHeight * lineCells - cellHeight;
			}
		}
	
	
		for (int i = 0, imax = childs.Count; i < imax; ++i)
		{
			Transform t = childs[i];
			if (!t.gameObject.activeSelf && hideInactive)
				continue;
			
			float depth = t.localPosition.z;

			// Horizontal arrangement puts the running index y on the x axis and the line index x
			// on the y axis. Vertical arrangement swaps them.
			Vector3 pos = startPos + ( arrangement != Arrangement.Horizontal ? //is Vertical?
				new Vector3(cellWidth*x, -cellHeight*y, depth):
				new Vector3(cellWidth*y, -cellHeight*x, depth) );
						
			Usefull.SetLocalPosition(t, pos);

			// When maxPerLine is 0 or less, everything stays in one line and never wraps.
			if (++y >= maxPerLine && maxPerLine > 0)
			{
				y = 0;
				x++;
			}
		}
	}
}
