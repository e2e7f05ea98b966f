/*
 * Shared opaque tag colors: orange for active, white for normal, gray for inactive.
 */
using UnityEngine;

public class ColorDefine
{
	public static readonly Color32 TagActiveColor = new Color32 (255, 178, 0, 255);
	public static readonly Color32 TagNormalColor = new Color32 (255, 255, 255, 255);
	public static readonly Color32 TagInactiveColor = new Color32 (128, 128, 128, 255);
}
