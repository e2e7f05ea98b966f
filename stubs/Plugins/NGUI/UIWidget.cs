// Plain stand-in for NGUI's UIWidget: a rectangle on screen with a colour, alpha, size, depth and
// pivot, which it keeps so the screen can be read back.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public virtual int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }

	public virtual int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>The pivot as a fraction of the size: (0,0) bottom-left to (1,1) top-right.</summary>
	internal static Vector2 PivotOffset(Pivot p)
	{
		float x = (p == Pivot.TopLeft || p == Pivot.Left || p == Pivot.BottomLeft) ? 0f : (p == Pivot.TopRight || p == Pivot.Right || p == Pivot.BottomRight) ? 1f : 0.5f;
		float y = (p == Pivot.BottomLeft || p == Pivot.Bottom || p == Pivot.BottomRight) ? 0f : (p == Pivot.TopLeft || p == Pivot.Top || p == Pivot.TopRight) ? 1f : 0.5f;
		return new Vector2(x, y);
	}

	public virtual void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(w, 0);
		mHeight = Mathf.Max(h, 0);
	}

	/// <summary>Puts the widget on whole pixels; widgets with art also take the art's size.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	internal override void LocalRect(out Vector2 min, out Vector2 max)
	{
		Vector2 po = PivotOffset(mPivot);
		min = new Vector2(-po.x * mWidth, -po.y * mHeight);
		max = new Vector2(min.x + mWidth, min.y + mHeight);
	}

	internal override void ApplyEdges(float left, float bottom, float right, float top)
	{
		SetDimensions(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
		Vector2 po = PivotOffset(mPivot);
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(left + po.x * (right - left), bottom + po.y * (top - bottom), p.z);
	}
}
