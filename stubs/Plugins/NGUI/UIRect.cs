// Plain stand-in for NGUI's UIRect: the base of widgets and panels, with an alpha and the four
// anchors that tie a rectangle's edges to another object's rectangle.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// Anchors are set up by code here, not copied with the object.

	/// <summary>One edge's anchor: a point between the target's low (0) and high (1) edge, plus pixels.</summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}
	}

	[System.NonSerialized] public AnchorPoint leftAnchor = new AnchorPoint(0f);
	[System.NonSerialized] public AnchorPoint rightAnchor = new AnchorPoint(1f);
	[System.NonSerialized] public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	[System.NonSerialized] public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	/// <summary>The nearest UIRect above this one; in blank scene content, where none encloses it, the rect itself.</summary>
	public UIRect parent
	{
		get
		{
			var p = transform.parent;
			return (p == null ? null : p.GetComponentInParent<UIRect>()) ?? this;
		}
	}

	/// <summary>The rectangle's corners (min, max) in its own transform's space.</summary>
	internal abstract void LocalRect(out Vector2 min, out Vector2 max);

	/// <summary>Moves and sizes the rectangle so that its edges sit where the anchors say.</summary>
	internal virtual void ApplyEdges(float left, float bottom, float right, float top) { }

	bool isAnchored { get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; } }

	/// <summary>Anchors every edge to the target's matching edge.</summary>
	public void SetAnchor(GameObject go)
	{
		SetAnchor(go, 0, 0, 0, 0);
	}

	/// <summary>Anchors every edge to the target's matching edge, moved by the given pixels.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		var t = go == null ? null : go.transform;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		UpdateAnchors();
	}

	/// <summary>Nothing is cached between updates here, so resetting only re-applies the anchors.</summary>
	public void ResetAnchors()
	{
		UpdateAnchors();
	}

	public void UpdateAnchors()
	{
		if (!isAnchored) return;
		var parent = transform.parent;
		Vector2 min, max;
		LocalRect(out min, out max);
		Vector3 p = transform.localPosition;
		float left = p.x + min.x, right = p.x + max.x, bottom = p.y + min.y, top = p.y + max.y;
		left = Edge(leftAnchor, parent, true, left);
		right = Edge(rightAnchor, parent, true, right);
		bottom = Edge(bottomAnchor, parent, false, bottom);
		top = Edge(topAnchor, parent, false, top);
		ApplyEdges(left, bottom, right, top);
	}

	static float Edge(AnchorPoint a, Transform parent, bool horizontal, float current)
	{
		if (a.target == null) return current;
		Vector2 tmin, tmax;
		TargetRect(a.target, out tmin, out tmax);
		Vector3 lo = a.target.TransformPoint(new Vector3(tmin.x, tmin.y, 0f));
		Vector3 hi = a.target.TransformPoint(new Vector3(tmax.x, tmax.y, 0f));
		if (parent != null) { lo = parent.InverseTransformPoint(lo); hi = parent.InverseTransformPoint(hi); }
		return horizontal ? Mathf.Lerp(lo.x, hi.x, a.relative) + a.absolute : Mathf.Lerp(lo.y, hi.y, a.relative) + a.absolute;
	}

	/// <summary>A target's rectangle: its own UIRect's, else the view of the panel it carries, else the screen.</summary>
	static void TargetRect(Transform t, out Vector2 min, out Vector2 max)
	{
		var r = t.GetComponent<UIRect>();
		if (r != null) { r.LocalRect(out min, out max); return; }
		Vector2 size = new Vector2(Screen.width, Screen.height);
		min = -size * 0.5f;
		max = size * 0.5f;
	}
}
