/*
 * Letterboxes or pillarboxes this object's camera into a centred 3:2 viewport; Reset sets the
 * viewport back to the full screen.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{
	public void SetAspect()
	{
		const float BASE_ASPECT = 3 / 2f;

		float aspect = (float)Screen.width / Screen.height;
		// For example, a 4:3 screen gives 1.333 / 1.5 = 0.889, so the first branch sets height
		// 0.889 and y 0.056, which puts bars above and below.
		float scaleheight = aspect / BASE_ASPECT;

		// mCamera is set here, and by Reset if it is still null.
		mCamera = GetComponent<Camera>();
		// For example, a 1920x1080 screen gives scaleheight 1.185, so the else branch sets width
		// 0.844 and x 0.078, which puts bars at left and right.
		if (scaleheight < 1.0f)
		{
			Rect rect = base.camera.rect;
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0.0f;
			rect.y = (1.0f - scaleheight) / 2.0f;
			base.camera.rect = rect;
		}
		else
		{
			float scalewidth = 1 / scaleheight;
			Rect rect = base.camera.rect;
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0.0f;
			base.camera.rect = rect;
		}
	}

	public void Reset()
	{
		if (mCamera == null) mCamera = GetComponent<Camera>();
		mCamera.rect = new Rect(0f, 0f, 1f, 1f);
	}

	private Camera mCamera;
}
