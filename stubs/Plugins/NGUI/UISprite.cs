// Plain stand-in for NGUI's UISprite, UIAtlas and UISpriteData: a widget showing one named sprite
// of an atlas. The art itself is not here; the sprite keeps its name (and size) so the screen can be read back.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;
	UIAtlas mAtlas;

	/// <summary>The atlas; with none assigned, a shared blank atlas (art is not loaded here).</summary>
	public UIAtlas atlas
	{
		get { return mAtlas ?? (mAtlas = UIAtlas.placeholder); }
		set { mAtlas = value; }
	}

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	/// <summary>The sprite's slicing border (left, bottom, right, top) from the atlas data.</summary>
	public Vector4 border
	{
		get
		{
			var sd = GetAtlasSprite();
			return sd == null ? Vector4.zero : new Vector4(sd.borderLeft, sd.borderBottom, sd.borderRight, sd.borderTop);
		}
	}

	public UISpriteData GetAtlasSprite()
	{
		return string.IsNullOrEmpty(mSpriteName) ? null : atlas.GetSprite(mSpriteName);
	}

	/// <summary>Takes the sprite's own size where the atlas knows it.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		var sd = GetAtlasSprite();
		if (sd != null && sd.width > 0 && sd.height > 0 && mType != Type.Sliced && mType != Type.Tiled) SetDimensions(sd.width, sd.height);
	}
}

/// <summary>One sprite's place and size in an atlas.</summary>
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
}

/// <summary>A texture holding many sprites, found by name. The art is not here, so each name
/// asked for gets a blank entry.</summary>
public class UIAtlas
{
	static UIAtlas s_placeholder;
	internal static UIAtlas placeholder { get { return s_placeholder ?? (s_placeholder = new UIAtlas()); } }

	readonly List<UISpriteData> mSprites = new List<UISpriteData>();

	/// <summary>The sprite of that name; art that is missing here is a blank placeholder entry.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var sd in mSprites) if (sd.name == name) return sd;
		var blank = new UISpriteData { name = name };
		mSprites.Add(blank);
		return blank;
	}
}
