// Plain stand-in for NGUI's UIToggle: a checkbox, or one option of a group (group above 0), that
// flips when the OnClick message reaches it and runs onChange whenever its value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> s_list = new List<UIToggle>();

	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;

	/// <summary>Toggles sharing a group number above 0 are options: at most one is on.</summary>
	public int group = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive;

	public bool value { get { return mIsActive; } set { Set(value); } }

	void OnEnable() { if (!s_list.Contains(this)) s_list.Add(this); }

	void OnDisable() { s_list.Remove(this); }

	void OnClick()
	{
		if (!enabled) return;
		// An option that is on stays on when clicked.
		if (group != 0 && mIsActive) return;
		value = !mIsActive;
	}

	void Set(bool state)
	{
		if (state == mIsActive) return;
		if (state && group != 0)
			foreach (var t in s_list.ToArray())
				if (t != this && t.group == group && t.mIsActive) t.Set(false);
		mIsActive = state;
		var before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}
}
