using UnityEngine;

/// <summary>
/// Attaching this script to a camera will constrain the viewport of the camera to be the are between the two specified points.
/// Useful for restricting the camera's view to be of the game area, without part of it being lost underneath controls.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
    public Transform bottomRight;
    private Camera mCam;
    public float fullSize = 1;

	/// <summary>
	/// If no source camera is set, the main camera at start is used.
	/// </summary>
	void Start ()
	{
        mCam = GetComponent<Camera>();

		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
        if (mCam == null) return;

		if (sourceCamera == null) return;

		if (topLeft != null && bottomRight != null)
		{
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// The viewport is given in 0-1 screen fractions; points at (100,500) and (500,100) on
			// an 800x600 screen give x 0.125, y 0.167, w 0.5, h 0.667.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

            // Orthographic size follows the viewport height, so content keeps its scale.
            float newHeight = fullSize * rect.height;

            // Only written when changed, so unchanged frames leave the camera alone.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != newHeight) mCam.orthographicSize = newHeight;
        }
	}
}
