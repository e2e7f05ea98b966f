// Plain stand-in for NGUI's UILabel: a widget showing a line or block of text, which it keeps.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
