// Stand-in for NGUI: grids and tables that lay their children out in cells, and the list they sort with.
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		// The capacity starts at 8 and then doubles. NGUI's BetterList grows to at least 32 slots.
		if (size == buffer.Length)
			System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}

	/// <summary>A stable sort, so equal items keep their order.</summary>
	public void Sort(System.Comparison<T> comparer)
	{
		List<T> items = new List<T>(size);
		for (int i = 0; i < size; ++i)
			items.Add(buffer[i]);
		List<T> sorted = new List<T>(size);
		foreach (T item in items)
		{
			int at = sorted.Count;
			while (at > 0 && comparer(sorted[at - 1], item) > 0)
				--at;
			sorted.Insert(at, item);
		}
		for (int i = 0; i < size; ++i)
			buffer[i] = sorted[i];
	}
}

/// <summary>Places its children in cells of cellWidth x cellHeight, maxPerLine to a line, then calls onReposition.</summary>
public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly = false;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	public bool sorted = false;
	public OnReposition onReposition;

	protected bool mReposition = false;
	protected UIPanel mPanel;
	protected bool mInitDone = false;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void Start()
	{
		if (!mInitDone)
			Init();
		bool smooth = animateSmoothly;
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition)
			Reposition();
		enabled = false;
	}

	public static int SortByName(Transform a, Transform b)
	{
		return string.Compare(a.name, b.name);
	}

	public static int SortHorizontal(Transform a, Transform b)
	{
		return a.localPosition.x.CompareTo(b.localPosition.x);
	}

	public static int SortVertical(Transform a, Transform b)
	{
		return b.localPosition.y.CompareTo(a.localPosition.y);
	}

	/// <summary>Custom sorting: the children stay in their order unless a subclass says otherwise.</summary>
	protected virtual void Sort(BetterList<Transform> list)
	{
	}

	public virtual void Reposition()
	{
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}
		if (!mInitDone)
			Init();
		mReposition = false;

		BetterList<Transform> list = new BetterList<Transform>();
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(t.gameObject))
				list.Add(t);
		}
		if (sorting == Sorting.Alphabetic)
			list.Sort(SortByName);
		else if (sorting == Sorting.Horizontal)
			list.Sort(SortHorizontal);
		else if (sorting == Sorting.Vertical)
			list.Sort(SortVertical);
		else if (sorting == Sorting.Custom)
			Sort(list);

		int x = 0;
		int y = 0;
		int maxX = 0;
		int maxY = 0;
		Vector3[] positions = new Vector3[list.size];
		for (int i = 0; i < list.size; ++i)
		{
			float depth = list[i].localPosition.z;
			positions[i] = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		Vector2 shift = Vector2.zero;
		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			if (arrangement == Arrangement.Horizontal)
			{
				shift.x = Mathf.Lerp(0f, maxX * cellWidth, po.x);
				shift.y = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
			}
			else
			{
				shift.x = Mathf.Lerp(0f, maxY * cellWidth, po.x);
				shift.y = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
			}
		}

		for (int i = 0; i < list.size; ++i)
		{
			Vector3 pos = positions[i];
			pos.x -= shift.x;
			pos.y -= shift.y;
			if (animateSmoothly && Application.isPlaying)
				SpringPosition.Begin(list[i].gameObject, pos, 15f).updateScrollView = true;
			else
				list[i].localPosition = pos;
		}

		if (keepWithinPanel && mPanel != null)
			mPanel.ConstrainTargetToBounds(myTrans, true);
		if (onReposition != null)
			onReposition();
	}
}

/// <summary>Places its children in rows of `columns`, each cell as large as the widgets it holds, then calls onReposition.</summary>
public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public int columns = 1;
	public OnReposition onReposition;

	bool mReposition = false;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void LateUpdate()
	{
		if (mReposition)
			Reposition();
		enabled = false;
	}

	/// <summary>
	/// Children are placed in hierarchy order with no padding, filling rows left to right and then
	/// moving down. NGUI's table also offers sorting, padding, an upward direction and a choice to
	/// keep inactive children, and this one has none of them.
	/// </summary>
	public void Reposition()
	{
		mReposition = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (NGUITools.GetActive(t.gameObject))
				children.Add(t);
		}
		int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
		int rows = (children.Count + cols - 1) / cols;
		Bounds[] bounds = new Bounds[children.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < children.Count; ++i)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < children.Count; ++c)
			{
				int i = r * cols + c;
				Transform t = children[i];
				Vector3 pos = t.localPosition;
				pos.x = x - bounds[i].min.x;
				pos.y = -y - bounds[i].max.y;
				t.localPosition = pos;
				x += colWidth[c];
			}
			y += rowHeight[r];
		}
		if (onReposition != null)
			onReposition();
	}
}
