// Plain stand-ins for NGUI's UIScrollView (content under a clipped panel, moved by drags, scroll bars
// or drag amounts), UIDragScrollView (passes presses and drags on an item to its scroll view) and
// SpringPanel (eases a panel to a target position).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	UIPanel mPanel;
	bool mPressed;
	bool mIgnoreCallbacks;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	public bool isDragging { get { return mPressed; } }

	/// <summary>Drags move the content directly here, so nothing keeps moving after a drag.</summary>
	public Vector3 currentMomentum { get { return Vector3.zero; } }

	bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }

	bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
		UpdateScrollbars();
	}

	/// <summary>The content's rectangle in the panel's space.</summary>
	bool GetBounds(out Vector3 min, out Vector3 max)
	{
		return UIBounds.Relative(panel.transform, transform, out min, out max);
	}

	/// <summary>The view's rectangle in the panel's space.</summary>
	void GetView(out Vector2 min, out Vector2 max)
	{
		panel.LocalRect(out min, out max);
	}

	/// <summary>Moves the content and the clip rectangle against each other: the content shifts by `relative`.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
	}

	/// <summary>Scrolls so the view stands at the given fractions of the content: x 0 = left edge,
	/// 1 = right edge; y 0 = top edge, 1 = bottom edge.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector3 bmin, bmax;
		if (!GetBounds(out bmin, out bmax)) return;
		Vector2 vmin, vmax;
		GetView(out vmin, out vmax);
		Vector2 size = vmax - vmin;
		Vector2 center = (vmin + vmax) * 0.5f;
		Vector2 target = center;
		if (canMoveHorizontally) target.x = bmin.x + x * ((bmax.x - bmin.x) - size.x) + size.x * 0.5f;
		if (canMoveVertically) target.y = bmax.y - y * ((bmax.y - bmin.y) - size.y) - size.y * 0.5f;
		Vector2 d = target - center;
		if (d.x != 0f || d.y != 0f) MoveRelative(new Vector3(-d.x, -d.y, 0f));
		if (updateScrollbars) UpdateScrollbars();
	}

	/// <summary>Scrolls back to the content's start, as the content pivot gives it.</summary>
	public void ResetPosition()
	{
		Vector2 pv = UIWidget.PivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		UpdateScrollbars();
	}

	/// <summary>Sets the scroll bars to where the view stands in the content.</summary>
	internal void UpdateScrollbars()
	{
		Vector3 bmin, bmax;
		if (!GetBounds(out bmin, out bmax)) return;
		Vector2 vmin, vmax;
		GetView(out vmin, out vmax);
		mIgnoreCallbacks = true;
		try
		{
			Bar(horizontalScrollBar, bmax.x - bmin.x, vmax.x - vmin.x, vmin.x - bmin.x);
			Bar(verticalScrollBar, bmax.y - bmin.y, vmax.y - vmin.y, bmax.y - vmax.y);
		}
		finally { mIgnoreCallbacks = false; }
	}

	static void Bar(UIProgressBar bar, float content, float view, float scrolled)
	{
		if (bar == null) return;
		float hidden = content - view;
		bar.value = hidden > 0f ? scrolled / hidden : 0f;
		var sb = bar as UIScrollBar;
		if (sb != null) sb.barSize = content > 0f ? Mathf.Clamp01(view / content) : 1f;
	}

	void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		mIgnoreCallbacks = true;
		try { SetDragAmount(x, y, false); }
		finally { mIgnoreCallbacks = false; }
	}

	/// <summary>A press on the content starts or ends a drag; at its end a centring child recentres.</summary>
	public void Press(bool pressed)
	{
		if (!enabled) return;
		mPressed = pressed;
		if (!pressed)
		{
			var center = GetComponentInChildren<UICenterOnChild>();
			if (center != null && center.enabled) center.Recenter();
		}
	}

	/// <summary>Moves the content by a drag, along the directions it may move in.</summary>
	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		var d = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		if (movement == Movement.Custom) d = new Vector3(d.x * customMovement.x, d.y * customMovement.y, 0f);
		MoveRelative(d);
		UpdateScrollbars();
	}
}

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScrollView;

	/// <summary>The scroll view that presses and drags go to; the nearest one above unless set.</summary>
	public UIScrollView scrollView
	{
		get { if (mScrollView == null) mScrollView = GetComponentInParent<UIScrollView>(); return mScrollView; }
		set { mScrollView = value; }
	}

	void OnPress(bool pressed)
	{
		if (enabled && scrollView != null) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null) scrollView.Drag(delta);
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	internal float strength = 10f;
	[System.NonSerialized] public OnFinished onFinished;

	UIPanel mPanel;

	void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		float t = 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime);
		Vector3 after = Vector3.Lerp(before, target, t);
		bool arrived = (after - target).sqrMagnitude < 0.0001f;
		if (arrived) after = target;
		Vector3 d = after - before;
		transform.localPosition = after;
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			mPanel.clipOffset = new Vector2(co.x - d.x, co.y - d.y);
		}
		var sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars();
		if (arrived)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	/// <summary>Starts easing the object's panel toward the local position.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
