/*
 * Places a GUI marker over a world object: ChangeTarget sets the object and shows the marker, and
 * each FloatingUpdate projects the target's position from the world camera onto the GUI camera,
 * hiding the marker when there is no target or the target is behind the camera.
 */
using UnityEngine;

public class FloatingSprite : MonoBehaviour
{
	[SerializeField] private Camera mWorldCamera;
	[SerializeField] private Camera mGuiCamera;
	[SerializeField] private UISprite mTargetMark;

	private GameObject mTarget = null;

	/// <summary>
	/// ターゲットを変更する
	/// </summary>
	public void ChangeTarget(GameObject target)
	{
		if (gameObject.activeSelf == false) {
			gameObject.SetActive(true);
		}
		mTarget = target;
	}

	/// <summary>
	/// フローティング更新
	/// </summary>
	public void FloatingUpdate()
	{
		// ターゲットがnullだったら消しておく
		if (mTarget == null) {
			if (gameObject.activeSelf) {
				gameObject.SetActive(false);
			}
			return;
		}

		Vector3 diff = mTarget.transform.position;
		// 胸くらいの位置までオフセットする
		diff.y += 0.7f;
		// A negative dot product means the target is behind the world camera.
		if (Vector3.Dot(mWorldCamera.transform.forward, mTarget.transform.position - mWorldCamera.transform.position) < 0.0f) {
			// カメラの正面にいなかったら
			if (gameObject.activeSelf) {
				gameObject.SetActive(false);
			}
		} else {
			if (gameObject.activeSelf == false) {
				gameObject.SetActive(true);
			}
		}

		// World point to world camera viewport, then viewport to a GUI camera point, flattened to
		// z 0.
		Vector3 pos = mGuiCamera.ViewportToWorldPoint(mWorldCamera.WorldToViewportPoint(diff));
		pos.z = 0;
		transform.position = pos;
	}

	/// <summary>
	/// アルファ値を設定する
	/// </summary>
	public void SetMarkAlpha(float alpha)
	{
		mTargetMark.alpha = alpha;
	}
}
