// Stand-in for NGUI: progress bars, sliders and scroll bars keep a value in 0..1 and tell onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom
	}

	public static UIProgressBar current;

	public FillDirection fillDirection = FillDirection.LeftToRight;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;
	protected UIWidget mFG;
	protected bool mIsDirty = false;
	bool mStarted = false;

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
				return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value)
				return;
			mIsDirty = true;
			ForceUpdate();
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	public bool isHorizontal
	{
		get { return fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft; }
	}

	public bool isInverted
	{
		get { return fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom; }
	}

	void Start()
	{
		if (mStarted)
			return;
		mStarted = true;
		OnStart();
	}

	protected virtual void OnStart()
	{
	}

	/// <summary>Shows the value on the foreground: a filled sprite's fill amount follows it.</summary>
	public virtual void ForceUpdate()
	{
		mIsDirty = false;
		// Only a Filled sprite foreground follows the value here; NGUI's ForceUpdate also resizes
		// other foregrounds through their draw region and moves the thumb.
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
			sprite.fillAmount = isInverted ? 1f - value : value;
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{}
