// Plain stand-ins for NGUI's UIGrid (children placed in fixed-size cells, in rows or columns),
// UITable (children placed by their own sizes) and UIWrapContent (a few children reused endlessly
// as a scroll view moves, each renumbered through onInitializeItem).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Cells per row (or column when vertical); 0 puts all in one line.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;
	[NonSerialized] public OnReposition onReposition;
	[NonSerialized] public Comparison<Transform> onCustomSort;

	bool mReposition;

	/// <summary>Set to have the grid laid out again in the next frame.</summary>
	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	void Start() { Reposition(); }

	void Update()
	{
		if (mReposition) Reposition();
	}

	/// <summary>The children to lay out, in the grid's order.</summary>
	public BetterList<Transform> GetChildList()
	{
		var list = new BetterList<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	public Transform GetChild(int index)
	{
		var list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	/// <summary>Puts each child in its cell, the first at the grid's pivot corner, then runs onReposition.</summary>
	public void Reposition()
	{
		mReposition = false;
		var list = GetChildList();
		int lines = 0, across = 0;
		for (int i = 0; i < list.Count; i++)
		{
			int a = maxPerLine > 0 ? i % maxPerLine : i;
			int b = maxPerLine > 0 ? i / maxPerLine : 0;
			across = Mathf.Max(across, a);
			lines = Mathf.Max(lines, b);
			float x = arrangement == Arrangement.Horizontal ? a * cellWidth : b * cellWidth;
			float y = arrangement == Arrangement.Horizontal ? -b * cellHeight : -a * cellHeight;
			list[i].localPosition = new Vector3(x, y, list[i].localPosition.z);
		}
		if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
		{
			Vector2 po = UIWidget.PivotOffset(pivot);
			float maxX = (arrangement == Arrangement.Horizontal ? across : lines) * cellWidth;
			float maxY = (arrangement == Arrangement.Horizontal ? lines : across) * cellHeight;
			Vector3 shift = new Vector3(-po.x * maxX, (1f - po.y) * maxY, 0f);
			foreach (var t in list) t.localPosition += shift;
		}
		if (onReposition != null) onReposition();
	}
}

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	/// <summary>Children per row; 0 puts all in one row.</summary>
	public int columns = 0;
	public bool hideInactive = true;
	[NonSerialized] public OnReposition onReposition;

	bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	void Start() { Reposition(); }

	void Update()
	{
		if (mReposition) Reposition();
	}

	/// <summary>Places the children in rows, each column as wide and each row as tall as its largest child.</summary>
	public void Reposition()
	{
		mReposition = false;
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		int cols = columns > 0 ? columns : Mathf.Max(list.Count, 1);
		int rows = (list.Count + cols - 1) / cols;
		var mins = new Vector3[list.Count];
		var maxs = new Vector3[list.Count];
		var colWidth = new float[cols];
		var rowHeight = new float[rows];
		for (int i = 0; i < list.Count; i++)
		{
			if (!UIBounds.Relative(list[i], list[i], out mins[i], out maxs[i])) mins[i] = maxs[i] = Vector3.zero;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], maxs[i].x - mins[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], maxs[i].y - mins[i].y);
		}
		float y = 0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; c++)
			{
				int i = r * cols + c;
				list[i].localPosition = new Vector3(x - mins[i].x, -y - maxs[i].y, list[i].localPosition.z);
				x += colWidth[c];
			}
			y += rowHeight[r];
		}
		if (onReposition != null) onReposition();
	}
}

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	[NonSerialized] public OnInitializeItem onInitializeItem;

	readonly List<Transform> mChildren = new List<Transform>();
	Vector2 mLastClipOffset;

	bool horizontal
	{
		get { var sv = GetComponentInParent<UIScrollView>(); return sv == null || sv.movement != UIScrollView.Movement.Vertical; }
	}

	void Update()
	{
		var panel = GetComponentInParent<UIPanel>();
		if (panel != null && panel.clipOffset != mLastClipOffset) WrapContent();
	}

	/// <summary>Lines the children up one item apart in the order they stand along the scroll direction.</summary>
	public void SortBasedOnScrollMovement()
	{
		mChildren.Clear();
		for (int i = 0; i < transform.childCount; i++) mChildren.Add(transform.GetChild(i));
		bool h = horizontal;
		if (h) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; i++)
		{
			var t = mChildren[i];
			t.localPosition = h ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	/// <summary>Moves each child that has left the view by more than half the row to the far end.</summary>
	public void WrapContent()
	{
		var panel = GetComponentInParent<UIPanel>();
		if (panel == null || mChildren.Count == 0) return;
		mLastClipOffset = panel.clipOffset;
		Vector2 vmin, vmax;
		panel.LocalRect(out vmin, out vmax);
		Vector3 center = transform.InverseTransformPoint(panel.transform.TransformPoint((Vector3)((vmin + vmax) * 0.5f)));
		float extents = itemSize * mChildren.Count * 0.5f;
		bool h = horizontal;
		for (int i = 0; i < mChildren.Count; i++)
		{
			var t = mChildren[i];
			if (t == null) continue;
			Vector3 p = t.localPosition;
			float dist = h ? p.x - center.x : p.y - center.y;
			if (dist < -extents || dist > extents)
			{
				float move = dist < -extents ? extents * 2f : -extents * 2f;
				if (h) p.x += move; else p.y += move;
				t.localPosition = p;
				UpdateItem(t, i);
			}
		}
	}

	void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		Vector3 p = item.localPosition;
		int realIndex = horizontal ? Mathf.RoundToInt(p.x / itemSize) : Mathf.RoundToInt(-p.y / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}
}
