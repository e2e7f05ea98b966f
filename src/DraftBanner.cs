/*
 * Exposes a banner's inspector-assigned button, texture and count component through read-only
 * properties for other scripts.
 */
using UnityEngine;

public class DraftBanner : MonoBehaviour 
{
	public UIButton Button
	{
		get { return button; }
	}

	public UITexture Texture
	{
		get { return texture; }
	}

	public DraftScene.DraftCountAccess Count
	{
		get { return count; }
	}

	[SerializeField] private UIButton button;
	[SerializeField] private UITexture texture;
	[SerializeField] private DraftScene.DraftCountAccess count;
}
