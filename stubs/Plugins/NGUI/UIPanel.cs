// Stand-in for NGUI: panels (depth, alpha, clip region and offset), the UI root, scroll views and springs.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;

	[SerializeField] int mDepth = 0;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>Centre (x, y) and size (z, w) of the clip region, before the offset.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>Moving it scrolls what the panel shows; onClipMove hears each change.</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value)
				return;
			mClipOffset = value;
			if (onClipMove != null)
				onClipMove(this);
		}
	}

	/// <summary>The clip region with its offset applied; a panel that does not clip shows the screen.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			float w = mClipRange.z > 0f ? mClipRange.z : Screen.width;
			float h = mClipRange.w > 0f ? mClipRange.w : Screen.height;
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, w, h);
		}
	}

	public float width
	{
		get { return finalClipRegion.z; }
	}

	public float height
	{
		get { return finalClipRegion.w; }
	}

	/// <summary>Bottom-left, top-left, top-right and bottom-right corners of the clip region in world space.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f;
			float y0 = cr.y - cr.w * 0.5f;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f))
			};
		}
	}

	/// <summary>How far content spanning min..max (panel space) must move to sit inside the clip region.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float x = ConstrainAxis(min.x, max.x, cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f, true);
		float y = ConstrainAxis(min.y, max.y, cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f, false);
		return new Vector3(x, y, 0f);
	}

	// Content smaller than the view stays inside it; larger content covers it, kept to the left or the top.
	static float ConstrainAxis(float min, float max, float viewMin, float viewMax, bool keepLow)
	{
		if (max - min <= viewMax - viewMin)
		{
			if (min < viewMin)
				return viewMin - min;
			if (max > viewMax)
				return viewMax - max;
			return 0f;
		}
		if (keepLow)
		{
			if (min > viewMin)
				return viewMin - min;
			if (max < viewMax)
				return viewMax - max;
			return 0f;
		}
		if (max < viewMax)
			return viewMax - max;
		if (min > viewMin)
			return viewMin - min;
		return 0f;
	}

	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, target);
		Vector3 offset = CalculateConstrainOffset(b.min, b.max);
		if (offset.sqrMagnitude <= 0f)
			return false;
		if (immediate)
			target.localPosition += offset;
		else
			SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
		return true;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 1136;

	public int activeHeight
	{
		get { return manualHeight; }
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring
	}

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool disableDragIfFits = false;
	public OnDragNotification onDragFinished;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
				mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>No finger drags here; taps only.</summary>
	public bool isDragging
	{
		get { return false; }
	}

	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	bool canMoveHorizontally
	{
		get { return movement != Movement.Vertical; }
	}

	bool canMoveVertically
	{
		get { return movement != Movement.Horizontal; }
	}

	/// <summary>Moves the content: the panel moves and its clip offset moves back, so the view stays put.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal || !canMoveHorizontally)
			constraint.x = 0f;
		if (!vertical || !canMoveVertically)
			constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f)
			return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			SpringPanel.Begin(panel.gameObject, transform.localPosition + constraint, 13f);
		else
			MoveRelative(constraint);
		return true;
	}

	/// <summary>Puts the start of the content (its left or top edge) at the start of the view.</summary>
	public void ResetPosition()
	{
		SpringPanel sp = NGUITools.FindComponent<SpringPanel>(gameObject);
		if (sp != null)
			sp.enabled = false;
		Bounds b = bounds;
		if (b.size == Vector3.zero)
			return;
		Vector4 cr = panel.finalClipRegion;
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally)
			offset.x = (cr.x - cr.z * 0.5f) - b.min.x;
		if (canMoveVertically)
			offset.y = (cr.y + cr.w * 0.5f) - b.max.y;
		MoveRelative(offset);
	}

	/// <summary>The scroll bars are not linked to the view here; there is nothing to update.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
	}
}

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScroll;

	public UIScrollView scrollView
	{
		get
		{
			if (mScroll == null)
				mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
			return mScroll;
		}
		set { mScroll = value; }
	}
}

/// <summary>Moves a panel towards its target each frame, shifting the clip offset back so the content scrolls.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(go);
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		if (mPanel == null)
			mPanel = NGUITools.FindComponent<UIPanel>(gameObject);
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, NGUIMath.SpringLerp(strength, Time.deltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
			after = target;
		t.localPosition = after;
		if (mPanel != null)
		{
			Vector3 moved = after - before;
			Vector2 co = mPanel.clipOffset;
			co.x -= moved.x;
			co.y -= moved.y;
			mPanel.clipOffset = co;
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				current = this;
				onFinished();
				current = null;
			}
		}
	}
}

/// <summary>Moves an object towards its target position each frame.</summary>
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPosition current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool updateScrollView = false;
	public OnFinished onFinished;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = NGUITools.AddMissingComponent<SpringPosition>(go);
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 pos = Vector3.Lerp(t.localPosition, target, NGUIMath.SpringLerp(strength, Time.deltaTime));
		bool done = (pos - target).sqrMagnitude < 0.01f;
		if (done)
			pos = target;
		t.localPosition = pos;
		if (updateScrollView)
		{
			UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
			if (sv != null)
				sv.UpdateScrollbars(true);
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				current = this;
				onFinished();
				current = null;
			}
		}
	}
}

/// <summary>Springs the parent panel so that the child nearest the centre of its view is centred.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	void OnEnable()
	{
		Recenter();
	}

	public void Recenter()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null)
			return;
		Transform pt = panel.transform;
		Vector4 cr = panel.finalClipRegion;
		Vector3 center = new Vector3(cr.x, cr.y, 0f);
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy)
				continue;
			Vector3 local = pt.InverseTransformPoint(t.position);
			float dist = (local - center).sqrMagnitude;
			if (dist < min)
			{
				min = dist;
				closest = t;
			}
		}
		if (closest != null)
			CenterOn(closest, panel);
	}

	void CenterOn(Transform target, UIPanel panel)
	{
		Transform pt = panel.transform;
		Vector4 cr = panel.finalClipRegion;
		Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(cr.x, cr.y, 0f);
		UIScrollView sv = NGUITools.FindComponent<UIScrollView>(panel.gameObject);
		if (sv != null && sv.movement == UIScrollView.Movement.Horizontal)
			offset.y = 0f;
		else if (sv != null && sv.movement == UIScrollView.Movement.Vertical)
			offset.x = 0f;
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}

/// <summary>Lays its children out a fixed distance apart along the scroll view's axis, hands each to onInitializeItem, and hides those out of view.</summary>
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public bool cullContent = true;
	public OnInitializeItem onInitializeItem;

	void Start()
	{
		SortBasedOnScrollMovement();
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel != null)
			panel.onClipMove += OnMove;
	}

	void OnMove(UIPanel panel)
	{
		WrapContent();
	}

	public void SortBasedOnScrollMovement()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		bool horizontal = sv == null || sv.movement == UIScrollView.Movement.Horizontal;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
			children.Add(transform.GetChild(i));
		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			if (onInitializeItem != null)
				onInitializeItem(t.gameObject, i, horizontal ? i : -i);
		}
		WrapContent();
	}

	public void WrapContent()
	{
		if (!cullContent)
			return;
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null)
			return;
		Vector3[] corners = panel.worldCorners;
		Vector3 min = transform.InverseTransformPoint(corners[0]);
		Vector3 max = transform.InverseTransformPoint(corners[2]);
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			Vector3 p = t.localPosition;
			bool visible = p.x > min.x - itemSize && p.x < max.x + itemSize && p.y > min.y - itemSize && p.y < max.y + itemSize;
			NGUITools.SetActive(t.gameObject, visible, false);
		}
	}
}
