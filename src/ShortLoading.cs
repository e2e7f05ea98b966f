/*
 * Write-only switches: one enables the collider of a blocking area that has no sprite, and the
 * other shows or hides a sprite-based blocking object.
 */
using UnityEngine;

public class ShortLoading : MonoBehaviour {

	[SerializeField]
	BoxCollider DisabledAreaNonSprite; // スプライトの画像を使用しないオブジェクトの当たり判定
	[SerializeField]
	GameObject DisabledArea;

	/// <summary>
	/// スプライトの画像を使用しないオブジェクトの当たり判定
	/// </summary>
	public bool DisabledAreaNonSpriteEnable
	{
		set
		{
			DisabledAreaNonSprite.enabled = value;
		}
	}

	public bool DisabledAreaEnable
	{
		set
		{
			DisabledArea.SetActive(value);
		}
	}
}
