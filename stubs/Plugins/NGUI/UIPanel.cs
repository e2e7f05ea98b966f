// Plain stand-in for NGUI's UIPanel: the layer that holds widgets, with an alpha, a depth and an
// optional clip rectangle (baseClipRegion moved by clipOffset) that scroll views move.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>The clip rectangle: centre x, y and size x, y in the panel's space. Size 0 means no clipping.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	bool hasClipping { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	public float width { get { return GetViewSize().x; } }

	public float height { get { return GetViewSize().y; } }

	/// <summary>The size of what the panel shows: its clip rectangle, or the whole screen.</summary>
	public Vector2 GetViewSize()
	{
		return hasClipping ? new Vector2(mClipRange.z, mClipRange.w) : new Vector2(Screen.width, Screen.height);
	}

	internal override void LocalRect(out Vector2 min, out Vector2 max)
	{
		Vector2 size = GetViewSize();
		Vector2 c = hasClipping ? new Vector2(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y) : Vector2.zero;
		min = c - size * 0.5f;
		max = c + size * 0.5f;
	}

	/// <summary>Whether any part of the widget lies inside the clip rectangle.</summary>
	public bool IsVisible(UIWidget w)
	{
		if (w == null) return false;
		if (!hasClipping) return true;
		Vector2 min, max, wmin, wmax;
		LocalRect(out min, out max);
		w.LocalRect(out wmin, out wmax);
		Vector3 a = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(wmin.x, wmin.y, 0f)));
		Vector3 b = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(wmax.x, wmax.y, 0f)));
		float x0 = Mathf.Min(a.x, b.x), x1 = Mathf.Max(a.x, b.x), y0 = Mathf.Min(a.y, b.y), y1 = Mathf.Max(a.y, b.y);
		return x1 >= min.x && x0 <= max.x && y1 >= min.y && y0 <= max.y;
	}
}
