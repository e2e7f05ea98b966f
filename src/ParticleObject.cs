using UnityEngine;

public class ParticleObject : MonoBehaviour {

	/// <summary>
	/// パーティクルシステム
	/// </summary>
	[SerializeField]
	private ParticleSystem[] mParticleSystems;
	public ParticleSystem[] ParticleSystemAccess {
		get { return mParticleSystems; }
	}

	/// <summary>
	/// 前回シミュレートした時刻
	/// </summary>
	private double mLastTime;

	/// <summary>
	/// 自身のトランスフォーム
	/// </summary>
	private Transform mThisTransform;


	/// <summary>
	/// Start
	/// </summary>
	void Start () {
		// Wall-clock time is used so effects keep moving when Time.timeScale is slowed or zero.
		mLastTime = Time.realtimeSinceStartup;
		mThisTransform = transform;
	}

	/// <summary>
	/// Update
	/// </summary>
	void Update () {
		// Every system in the loop gets the same elapsed time since the last simulation.
		float deltaTime = Time.realtimeSinceStartup - (float)mLastTime;
		mLastTime = Time.realtimeSinceStartup;
		for (int i = 0; i < mParticleSystems.Length; ++i) {
			// Simulate with restart false advances from the current state rather than replaying
			// from the start.
			mParticleSystems[i].Simulate(deltaTime, true, false);
		}
	}

	/// <summary>
	/// 再生する
	/// </summary>
	public void Play() {
		gameObject.SetActive( true );
		mLastTime = Time.realtimeSinceStartup;

		for (int i = 0; i < mParticleSystems.Length; ++i) {
			// Rewinds to 0 so each Play starts fresh, unlike PlayForLoop, which keeps going.
			mParticleSystems[i].time = 0.0f;
			mParticleSystems[i].Play();
		}
	}

	/// <summary>
	/// 停止する
	/// </summary>
	public void Stop() {
		for (int i = 0; i < mParticleSystems.Length; ++i) {
			mParticleSystems[i].Stop();
		}
	}

	/// <summary>
	/// ループ再生用の再生処理
	/// </summary>
	/// <param name="in_isTimeReset">時間をリセットするかどうか</param>
	public void PlayForLoop( bool in_isTimeReset = false ) {
		gameObject.SetActive( true );

		if (in_isTimeReset) {
			// Resetting the clock stops the next Update from catching up on the time spent
			// inactive.
			mLastTime = Time.realtimeSinceStartup;
		}

		for (int i = 0; i < mParticleSystems.Length; ++i) {
			mParticleSystems[i].Play();
			mParticleSystems[i].enableEmission = true;
		}
	}

	/// <summary>
	/// ループ再生用のストップ処理
	/// </summary>
	/// <param name="in_isActiveControl">オンオフを制御するかどうか</param>
	/// <param name="in_isTimeReset">時間をリセットするかどうか</param>
	public void StopForLoop( bool in_isActiveControl = true, bool in_isTimeReset = false ) {
		if (in_isActiveControl) {
			gameObject.SetActive( false );
		}

		if (in_isTimeReset) {
			mLastTime = Time.realtimeSinceStartup;
		}

		for (int i = 0; i < mParticleSystems.Length; ++i) {
			// Stops emission only, so live particles finish out instead of vanishing, unless the
			// object was just deactivated.
			mParticleSystems[i].enableEmission = false;
		}
	}

	/// <summary>
	/// 親を設定する
	/// </summary>
	public void DeployParent(GameObject parent) {
		if (mThisTransform == null) {
			mThisTransform = transform;
		}

		mThisTransform.parent = parent.transform;
		mThisTransform.localPosition = Vector3.zero;
		mThisTransform.localRotation = Quaternion.identity;
		mThisTransform.localScale = Vector3.one;
	}
}
