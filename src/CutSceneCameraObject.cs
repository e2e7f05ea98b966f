/*
 * Controls a cut scene camera: Initial stores three scene callbacks, turns off the AnimationLatch
 * on the same object and takes over its latching, which here runs only between AnimationLatchStart
 * and AnimationLatchFinish. The private slow motion methods change Time.timeScale and fire the
 * skill callbacks, with different paths for the PV scene, skipped matches and the pattern data
 * scene. CameraPlayFinish fires the play finished callback, and IsStartControllScene reports
 * whether the control cut scene slow motion has begun.
 */
using UnityEngine;

public class CutSceneCameraObject : MonoBehaviour
{
	private System.Action mFinishPlayCallback = null;			// 再生終了
	private System.Action mStartSkillCallback = null;			// スキル演出の再生開始コールバック
	private System.Action mFinishSkillCallback = null;			// スキル演出の再生終了コールバック

	private bool mIsStartControllCutScene = false;		// 制御N2Cをスタートしたかどうか
	private bool mIsStartAnimationLatch = false;		// アニメーションラッチをして書き込むかどうか

	// アニメーションラッチ
	private Quaternion mLatchRotation;
	private Vector3 mLatchPosition;
	private float mLatchFieldOfView;

	private Camera mCamera = null;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initial(System.Action finishPlayCallback, System.Action startSkillCallback, System.Action finishSkillCallback)
	{
		mFinishPlayCallback = finishPlayCallback;
		mStartSkillCallback = startSkillCallback;
		mFinishSkillCallback = finishSkillCallback;

		// AnimationLatchを移して、かつ、ここで走る描画用処理なので消しておく
		gameObject.GetComponent<AnimationLatch>().enabled = false;
		// アニメーションラッチ用変数を初期化する
		mCamera = gameObject.GetComponent<Camera>();
	}

	/// <summary>
	/// 最後に一番簡単なカメラ情報を差し込む
	/// </summary>
	void LateUpdate()
	{
		// AnimationLatchFinish()メソッドが呼ばれるまでやる
		if (mIsStartAnimationLatch == false) {
			// Without the latch flag the camera keeps whatever pose the animation gave it.
			return;
		}

		// アニメーションラッチを行う
		transform.localRotation = mLatchRotation;
		transform.localPosition = mLatchPosition;
		mCamera.fieldOfView = mLatchFieldOfView;
	}

	/// <summary>
	/// アニメーションラッチを開始する
	/// </summary>
	public void AnimationLatchStart()
	{
		// Nothing is latched before Initial has set mCamera, and the current pose is the one held
		// from then on.
		if (mCamera != null) {
			mIsStartAnimationLatch = true;
            mLatchRotation = transform.localRotation;
            mLatchPosition = transform.localPosition;
			mLatchFieldOfView = mCamera.fieldOfView;
		}
	}

	/// <summary>
	/// アニメーションラッチを完了する
	/// </summary>
	public void AnimationLatchFinish()
	{
		mIsStartAnimationLatch = false;
	}

	/// <summary>
	/// カメラに入っているスロー開始関数
	/// </summary>
	private void CameraSlowMotionStart()
	{
		if (PvScene.IsPvScene) {
			// In the PV scene the time scale is left alone and the skill callback runs only when
			// skill effects are enabled.
			if (PvScene.IsUseSkillEffect && mStartSkillCallback != null) {
				mStartSkillCallback();
			}
		} else {
			// When the match is skipped, neither slow motion nor the skill callback starts.
			if (MatchScene.IsSkip) {
				return;
			}

			if ( string.Compare( Application.loadedLevelName, "CreatePatternDataScene" ) == 0 ) {
				if (CreatePatternScene.IsSlowMotion) {
		            Time.timeScale = CutSceneDefine.CUT_SCENE_SLOW_TIME_SCALE;
				}
			}

			if (mStartSkillCallback != null) {
				mStartSkillCallback();
			}
		}
	}

	/// <summary>
	/// カメラに入っているスロー終了関数
	/// </summary>
	private void CameraSlowMotionFinish()
	{
        // Restores normal speed whichever start method slowed it.
        Time.timeScale = 1.0f;
		if (mFinishSkillCallback != null) {
			// シーンクラスのメソッドが呼ばれる
			mFinishSkillCallback();
		}
	}

	/// <summary>
	/// 制御N2CをしているときのスローをStartする
	/// </summary>
	private void CameraSlowMotionStartForControllCutScene()
	{
		// This flag is never cleared in this class once set.
		mIsStartControllCutScene = true;
		Time.timeScale = CutSceneDefine.CONTROLL_CUT_SCENE_SLOW_TIME_SCALE;
	}

	/// <summary>
	/// ブレイク時のスロー
	/// </summary>
	private void CameraSlowMotionStartForBreak()
	{
		// スロー処理入れる(もっとゆっくりがPMからの要望)
		Time.timeScale = 0.01f;
	}

	/// <summary>
	/// カメラに入れ込む再生終了関数
	/// </summary>
	private void CameraPlayFinish()
	{
		if (mFinishPlayCallback != null) {
			// シーンクラスのメソッドが呼ばれる
			mFinishPlayCallback();
		}
	}

	/// <summary>
	/// 制御N2Cをしているかどうかを返す
	/// </summary>
	public bool IsStartControllScene()
	{
		return mIsStartControllCutScene;
	}
}
