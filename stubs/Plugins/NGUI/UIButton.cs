// Plain stand-in for NGUI's UIButton: runs onClick when the OnClick message reaches its object
// (while enabled), and shows its normal or pressed sprite and its colour on its target.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[SerializeField] string mHoverSprite;
	[SerializeField] string mPressedSprite;
	[SerializeField] Color mDefaultColor = Color.white;
	GameObject mTweenTarget;
	bool mPressed;

	/// <summary>The object that shows the button's look; its own object unless set.</summary>
	public GameObject tweenTarget { get { return mTweenTarget != null ? mTweenTarget : gameObject; } set { mTweenTarget = value; UpdateLook(); } }

	public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value; UpdateLook(); } }

	public string hoverSprite { get { return mHoverSprite; } set { mHoverSprite = value; } }

	public string pressedSprite { get { return mPressedSprite; } set { mPressedSprite = value; UpdateLook(); } }

	/// <summary>The target widget's colour in the normal look.</summary>
	public Color defaultColor
	{
		get { return mDefaultColor; }
		set
		{
			mDefaultColor = value;
			var widget = tweenTarget.GetComponent<UIWidget>();
			if (widget != null && !mPressed) widget.color = value;
		}
	}

	/// <summary>Whether the button can be clicked: it is enabled and its collider (if any) is on.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			var col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			var col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			if (!value) mPressed = false;
			UpdateLook();
		}
	}

	void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		mPressed = isPressed;
		UpdateLook();
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}

	void UpdateLook()
	{
		var target = tweenTarget;
		if (target == null) return;
		var sprite = target.GetComponent<UISprite>();
		if (sprite != null)
		{
			string name = mPressed && !string.IsNullOrEmpty(mPressedSprite) ? mPressedSprite : mNormalSprite;
			if (!string.IsNullOrEmpty(name)) sprite.spriteName = name;
		}
	}
}
