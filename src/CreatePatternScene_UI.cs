/*
 * Maps a selection index to one of three handlers. Each handler sets Time.timeScale back to 1 and
 * stores the chosen type in mSelectControllTypeId. It raises mIsSelectControllButton for
 * ProcControllSceneSelect and writes id 1, a sub id and the type onto the CutScenePatternDataMono
 * of the same GameObject.
 */
using UnityEngine;

/// <summary>
/// シーンコントローラー
/// </summary>
public partial class CreatePatternScene
{
	#region Functions
	/// <summary>
	/// Index 1 is dribble, 2 is pass and 3 is shoot; any other value calls nothing and leaves the
	/// button flag as it was.
	/// </summary>
	void OnClickSelect(int index)
	{
		if (index == 1)
		{
			//ドリブル
			OnClickControllButtonDribble();
		}
		else if (index == 2)
		{
			//パス
			OnClickControllButtonPass();
		}
		else if (index == 3)
		{
			//シュート
			OnClickControllButtonShoot();
		}
	}

	/// <summary>
	/// 選択式演出・ドリブルボタンを押したとき
	/// </summary>
	void OnClickControllButtonDribble()
	{

		Time.timeScale = 1;

		//ボタンを入力
		mSelectControllTypeId = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_DRIBBLE;
		// This flag is what makes ProcControllSceneSelect leave the selection state on its next
		// tick.
		mIsSelectControllButton = true;

		CutScenePatternDataMono cutScenePattern = this.gameObject.GetComponent<CutScenePatternDataMono>();
		cutScenePattern.ControllCutSceneId = 1;
		// The sub id defaults to 2-point and becomes 3-point only when Is3point is set on the
		// component; the pass and shoot handlers follow the same rule.
		cutScenePattern.ControllCutSceneSubId = CutSceneDefine.CONTROLL_CUT_SCENE_SUB_ID_2POINT;
		if (cutScenePattern.Is3point)
		{
			cutScenePattern.ControllCutSceneSubId = CutSceneDefine.CONTROLL_CUT_SCENE_SUB_ID_3POINT;
		}
		cutScenePattern.ControllCutSceneType = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_DRIBBLE;
	}

	/// <summary>
	/// 選択式演出・パスボタンを押したとき
	/// </summary>
	void OnClickControllButtonPass()
	{

		Time.timeScale = 1;

		//ボタンを入力
		mSelectControllTypeId = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_PASS;
		mIsSelectControllButton = true;

		CutScenePatternDataMono cutScenePattern = this.gameObject.GetComponent<CutScenePatternDataMono>();
		cutScenePattern.ControllCutSceneId = 1;
		cutScenePattern.ControllCutSceneSubId = CutSceneDefine.CONTROLL_CUT_SCENE_SUB_ID_2POINT;
		if (cutScenePattern.Is3point)
		{
			cutScenePattern.ControllCutSceneSubId = CutSceneDefine.CONTROLL_CUT_SCENE_SUB_ID_3POINT;
		}
		cutScenePattern.ControllCutSceneType = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_PASS;

	}

	/// <summary>
	/// 選択式演出・シュートボタンを押したとき
	/// </summary>
	void OnClickControllButtonShoot()
	{

		Time.timeScale = 1;

		//ボタンを入力
		mSelectControllTypeId = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_SHOOT;
		mIsSelectControllButton = true;


		CutScenePatternDataMono cutScenePattern = this.gameObject.GetComponent<CutScenePatternDataMono>();
		cutScenePattern.ControllCutSceneId = 1;
		cutScenePattern.ControllCutSceneSubId = CutSceneDefine.CONTROLL_CUT_SCENE_SUB_ID_2POINT;
		if (cutScenePattern.Is3point)
		{
			cutScenePattern.ControllCutSceneSubId = CutSceneDefine.CONTROLL_CUT_SCENE_SUB_ID_3POINT;
		}
		cutScenePattern.ControllCutSceneType = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_SHOOT;

	}

	#endregion Functions
}
