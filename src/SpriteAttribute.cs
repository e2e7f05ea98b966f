/*
 * An attribute for enum fields that gives a sprite name and an optional atlas name. Only one is
 * allowed per field, and GetSpriteAttribute returns it for an enum value.
 */
using UnityEngine;
using System;

//=========================================================
// Spriteの属性クラス
//	※説明.	enumにこの属性をつける事で、atlasから指定キー名の
//			Spriteを検出できる。
//=========================================================
[AttributeUsage( AttributeTargets.Field, 
	AllowMultiple=false, //多重定義させるかどうか（falseで同一属性多重定義不可）
	Inherited=true)]        //継承の可否（falseで継承不可）
public class SpriteAttribute : Attribute
{
	/// 指定SpriteName
    public string SpriteName { get; private set; }

	/// 指定AtlasName
	public string AtlasName { get; private set; }

	/// スプライト
	public SpriteAttribute( string spriteName, string atlasName = null )
	{
        SpriteName = spriteName;
		AtlasName = atlasName;
    }
}
