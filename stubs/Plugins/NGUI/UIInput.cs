// Plain stand-in for NGUI's UIInput: an input field whose text (value) shows on its label (or the
// default text while empty), runs onChange when it changes and onSubmit when the OnSubmit message
// reaches it, and can be saved under a PlayerPrefs key.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum Validation { None, Integer, Float, Alphanumeric }

	/// <summary>The input whose onChange or onSubmit is running.</summary>
	public static UIInput current;

	public UILabel label;
	public Validation validation = Validation.None;
	public string savedAs;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	/// <summary>The text; characters the validation does not allow are dropped.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			string v = Validate(value ?? "");
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			Run(onChange);
		}
	}

	/// <summary>What the label shows while the value is empty.</summary>
	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

	void Start() { UpdateLabel(); }

	void OnSubmit()
	{
		if (enabled) Run(onSubmit);
	}

	// Typed text reaches the selected input as this message; a backspace ('\b') deletes the character before it.
	void OnInput(string text)
	{
		if (!enabled) return;
		var sb = new StringBuilder(mValue);
		foreach (char c in text)
		{
			if (c != '\b') sb.Append(c);
			else if (sb.Length > 0) sb.Length--;
		}
		value = sb.ToString();
	}

	public void SaveValue()
	{
		if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, mValue);
	}

	public void LoadValue()
	{
		if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs);
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}

	void Run(List<EventDelegate> list)
	{
		var before = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = before; }
	}

	string Validate(string text)
	{
		if (validation == Validation.None) return text;
		var sb = new StringBuilder();
		foreach (char c in text)
		{
			bool ok;
			if (validation == Validation.Integer) ok = char.IsDigit(c) || (c == '-' && sb.Length == 0);
			else if (validation == Validation.Float) ok = char.IsDigit(c) || (c == '-' && sb.Length == 0) || (c == '.' && sb.ToString().IndexOf('.') < 0);
			else ok = char.IsLetterOrDigit(c);
			if (ok) sb.Append(c);
		}
		return sb.ToString();
	}
}
