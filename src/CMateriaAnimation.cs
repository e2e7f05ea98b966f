using UnityEngine;

/// <summary>
/// Scrolls the texture of this object's material along X (the advertising boards of the stadium):
/// the offset moves by mXSpeed per second and wraps at 1.
/// </summary>
public class CMateriaAnimation : MonoBehaviour
{
	[SerializeField]
	private float mXSpeed = 0.0f;		// 移動速度(1秒あたりのオフセット)

	void Update()
	{
		Renderer target = gameObject.renderer;
		if (target == null) {
			return;
		}

		// Reads the offset back each frame, so a reset of the offset (a new texture) restarts the
		// scroll from there.
		Vector2 offset = target.material.mainTextureOffset;
		offset.x = Mathf.Repeat(offset.x + mXSpeed * Time.deltaTime, 1.0f);
		target.material.mainTextureOffset = offset;
	}

	/// <summary>
	/// 移動速度を変更する
	/// </summary>
	public void ChangeXSpeed(float speed)
	{
		mXSpeed = speed;
	}
}
