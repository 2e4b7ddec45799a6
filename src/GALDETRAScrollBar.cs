/*
 * Scroll bar whose size and position are set directly by callers, not by a scroll view. OnStart
 * and ForceUpdate are emptied, so the foreground region changes only through the two setters.
 */
using UnityEngine;

public class GALDETRAScrollBar : UIScrollBar {

	private float mScrollBarSize;
	private float mScrollBarPosition;

	public void SetMSrollBarSize(float scSize)
	{
		mScrollBarSize = scSize;

		// A size of 1 or more means that every line fits, so the bar is hidden.
		if(scSize >= 1) {
			this.gameObject.SetActive(false);
		} else {
			this.gameObject.SetActive(true);
		}
		UpdateScrollBarPostion ();
	}

	public void SetMScrollBarPosition(float scPositon)
	{
		mScrollBarPosition = Mathf.Clamp01(scPositon);
		UpdateScrollBarPostion ();
	}

	override protected void OnStart () {}

	void UpdateScrollBarPostion()
	{
		if (mFG != null)
		{
			mIsDirty = false;

			// Example: size 0.75 gives a half of 0.375. Position 0 puts the midpoint at 0.375, so
			// the region runs from 0 to 0.75.
			float size = Mathf.Clamp01(mScrollBarSize) * 0.5f;
			float midPoint = Mathf.Lerp(size, 1f - size, mScrollBarPosition);
			float start = midPoint - size;
			float end = midPoint + size;

			if (isHorizontal)
			{
				mFG.drawRegion = isInverted ?
					new Vector4(1f - end, 0f, 1f - start, 1f) :
					new Vector4(start, 0f, end, 1f);
			}
			else
			{
				mFG.drawRegion = isInverted ?
					new Vector4(0f, 1f - end, 1f, 1f - start) :
					new Vector4(0f, start, 1f, end);
			}
		}
	}

	override public void ForceUpdate() { }
}
