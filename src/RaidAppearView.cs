/*
 * Plays the raid boss appearance screen. Setup resets the state, fades out instantly, hides the
 * menus and fills the banner from either the escaped boss or the next boss, then starts StartView.
 * A small integer state machine driven by Update holds the banner for five seconds, or until Back
 * or a click, and then EndView fades back to the group view. Meanwhile two background stripes
 * slide left in turns, unless the boss escaped.
 */
using UnityEngine;
using System.Collections;
using Network;
using DataBase;

/// <summary>
/// レイド出現演出.
/// </summary>
public class RaidAppearView : MatchViewBase
{
	/// <summary>
	/// States advance NONE, START_VIEW, SHOW_VIEW, END_VIEW. END_VIEW falls straight back to NONE
	/// within the same Update.
	/// </summary>
	private const int STATE_NONE = 0;
	private const int STATE_START_VIEW = 1;
	private const int STATE_SHOW_VIEW = 2;
	private const int STATE_END_VIEW = 3;

	[SerializeField]
	private GameObject mAppearAlert;		// 出現告知文字

	[SerializeField]
	private UITexture mTeamMemberTexture;	// チーム編成テクスチャー
	
	[SerializeField]
	private GameObject mBackGroundStripe1;	// 背景ストライプ１
	[SerializeField]
	private GameObject mBackGroundStripe2;	// 背景ストライプ２

	[SerializeField]
	private UILabel mTeamNameLabel;			// チーム名ラベル
	[SerializeField]
	private UILabel mTeamLevelLabel;		// チームレベルラベル

	[SerializeField]
	private UILabel mFanParam;				// ファン値パラメータ
	[SerializeField]
	private UILabel mFanValue;				// ファン値
	[SerializeField]
	private UISprite mFanGauge;				// ファン値ゲージ

	[SerializeField]
	private UISprite mRaidText;				// RaidTex
	[SerializeField]
	private UISprite mRaidTextFailed;		// Raid失敗

	[SerializeField]
	private UISprite mStripeSprite1;		// ストライプスプライト１
	[SerializeField]
	private UISprite mStripeSprite2;		// ストライプスプライト２
	[SerializeField]
	private UISprite mStripeLightBackGround1;		// ストライプスプライト１
	[SerializeField]
	private UISprite mStripeLightBackGround2;		// ストライプスプライト２

	/// <summary>
	/// Cached on the first Initial together with the four original stripe colours. This lets later
	/// calls restore those colours even after the escaped branch has recoloured the sprites.
	/// </summary>
	private UITweener[] mTweens;

	// ストライプの元の色
	private Color mStripeColor1;
	private Color mStripeColor2;
	private Color mStripeLightColor1;
	private Color mStripeLightColor2;

	// チームバナー移動関連
	private readonly Vector3 START_POSITION = new Vector3(1368, 0, 0);
	private readonly Vector3 SHOW_POSITION = new Vector3(0, 0, 0);
	private readonly Vector3 END_POSITION = new Vector3(-1368, 0,0);
	/// <summary>
	/// mMoveRatio is progress from 0 to 1 within one slide. mMoveStep, 0 or 1, picks which stripe
	/// leaves and which one enters.
	/// </summary>
	private float mMoveRatio;
	private int mMoveStep;
	
	/// <summary>
	/// 前回の画面がリザルト画面か
	/// </summary>
	public bool FromResult { get; set; }

	/// <summary>
	/// トップビューセットアップ
	/// </summary>
	public override IEnumerator Setup()
	{
		ChangeState(STATE_NONE);

		Singleton<FadeManager>.Instance.FadeOut(0f);
		Singleton<GrandMenuManager>.Instance.SetAllActive(false);

		// 出現演出中は常時表示無し.
		scene.ShowRaidEffect = false;

		Initial();

		yield return true;
		// StartView begins only when this coroutine resumes after its yield.
		StartCoroutine(StartView());
	}

	/// <summary>
	/// START演出処理
	/// </summary>
	private IEnumerator StartView()
	{
		ChangeState(STATE_START_VIEW);

		yield return new WaitForSeconds(0.5f);
		Singleton<FadeManager>.Instance.FadeIn(0.5f, () =>
	    {
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.RAID_ALERT.GetLabel());
		});
			
		// SHOW_VIEW is entered right after FadeIn is requested, without waiting for the fade to
		// finish, so the five-second hold counts from here.
		ChangeState(STATE_SHOW_VIEW);
	}

	/// <summary>
	/// END演出処理
	/// </summary>
	private IEnumerator EndView()
	{
		SoundManager.Instance.StopJingle();

		Singleton<FadeManager>.Instance.FadeOut(0.3f, () =>
		{
			// Runs once the fade-out completes. The loop below then waits until this object is
			// inactive before fading back in.
			scene.PrevView<MatchGroupView>();

			Singleton<GrandMenuManager>.Instance.SetAllActive(true);
		});

		while (gameObject.activeSelf == true) 
		{
			yield return true;
		}

		Singleton<FadeManager>.Instance.FadeIn(0.3f);
	}

	/// <summary>
	/// 戻る動作の取得
	/// </summary>
	public override void Back()
	{
		// Only the showing phase can be cut short; input during the intro or the exit is ignored.
		if (mCurrentState == STATE_SHOW_VIEW)
		{
			ChangeState(STATE_END_VIEW);
		}
	}

	/// <summary>
	/// ステート処理.
	/// </summary>
	private int mCurrentState = STATE_NONE;

	/// <summary>
	/// ステートの経過時間.
	/// </summary>
	private float mRatio = 0;

	/// <summary>
	/// 状態遷移.
	/// </summary>
	private void Update()
	{
		float deltaTime = Time.deltaTime;
		switch (mCurrentState) 
		{
		case STATE_NONE:
			break;
			
		case STATE_START_VIEW:
			break;
			
		case STATE_SHOW_VIEW:
			mRatio += deltaTime;
			// The banner holds for 5 seconds of accumulated frame time, after which the exit
			// starts the same way Back starts it.
			if (mRatio >= 5.0f)
			{
				ChangeState(STATE_END_VIEW);
			}
			break;
			
		case STATE_END_VIEW:
			// The state is set to NONE first so EndView starts only once. It runs on the scene's
			// MonoBehaviour because a coroutine on this object stops when the object is
			// deactivated.
			ChangeState( STATE_NONE );
			scene.StartCoroutine( EndView() );
			break;
		}

		if (scene == null)
			return; 
		
		// With an escaped boss the background stripes stay still.
		if (scene.IsRaidBossEscaped == true)
			return;

		UpdateMoveBackground(deltaTime);
	}

	/// <summary>
	/// 背景の移動処理.
	/// </summary>
	/// <param name="time"></param>
	private void UpdateMoveBackground(float time)
	{
		// Advances 0.1 per second, so one slide takes 10 seconds. Any overshoot past 1 is dropped
		// when the ratio resets to 0.
		mMoveRatio += ((time) * 0.1f);

		if (mMoveStep == 0)
		{
			// Step 0 moves stripe1 from the centre to -1368 while stripe2 enters from 1368 to the
			// centre. Step 1 swaps the roles, so one stripe always covers the centre.
			mBackGroundStripe1.transform.localPosition = Util.Lerp.Linear(mMoveRatio, SHOW_POSITION, END_POSITION);
			mBackGroundStripe2.transform.localPosition = Util.Lerp.Linear(mMoveRatio, START_POSITION, SHOW_POSITION);
			
			if (mMoveRatio >= 1.0f) 
			{
				mMoveRatio = 0.0f;
				mMoveStep = 1;
			}
		}
		else if (mMoveStep == 1)
		{
			mBackGroundStripe2.transform.localPosition = Util.Lerp.Linear(mMoveRatio, SHOW_POSITION, END_POSITION);
			mBackGroundStripe1.transform.localPosition = Util.Lerp.Linear(mMoveRatio, START_POSITION, SHOW_POSITION);
			
			if (mMoveRatio >= 1.0f) 
			{
				mMoveRatio = 0.0f;
				mMoveStep = 0;
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Initial()
	{
		if (mTweens == null) 
		{
			mTweens = GetComponentsInChildren<UITweener>(true);
			mStripeColor1 = mStripeSprite1.color;
			mStripeColor2 = mStripeSprite2.color;
			mStripeLightColor1 = mStripeLightBackGround1.color;
			mStripeLightColor2 = mStripeLightBackGround2.color;
		}
		
		for (int index = 0; index < mTweens.Length; ++index)
		{
			UITweener tweener = mTweens[index];
			tweener.ResetToBeginning();
			tweener.enabled = true;
		}

		// The banner texture is set up by its own coroutine; the labels below do not wait for it.
		StartCoroutine(scene.SetupBossBanner(mTeamMemberTexture));
		
		if (scene.IsRaidBossEscaped == true)
		{
			mRaidTextFailed.gameObject.SetActive(true);

			mTeamNameLabel.text = RaidTeamNames.Change(scene.EscapeBossData.raid_group_id);
			mTeamLevelLabel.text = TextResources.Change("COMMON_LV") + scene.EscapeBossData.level;
			mAppearAlert.SetActive(false);

			// ファン値パラメータ
			int currentFan = scene.EscapeBossData.begin_match_hp;
			int maxFan = scene.EscapeBossData.max_hp;
			mFanParam.text = TextResources.Change("RAID_BOSS_TOTAL_FAN");
			mFanValue.text = string.Format("{0}/{1}", currentFan, maxFan);
			// Gauge fill is current over max, e.g. 300 of 1000 gives 0.3.
			mFanGauge.fillAmount = (float)currentFan / (float)maxFan;

			// In the escaped look, the stripes turn black and the light stripes grey while keeping
			// their current alpha. The alpha is converted from 0..1 to a byte, e.g. 0.5 gives 127.
			mStripeSprite1.color = new Color32(0, 0, 0, (byte)(mStripeSprite1.color.a * 255));
			mStripeSprite2.color = new Color32(0, 0, 0, (byte)(mStripeSprite2.color.a * 255));

			mStripeLightBackGround1.color = new Color32(80, 80, 80, (byte)(mStripeLightBackGround1.color.a * 255));
			mStripeLightBackGround2.color = new Color32(80, 80, 80, (byte)(mStripeLightBackGround2.color.a * 255));

			SoundManager.Instance.PlayJingle(SOUND_LIST.JINGLE.MATCH_LOSS.GetLabel(), true);
		}
		else 
		{
			mRaidTextFailed.gameObject.SetActive(false);

			// Restores the cached RGB but keeps each sprite's current alpha, undoing any earlier
			// escaped recolour.
			mStripeSprite1.color = new Color(mStripeColor1.r, mStripeColor1.g, mStripeColor1.b, mStripeSprite1.color.a);
			mStripeSprite2.color = new Color(mStripeColor2.r, mStripeColor2.g, mStripeColor2.b, mStripeSprite2.color.a);
			mStripeLightBackGround1.color = new Color(mStripeLightColor1.r, mStripeLightColor1.g, mStripeLightColor1.b, mStripeLightBackGround1.color.a);
			mStripeLightBackGround2.color = new Color(mStripeLightColor2.r, mStripeLightColor2.g, mStripeLightColor2.b, mStripeLightBackGround2.color.a);

			mTeamNameLabel.text = RaidTeamNames.Change(scene.UserRaidBossNext.raid_group_id);
			mTeamLevelLabel.text = TextResources.Change("COMMON_LV") + scene.UserRaidBossNext.level;
			// The alert shows only when arriving from the result screen. The flag is then cleared
			// so a later visit does not repeat it.
			mAppearAlert.SetActive(FromResult);
			FromResult = false;

			// ファン値パラメータ
			int currentFan = scene.UserRaidBossNext.begin_match_hp;
			int maxFan = scene.UserRaidBossNext.max_hp;
			mFanParam.text = TextResources.Change("RAID_BOSS_TOTAL_FAN");
			mFanValue.text = string.Format("{0}/{1}", currentFan, maxFan);
			mFanGauge.fillAmount = (float)currentFan / (float)maxFan;
		}
	}

	/// <summary>
	/// ステートの変更.
	/// </summary>
	/// <param name="state"></param>
	private void ChangeState(int state)
	{
		mCurrentState = state;
		mRatio = 0;
	}

	/// <summary>
	/// クリック時の処理.
	/// </summary>
	private void OnClickScreen()
	{
		Back();
	}
}
