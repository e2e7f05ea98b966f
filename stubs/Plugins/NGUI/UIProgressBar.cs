// Plain stand-ins for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1 (and for
// a scroll bar the share of the content in view) that runs onChange whenever it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	/// <summary>The bar whose onChange is running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			var before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
	[SerializeField] float mSize = 1f;

	public UIScrollBar() { mValue = 0f; }

	/// <summary>How much of the content is in view, 0 to 1.</summary>
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
