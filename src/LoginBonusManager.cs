/*
 * Runs the login bonus sequence on the top scene as a per-frame state machine. Initial pauses
 * asset downloads, hides the bonus panels and enters START, and Update then calls one Proc method
 * for mCurrentState. ProcStart picks the next pending bonus from the GameStateManager ids in the
 * order beginner, daily, special. Each bonus opens its visual, pops up the shared ItemBonusDialog,
 * and on close clears its id and goes back to START, so the loop reaches FINISH once every id is
 * zero. mStep and mRatio track progress inside the current state, and the back key is rerouted
 * here until ProcFinish restores it.
 */
using UnityEngine;
using LoginBonus;
using DataBase;

public class LoginBonusManager : MonoBehaviour
{
	/// <summary>
	/// Each bonus kind has three phases: START brings its visual in, POPUP_DIALOG shows the reward
	/// dialog, and FINISH closes it and clears the id. Update gives NONE and WAITING no work.
	/// </summary>
	private enum STATE
	{
		NONE = 0,
		START,
		WAITING,
		NEW_PLAYER_START,		// PCログインボーナス表示開始
		NEW_PLAYER_POPUP_DIALOG,// Tipsログインボーナス表示
		NEW_PLAYER_FINISH,		// PCログインボーナス非表示
		DAILY_START,		// Dailyログインボーナス表示
		DAILY_POPUP_DIALOG,	// Tipsログインボーナス表示
		DAILY_FINISH,		// Dailyログインボーナス非表示
		SPECIAL_START,		// スペシャルログインボーナス表示開始
		SPECIAL_POPUP_DIALOG,  // スペシャルログインボーナス表示開始
		SPECIAL_FINISH,		// スペシャルログインボーナス非表示
		FINISH,
	}
	
	/// <summary>
	/// Alpha range shared by this manager's cover and the dialog's own cover; the dimmed value is
	/// 0.8, not fully opaque.
	/// </summary>
	private const float FADE_ALPHA_MIN_VALUE = 0.0f;
	private const float FADE_ALPHA_MAX_VALUE = 0.8f;
	
	[SerializeField]
	private NewPlayerLoginBonus mNewPlayerLoginBonus;
	[SerializeField]
	private DailyLoginBonus	mDailyLoginBonus;
	[SerializeField]
	private ItemBonusDialog mLoginBonusDialog;		//< ログインボーナスダイアログ
	/// <summary>
	/// Full-screen cover whose alpha SetAlphaDisableArea drives; it stays active from Initial until
	/// ProcFinish.
	/// </summary>
	[SerializeField]
	private UISprite				mBackGround;
	
	// TopScene
	private TopScene				mTopScene;
	// 現在の状態
	private STATE					mCurrentState = STATE.NONE;
	// 現在のステップ
	private int							mStep = 0;
	// レート
	private float						mRatio = 0.0f;
	// ポップアップ速度
	private float						mPopUpSpeed = 4.0f;
	
	/// <summary>
	/// Must be called before Update does anything, because mCurrentState starts at NONE, which
	/// Update ignores; it also supplies mTopScene, which ProcSpecialStart reads.
	/// </summary>
	public void Initial(TopScene topScene)
	{
		// AssetBundleDownloaderをポーズする
		Singleton<GameStateManager>.Instance.PauseAssetBundleDownloader();
		
		mTopScene = topScene;

		mNewPlayerLoginBonus.gameObject.SetActive(false);
		mDailyLoginBonus.gameObject.SetActive(false);
		mLoginBonusDialog.gameObject.SetActive(false);
		mBackGround.gameObject.SetActive(true);

		SetAlphaDisableArea(FADE_ALPHA_MIN_VALUE);
		// The beginner visual starts squashed to 0.001 on Y so that step 2 of ProcNewPlayerStart
		// can stretch it open.
		mNewPlayerLoginBonus.transform.localScale = new Vector3(1.0f,0.001f,1.0f);
		
		// 戻るボタンを押したときのコールバックを変更
		Singleton<GrandMenuManager>.Instance.BackCallback = BackKeyCallback;
		
		// ログインボーナスアニメーション開始
		ChangeState(STATE.START);
	}
	
	/// 状態変更
	private void ChangeState(STATE state)
	{
		// Clearing mStep and mRatio makes every state begin at its own step 0 with a fresh 0-to-1
		// ramp.
		mCurrentState = state;
		mStep = 0;
		mRatio = 0.0f;
	}
	/// 明るさ状態解除エリアを設定する
	private void SetAlphaDisableArea(float alpha)
	{
		mBackGround.alpha = alpha;
	}
	/// 戻るボタンが押された時のコールバック
	private void BackKeyCallback()
	{
		// In the popup states the back key closes the dialog the same way the dialog's callback
		// does. In the beginner and daily finish states it stands in for the screen tap that step
		// 2 of those states waits for. Every other state ignores it.
		switch(mCurrentState)
		{
			case STATE.NEW_PLAYER_POPUP_DIALOG: ChangeState(STATE.NEW_PLAYER_FINISH); break;
			case STATE.NEW_PLAYER_FINISH: mNewPlayerLoginBonus.IsClickScreen = true; break;
			case STATE.DAILY_POPUP_DIALOG: ChangeState(STATE.DAILY_FINISH); break;
			case STATE.DAILY_FINISH: mDailyLoginBonus.IsClickScreen = true; break;
			case STATE.SPECIAL_POPUP_DIALOG: ChangeState(STATE.SPECIAL_FINISH); break;
		}
	}

	#region CallBack
	
	/// <summary>
	/// Drives the current state once per frame with that frame's delta time.
	/// </summary>
	private void Update()
	{
		float DeltaTime = Time.deltaTime;
		switch(mCurrentState)
		{
		case STATE.NONE:;break;
		case STATE.START: ProcStart(DeltaTime);break;
		case STATE.WAITING:break;
		case STATE.NEW_PLAYER_START: ProcNewPlayerStart(DeltaTime);break;
		case STATE.NEW_PLAYER_POPUP_DIALOG: ProcNewPlayerPopUp(DeltaTime);break;
		case STATE.NEW_PLAYER_FINISH: ProcNewPlayerFinish(DeltaTime);break;
		case STATE.DAILY_START: ProcDailyStart(DeltaTime);break;
		case STATE.DAILY_POPUP_DIALOG: ProcDailyPopUp(DeltaTime);break;
		case STATE.DAILY_FINISH: ProcDailyFinish(DeltaTime);break;
		case STATE.SPECIAL_START: ProcSpecialStart(DeltaTime);break;
		case STATE.SPECIAL_POPUP_DIALOG: ProcSpecialPopUp(DeltaTime);break;
		case STATE.SPECIAL_FINISH: ProcSpecialFinish(DeltaTime);break;
		case STATE.FINISH: ProcFinish(DeltaTime);break;
		}
	}
	#endregion
	/// 進行開始処理
	private void ProcStart(float time)
	{
		// Only one bonus kind is handled per pass. Each finish state zeroes its id before
		// returning here, so the next check picks up the next pending kind.
		if(Singleton<GameStateManager>.Instance.BeginnerLoginBonusId > 0)
		{
			Debug.Log("BeginnerOK");
			ChangeState(STATE.NEW_PLAYER_START); 
		}
		else
			if(Singleton<GameStateManager>.Instance.DailyLoginBonusId > 0)
		{
			Debug.Log("DailyOK");
			ChangeState(STATE.DAILY_START);
		}
		else
			if(Singleton<GameStateManager>.Instance.SpecialLoginBonusId > 0)
		{
			Debug.Log("SpecialOK");
			ChangeState(STATE.SPECIAL_START);
		}
		else 
		{
			ChangeState(STATE.FINISH);
		}
	}
	/// 新規プレイヤー開始処理
	private void ProcNewPlayerStart(float time)
	{
		// 一度だけ初期化処理を
		if(mStep == 0)
		{
			mNewPlayerLoginBonus.gameObject.SetActive(true);
			mNewPlayerLoginBonus.Initial();
			mStep = 1;
		}
		// 画面を暗くする
		else if(mStep == 1)
		{
			// At 5 per second the ratio reaches 1 after 0.2 s. Clamping first keeps the final
			// alpha at exactly 0.8 even when a long frame overshoots.
			mRatio += time* 5.0f;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			SetAlphaDisableArea(Util.Lerp.Linear(mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			if(mRatio >= 1.0f)
			{
				mRatio = 0.0f;
				mStep  = 2;
			}
		}
		// ビジュアルの画像をスケールアップして表示
		else if(mStep == 2)
		{
			mRatio += time* 5.0f;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			// Only Y grows, from 0.001 to 1, so the visual unrolls vertically over 0.2 s.
			mNewPlayerLoginBonus.transform.localScale = Util.Lerp.Linear(mRatio, new Vector3(1.0f,0.001f,1.0f), new Vector3(1.0f,1.0f,1.0f));
			if(mRatio >= 1.0f)
			{
				mNewPlayerLoginBonus.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				// The visual's own animation starts only once it is fully open; step 3 then waits
				// until mNewPlayerLoginBonus reports IsStartPopUp.
				mNewPlayerLoginBonus.StartAnimation();
				mStep = 3;
			}
		}
		// ビジュアルのアニメーション終了をまって、ログインタイトルなどを表示開始
		else if(mStep == 3)
		{
			if(mNewPlayerLoginBonus.IsStartPopUp)
			{
				ChangeState(STATE.NEW_PLAYER_POPUP_DIALOG);
			}
		}
	}
	/// 新規プレイヤー表示中処理
	private void ProcNewPlayerPopUp(float time)
	{
		if(mStep == 0)
		{
			// ダイアログの初期化設定
			mLoginBonusDialog.SetDailogTransformScale(new Vector3(0.001f, 0.001f, 0.001f));// ダイアログを一端非表示状態にしておく
			mLoginBonusDialog.SetAlphaDisableArea(FADE_ALPHA_MIN_VALUE);
			
			mLoginBonusDialog.gameObject.SetActive(true);
			// The format gets BeginnerLoginBonusId, which is still set here and is only cleared
			// later in ProcNewPlayerFinish.
			string description = string.Format( TextDataManagerBase<TextResources>.Change("LOGIN_BONUS_PROGRESS_BEGINNER"), Singleton<GameStateManager>.Instance.BeginnerLoginBonusId );
				
			// The close callback moves to NEW_PLAYER_FINISH, as BackKeyCallback also does. Until
			// one of them fires, step 2 has no handler and the state simply idles.
			mLoginBonusDialog.Initial( mNewPlayerLoginBonus.GetLoginBonusList(),  description, TextDataManagerBase<TextResources>.Change("LOGIN_BONUS_GET_BEGINNER"),
				()=>{ ChangeState(STATE.NEW_PLAYER_FINISH); } );
			mStep = 1;
		}
		else if(mStep == 1)
		{
			// Cross-fade at mPopUpSpeed 4, lasting 0.25 s. The dialog scales up and its cover goes
			// from 0 to 0.8, while this manager's cover goes from 0.8 to 0.
			mRatio += time*mPopUpSpeed;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			mLoginBonusDialog.SetDailogTransformScale(Util.Lerp.Linear(mRatio, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1.0f, 1.0f, 1.0f)));
			mLoginBonusDialog.SetAlphaDisableArea(Util.Lerp.Linear(mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			SetAlphaDisableArea(Util.Lerp.Linear(1.0f-mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			if(mRatio >= 1.0f)
			{
				mStep = 2;
				mRatio = 0.0f;
			}
		}
	}
	/// 新規プレイヤー終了処理
	private void ProcNewPlayerFinish(float time)
	{
		if(mStep == 0)
		{
			// This reverses the popup: the dialog shrinks and its cover fades out, while the
			// manager's cover returns to 0.8 so the screen stays dimmed.
			mRatio += time*mPopUpSpeed;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			mLoginBonusDialog.SetDailogTransformScale(Util.Lerp.Linear(1.0f-mRatio, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1.0f, 1.0f, 1.0f)));
			mLoginBonusDialog.SetAlphaDisableArea(Util.Lerp.Linear(1.0f-mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			SetAlphaDisableArea(Util.Lerp.Linear(mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			if(mRatio >= 1.0f)
			{
				mStep = 1;
				mRatio = 0.0f;
			}
		}
		else if(mStep == 1)
		{
			mLoginBonusDialog.gameObject.SetActive(false);
			// Zeroing the id is what stops ProcStart from choosing the beginner bonus again.
			Singleton<GameStateManager>.Instance.BeginnerLoginBonusId = 0;
			mStep = 2;
		}
		else if(mStep == 2)
		{
			// Waits for IsClickScreen, which is set by the visual or by BackKeyCallback.
			if(mNewPlayerLoginBonus.IsClickScreen)
			{
				mStep = 3;
			}
		}
		else if(mStep == 3)
		{
			mRatio += time*mPopUpSpeed;
			if(mRatio >= 1.0f)
			{
				mRatio = 1.0f;
			}
			// Using 1 - mRatio plays the opening lerp backwards, collapsing Y to 0.001. The
			// background cover is left at 0.8 for the next bonus.
			mNewPlayerLoginBonus.transform.localScale = Util.Lerp.Linear(1.0f-mRatio, new Vector3(1.0f,0.001f,1.0f), new Vector3(1.0f,1.0f,1.0f));
			if(mRatio >= 1.0f)
			{
				mNewPlayerLoginBonus.transform.localScale = new Vector3(1.0f,0.001f,1.0f);
				mNewPlayerLoginBonus.gameObject.SetActive(false);
				ChangeState(STATE.START);
				
			}
		}
		
	}
	/// Dailyログイン開始処理
	private void ProcDailyStart(float time)
	{
		// 一度だけ初期化処理を
		if(mStep == 0)
		{
			mDailyLoginBonus.gameObject.SetActive(true);
			mDailyLoginBonus.Initial();
			mStep = 1;
		}
		// This is not an else-if, so step 0 falls straight into step 1 on the same frame, and step
		// 2 is never used. The uniform scale-up from 0.001 takes 0.2 s. The cover is not touched
		// here, so it keeps whatever alpha the previous phase left.
		if(mStep == 1)
		{
			mRatio += time* 5.0f;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			mDailyLoginBonus.transform.localScale = Util.Lerp.Linear(mRatio, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1.0f,1.0f,1.0f));
			if(mRatio >= 1.0f)
			{
				mDailyLoginBonus.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				mStep = 3;
			}
		}
		// ビジュアルのアニメーション終了をまって、ログインタイトルなどを表示開始
		else if(mStep == 3)
		{
			if(mDailyLoginBonus.IsStartPopUp)
			{
				ChangeState(STATE.DAILY_POPUP_DIALOG);
			}
		}
	}
	/// Dailyログイン表示中処理
	private void ProcDailyPopUp(float time)
	{
		if(mStep == 0)
		{
			// ダイアログの初期化設定
			mLoginBonusDialog.SetDailogTransformScale(new Vector3(0.001f, 0.001f, 0.001f));// ダイアログを一端非表示状態にしておく
			mLoginBonusDialog.SetAlphaDisableArea(FADE_ALPHA_MIN_VALUE);
			
			mLoginBonusDialog.gameObject.SetActive(true);
			int dailyId = mDailyLoginBonus.dailyId;
			// The day shown comes from the master-data row for the visual's dailyId, not from the
			// user's counters.
			int day= ManagerBase<DailyLoginBonuses, DailyLoginBonusData>.Get( dailyId ).day;
			
			string description = string.Format(TextDataManagerBase<TextResources>.Change("LOGIN_BONUS_PROGRESS_NORMAL"), day);

			// Reuses the shared dialog, as the beginner case does, with the daily reward list and
			// the daily text keys.
			mLoginBonusDialog.Initial(mDailyLoginBonus.GetDailyLoginBonusList(), description, TextDataManagerBase<TextResources>.Change("LOGIN_BONUS_GET_NORMAL"), ()=>{ ChangeState(STATE.DAILY_FINISH); } );
			mStep = 1;
		}
		else if(mStep == 1)
		{
			mRatio += time*mPopUpSpeed;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			mLoginBonusDialog.SetDailogTransformScale(Util.Lerp.Linear(mRatio, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1.0f, 1.0f, 1.0f)));
			mLoginBonusDialog.SetAlphaDisableArea(Util.Lerp.Linear(mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			SetAlphaDisableArea(Util.Lerp.Linear(1.0f-mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			if(mRatio >= 1.0f)
			{
				mStep = 2;
				mRatio = 0.0f;
			}
		}
	}
	/// Dailyログイン終了処理
	private void ProcDailyFinish(float time)
	{
		if(mStep == 0)
		{
			mRatio += time*mPopUpSpeed;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			mLoginBonusDialog.SetDailogTransformScale(Util.Lerp.Linear(1.0f-mRatio, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1.0f, 1.0f, 1.0f)));
			mLoginBonusDialog.SetAlphaDisableArea(Util.Lerp.Linear(1.0f-mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			SetAlphaDisableArea(Util.Lerp.Linear(mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			if(mRatio >= 1.0f)
			{
				mStep = 1;
				mRatio = 0.0f;
			}
		}
		else if(mStep == 1)
		{
			mLoginBonusDialog.gameObject.SetActive(false);
			// Clearing DailyLoginBonusId lets ProcStart move on to the special bonus.
			Singleton<GameStateManager>.Instance.DailyLoginBonusId = 0;
			mStep = 2;
		}
		else if(mStep == 2)
		{
			if(mDailyLoginBonus.IsClickScreen)
			{
				mStep = 3;
			}
		}
		else if(mStep == 3)
		{
			mRatio += time*mPopUpSpeed;
			if(mRatio >= 1.0f)
			{
				mRatio = 1.0f;
			}
			// Uniform collapse back to 0.001, taking 0.25 s at mPopUpSpeed 4.
			mDailyLoginBonus.transform.localScale = Util.Lerp.Linear(1.0f-mRatio, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1.0f,1.0f,1.0f));
			// スペシャルログインボーナスがある場合は背景カバーを消さない
			if(Singleton<GameStateManager>.Instance.SpecialLoginBonusId <= 0)
			{
				SetAlphaDisableArea(Util.Lerp.Linear(1.0f-mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			}
			if(mRatio >= 1.0f)
			{
				mDailyLoginBonus.gameObject.SetActive(false);
				ChangeState(STATE.START);
				
			}
		}
	}
	/// スペシャルログインボーナス
	private void ProcSpecialStart(float time)
	{
		// Special data comes from mTopScene. When there is none, the sequence goes straight to
		// FINISH and SpecialLoginBonusId is left as it is.
		if(mTopScene.GetSpecialLoginBonusData() == null)
		{
			ChangeState(STATE.FINISH);
		}
		else
		{
			ChangeState(STATE.SPECIAL_POPUP_DIALOG);
		}
	}
	/// スペシャルログインボーナスポップアップ
	private void ProcSpecialPopUp(float time)
	{
		if(mStep == 0)
		{
			// ダイアログの初期化設定
			mLoginBonusDialog.SetDailogTransformScale(new Vector3(0.001f, 0.001f, 0.001f));// ダイアログを一端非表示状態にしておく
			mLoginBonusDialog.SetAlphaDisableArea(FADE_ALPHA_MIN_VALUE);
			
			mLoginBonusDialog.gameObject.SetActive(true);
			// Unlike the other kinds, the title and description are looked up by the special id in
			// their own text tables.
			int	id = Singleton<GameStateManager>.Instance.SpecialLoginBonusId;
			string title = TextDataManagerBase<SpecialLoginBonusTitles>.Change(id);
			string	description = TextDataManagerBase<SpecialLoginBonusDescriptions>.Change(id);
			
			mLoginBonusDialog.Initial(mTopScene.GetSpecialLoginBonusData(), title, description, 
				()=>{ ChangeState(STATE.SPECIAL_FINISH); } );
			mStep = 1;
		}
		else if(mStep == 1)
		{
			mRatio += time*mPopUpSpeed;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			mLoginBonusDialog.SetDailogTransformScale(Util.Lerp.Linear(mRatio, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1.0f, 1.0f, 1.0f)));
			mLoginBonusDialog.SetAlphaDisableArea(Util.Lerp.Linear(mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			SetAlphaDisableArea(Util.Lerp.Linear(1.0f-mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			if(mRatio >= 1.0f)
			{
				mStep = 2;
				mRatio = 0.0f;
			}
		}
	}
	/// スペシャルログインボーナス終了処理
	private void ProcSpecialFinish(float time)
	{
		if(mStep == 0)
		{
			mRatio += time*mPopUpSpeed;
			if(mRatio >= 1.0f)	mRatio = 1.0f;
			// Only the dialog and its cover close here. The manager's cover is not restored and
			// stays at 0, where the popup cross-fade left it.
			mLoginBonusDialog.SetDailogTransformScale(Util.Lerp.Linear(1.0f-mRatio, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1.0f, 1.0f, 1.0f)));
			mLoginBonusDialog.SetAlphaDisableArea(Util.Lerp.Linear(1.0f-mRatio, FADE_ALPHA_MIN_VALUE, FADE_ALPHA_MAX_VALUE));
			// 背景カバーは消さない
			if(mRatio >= 1.0f)
			{
				mStep = 1;
				mRatio = 0.0f;
			}
		}
		else if(mStep == 1)
		{
			mLoginBonusDialog.gameObject.SetActive(false);
			Singleton<GameStateManager>.Instance.SpecialLoginBonusId = 0;
			// With the higher-priority ids already cleared by their own phases, START normally
			// goes on to FINISH.
			ChangeState(STATE.START);
			mStep = 2;
		}
	}
	/// 終了処理
	private void ProcFinish(float time)
	{
		// No code leaves FINISH, so everything in this method repeats on each Update while the
		// component stays active.
		mNewPlayerLoginBonus.gameObject.SetActive(false);
		mDailyLoginBonus.gameObject.SetActive(false);
		mLoginBonusDialog.gameObject.SetActive(false);
		mBackGround.gameObject.SetActive(false);

		// AssetBundleDownloaderを再開
		Singleton<GameStateManager>.Instance.ResumeAssetBundleDownloader();
		
		// アカウント引き継ぎをしていなかったら通知にアカウント引き継ぎボタンを押すよう促す
		if(ManagerBase<GameConstants, GameConstantData>.ContainsId("REMIND_ACCOUNT_TRANSFER") &&
			ManagerBase<GameConstants, GameConstantData>.Get("REMIND_ACCOUNT_TRANSFER").intValue > 0 &&
			!Singleton<GameStateManager>.Instance.RegisteredAccountTransfer )
		{
			ShowAccountTransferReminderPopup();
		}
		
		// 戻るボタンを押したときのコールバックを復活させる
		Singleton<GrandMenuManager>.Instance.BackCallback = () =>
		{
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.TWO,
											TextDataManagerBase<TextResources>.Change("COMMON_DIALOG_APPLICATION_QUIT"), 
											()=>{Application.Quit();},
											()=>{SimpleDialogManager.Instance.Exit();});
		};
	}

	private void ShowAccountTransferReminderPopup()
	{
		// Setting the flag before the popup makes the check in ProcFinish fail on the following
		// frames, so the reminder opens only once.
		Singleton<GameStateManager>.Instance.RegisteredAccountTransfer = true;
		SimpleDialogManager.Instance.PopUp(	DialogParam.BUTTON_NUM.ONE,
												TextDataManagerBase<TextResources>.Change("NX_ACCOUNT_TRANSFER_REMINDER"), 
												()=>{SimpleDialogManager.Instance.Exit();},
												null );
	}
}
