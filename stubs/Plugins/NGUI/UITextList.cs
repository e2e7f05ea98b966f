// Plain stand-in for NGUI's UITextList: paragraphs of text shown one under another on its label.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;

	readonly List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text ?? "");
		Show();
	}

	public void Clear()
	{
		mParagraphs.Clear();
		Show();
	}

	void Show()
	{
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}
}
