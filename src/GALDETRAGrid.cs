/*
 * Limits the children of an NGUI grid inside a scroll panel to those near the clipped view, and
 * drives a custom scroll bar from the visible range. Assigning MChildren reads the cell height and
 * per-line count from the sibling UIGrid and caches the parent panel and scroll view. It then
 * sizes the bar and schedules the first WrapContent one second later. OnMove becomes the panel's
 * clip-move handler only if none was set, so that each panel move reruns WrapContent. WrapContent
 * toggles children and moves the bar to match the block of active children.
 */
using UnityEngine;
using System.Collections.Generic;


public class GALDETRAGrid : MonoBehaviour
{
	public GALDETRAScrollBar galdetraScrollBar;
	public bool cullContent = true;
	private float cellHeight = 170f;
	private Transform mTrans;
	private UIPanel mPanel;
	private UIScrollView mScroll;
	private List<GameObject> mChildren;
	private int refreshBeginIndex;

	private int maxPerLine;
	private int displayLines;

	private int totalLines;
	void Start()
	{
		 
	}

	bool isSpring = false;
	float springPosition;
 

	public List<GameObject> MChildren {
		set{
			mChildren = value; 
			if (value != null)
			{
				CacheScrollView ();
				// The first wrap runs one second after the children are assigned, not at once.
				Invoke("WrapContentAfterLoadDate", 1.0f);
			}
		}
	}

	public int RefreshBeginIndex {
		get{
			return refreshBeginIndex;
		}
	}

	void WrapContentAfterLoadDate()
	{
		WrapContent ();
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }
 
	protected bool CacheScrollView ()
	{
		cellHeight = gameObject.GetComponent<UIGrid> ().cellHeight;
		maxPerLine = gameObject.GetComponent<UIGrid> ().maxPerLine;

		mTrans = transform;
		GameObject mPanelObject = this.transform.parent.gameObject;
		mPanel = mPanelObject.GetComponent<UIPanel>();
		if(mPanel.onClipMove == null) {
			mPanel.onClipMove = OnMove;
		}
		mScroll = mPanelObject.GetComponent<UIScrollView>();

		// Example: 10 children at 3 per line gives ceil(3.33) = 4 total lines.
		totalLines = (int)System.Math.Ceiling(mChildren.Count / (float)maxPerLine);
		// Example: a clip height of 500 with a cell height of 170 gives ceil(2.94) = 3 display
		// lines. The bar size then becomes 3/4 = 0.75.
		displayLines = (int)System.Math.Ceiling(mPanel.baseClipRegion.w / cellHeight);

		if (galdetraScrollBar != null) {
			galdetraScrollBar.SetMSrollBarSize ((float)displayLines / totalLines);	
		}

		if (mScroll == null)
			return false;
		return true;
	}

	public void WrapContent ()
	{
		if (mChildren == null)
			return;
		float extents = cellHeight * mChildren.Count * 0.5f;
		Vector3[] corners = mPanel.worldCorners;

		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = corners[i];
			v = mTrans.InverseTransformPoint(v);
			corners[i] = v;
		}

		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		// The band reaches one cell past the bottom and top corners, so rows that are only partly
		// in view stay active.
		float min = corners[0].y - cellHeight;
		float max = corners[2].y + cellHeight;
		bool beginFlag = false;
		for (int i = 0,imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i].transform;
			float distance = t.localPosition.y - center.y;
 
			if (cullContent)
			{
				distance += mPanel.clipOffset.y - mTrans.localPosition.y;

				// A child that is being pressed keeps its current state, so a touch in progress
				// does not lose its object.
				if (!UICamera.IsPressed(t.gameObject)) 
					NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
			}
			if (NGUITools.GetActive(t.gameObject))
			{
				if (!beginFlag) {
					refreshBeginIndex = i;
				}
				beginFlag = true;
			}
			else
			{
				if (beginFlag)
				{
					beginFlag = false;
					if (galdetraScrollBar != null) {
						// 偏移行
						// 剩余行
						int remainLine = (int)((i-1) / (float)maxPerLine);
 
						// Worked case: total 4 and display 3. Here remainLine 3 > 2 gives 0, but
						// display 3 > 2 then tests 3 > 3, which gives 3. The bar position is then
						// (3 - 3) / 4 = 0.
						int offsetLine = remainLine> totalLines*0.5f ? 0 : displayLines;

						if (displayLines > totalLines*0.5f) {
							offsetLine = remainLine > displayLines ? 0 : displayLines;
						}
						 
						galdetraScrollBar.SetMScrollBarPosition ((remainLine-offsetLine) / (float)totalLines);
					}
				}
			}
		}
	 
		// If the last child is still active when the loop ends, the visible block reaches the end
		// of the list, so the bar goes to its end.
		if (beginFlag)
		{
			beginFlag = false;
			if (galdetraScrollBar != null) {
				 galdetraScrollBar.SetMScrollBarPosition (1);
			}
		}

	}
}
