/*
 * Debug overlay: heap size and frame rate are sampled about once per second, while the labels are
 * redrawn every frame. The labels show server URL, revision and scene name, GameStateManager's
 * data logs, and the target frame rate.
 */
using UnityEngine;
using Network;

public class DebugInfo : MonoBehaviour
{
	const int SIZE_KB = 1024;
	const int SIZE_MB = SIZE_KB * SIZE_KB;
	
	long mUsedMem = 0;
	long mMaxUsedMem = 0;
	float mFps = 0.0f;
	
	public UILabel mMemLabel;
	public UILabel mFpsLabel;
	public UILabel mSceneLabel;
	
	[SerializeField]
	private UILabel MasterDataLog;
	
	[SerializeField]
	private UILabel OperationDataLog;
	
	[SerializeField]
	private UILabel applicationFrameRate;
	
	/// <summary>
	/// Seconds since the last sample; starting at 1 makes the first Update sample at once.
	/// </summary>
	private float cnt = 1.0f;
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("<color=lime>DebugInfo Start</color>");
		mSceneLabel.text = NetworkDefine.UrlApiServer + "\nv" + NetworkDefine.RevisionNumber + "\n" + Application.loadedLevelName;
	}
	
	// Update is called once per frame
	void Update ()
	{
		cnt += Time.deltaTime * 1.0f;
		
		if(cnt >= 1.0f) {
			MemInfoUpdate();
			FpsInfoUpdate();
			cnt = 0.0f;
		}
		LabelDraw();
	}
	
	public void FpsInfoUpdate()
	{
		// Frame rate from the last frame alone; a delta of 0.02 s shows 50.00 FPS.
		mFps = 1.0f / Time.deltaTime;
	}
	
	public void MemInfoUpdate()
	{
		mUsedMem = System.GC.GetTotalMemory(false);
		if(mUsedMem > mMaxUsedMem) {
			mMaxUsedMem = mUsedMem;
		}
	}
	
	public void LabelDraw()
	{
		if(mMemLabel != null) {
			// Bytes to megabytes: 52428800 / 1048576 shows 50.00MB.
			mMemLabel.text = "使用メモリ " + ((float)mUsedMem / SIZE_MB).ToString("0.00") + "MB";
		}
		if(mFpsLabel != null) {
			mFpsLabel.text = mFps.ToString("0.00") + "FPS";
		}
		
		MasterDataLog.text = Singleton<GameStateManager>.Instance.MasterDataLog;
		OperationDataLog.text = Singleton<GameStateManager>.Instance.OperationDataLog;
		applicationFrameRate.text = "targetFPS: " +  Application.targetFrameRate;
	}
}
