using UnityEngine;
using System;

public class ProductionCamera : MonoBehaviour 
{
	#region member variable
	[SerializeField]
	private GameObject mParent = null;                           // カメラの親

	[SerializeField]
	private Camera mCamera = null;                           // カメラ
		
	[SerializeField]
	private Animation mAnimation = null;							// アニメーション
	#endregion

	#region private member variable
	private Action mCallbackParticle;							// シュート成功時のエフェクト再生用コールバック

	#endregion
		
	public void Initial(Action callbackParticle)
	{
		mCallbackParticle = callbackParticle;
	}

	/// <summary>
	/// アニメーションの追加
	/// </summary>
	/// <param name="clip">Clip.</param>
	public void AddCameraAnimation(AnimationClip clip, string clipName)
	{
		// The name given here is the one ChangeCameraAnimation must pass to play this clip.
		mAnimation.AddClip (clip, clipName);
	}
	/// <summary>
	/// カメラの位置変更
	/// </summary>
	/// <param name="pos">Position.</param>
	public void SetPositionCamera( Vector3 pos )
	{
		mCamera.transform.localPosition = pos;
	}

	/// <summary>
	/// カメラのfieldOfView変更
	/// </summary>
	/// <param name="value">Field of view.</param>
	public void SetFieldOfViewCamera( float value )
	{
		mCamera.fieldOfView = value;
	}

	/// <summary>
	/// カメラの回転変更
	/// </summary>
	/// <param name="rot">Rotation.</param>
	public void SetRotationCamera( Quaternion rot )
	{
		mCamera.transform.localRotation = rot;
	}

	/// <summary>
	/// Turns the parent around the world up axis by the given number of degrees per call, so the
	/// camera moves in an orbit rather than spinning in place.
	/// </summary>
	public void RotationWorldCamera(float speed)
	{
		mParent.transform.Rotate (Vector3.up, speed);
	}

	public void SetWorldRotation(Quaternion rot)
	{
		mParent.transform.localRotation = rot;
	}

	/// <summary>
	/// カメラのアニメーションの有効無効
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void SetActiveCameraAnimation( bool enable )
	{
		mAnimation.enabled = enable;
	}

	/// <summary>
	/// カメラアニメーション変更
	/// </summary>
	/// <param name="clipName">Clip name.</param>
	public void ChangeCameraAnimation(string clipName)
	{
		// Rewinding first makes the clip play from its start even when the same clip is already
		// playing.
		mAnimation.Rewind ();
		mAnimation.Play (clipName);
	}

	/// <summary>
	/// パーティクル再生
	/// </summary>
	public void CallbackParticleStart()
	{
		// Does nothing when Initial was never called or was given null.
		if (mCallbackParticle != null) 
		{
			mCallbackParticle ();
		}
	}
}
