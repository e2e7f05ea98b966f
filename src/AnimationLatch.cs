/*
 * Keeps a camera's local pose and field of view fixed: OnEnable records them and LateUpdate writes
 * them back every frame, undoing any change made earlier in that frame.
 */
using UnityEngine;

public class AnimationLatch : MonoBehaviour
{
	// アニメーションラッチ
	private Quaternion mLatchRotation;
	private Vector3 mLatchPosition;
	private float mLatchFieldOfView;

	private Camera mCamera = null;

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		if (mCamera == null) {
			mCamera = gameObject.GetComponent<Camera>();
		}
	}

	/// <summary>
	/// OnEnable
	/// </summary>
	private void OnEnable()
	{
		// アニメーションラッチ用変数を初期化する
		mLatchRotation = transform.localRotation;
		mLatchPosition = transform.localPosition;
		// Awake runs before the first OnEnable, so mCamera has already been looked up here.
		mLatchFieldOfView = mCamera.fieldOfView;
	}

	/// <summary>
	/// 最後に一番簡単なカメラ情報を差し込む
	/// </summary>
	void LateUpdate()
	{
		transform.localRotation = mLatchRotation;
		transform.localPosition = mLatchPosition;
		mCamera.fieldOfView = mLatchFieldOfView;
	}
}
