/*
 * Drives the in-match team organization screen. It shows 3D player models for either the user's
 * team or the opponent's team, and switches between the five starters and the five bench players
 * while keeping the player list and per-player draw data in step. Init wires up the buttons and
 * the dialog and caches the slide tweens, so it must run before the swipe and change handlers that
 * use them. SetupPlayer is the main path: it creates models for the visible half of the roster,
 * calls SetUpPlayerData, then waits for the list refresh before removing the loading indicator.
 * The shared flags m_isUser, m_isStartingMember, m_isArrowPush and m_isMoveEnd choose what is
 * shown and block input while a slide plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network;
using DataBase;
using GameDecisions;
using GameDecisions.StateTypes;


/// <summary>
/// Unity calls its lifecycle methods, and NGUI sends OnPress and OnDrag to it because Init makes
/// this object the UICamera fall-through target.
/// </summary>
public class GameOrganization : TeamOrganizationBase
{
	/// <summary>
	/// Greyed out and disabled during the tutorial, and hidden while the opponent's team is
	/// displayed.
	/// </summary>
	[SerializeField]
	protected UIButton SearchButton;

	[SerializeField]
	protected UIButton RecommondButton;
	
	/// <summary>
	/// Visible only in quarter 0, after the tutorial, while the user's team is displayed; Init and
	/// ChangeUserOrOpponent both apply this condition.
	/// </summary>
	[SerializeField]
	private GameObject benchRemoveButton;


	/// <summary>
	/// Both tweens are cached in Init and slide the model group and the data group off to the right
	/// and back in ChangeStamenOrBench.
	/// </summary>
	TweenPosition m_twPlayerGroup;
	TweenPosition m_twPlayerDataGroup;
		
	public GameOrganization()
	{
	}

	private void Start()
	{
	}
	
	private void OnDestroy()
	{
		// Clearing fall-through stops unhandled touches from being routed to this object once it
		// is gone.
		Kill();
		UICamera.fallThrough = null;
	}
	
	private void Update()
	{
		_Update();
	}

	
	#region　基底関数のオーバーライド
	/// <summary>
	/// 下スクロールリスト移動後の処理
	/// </summary>
	/// <param name="in_ItemDataIndex"></param>
	/// <param name="in_vDelta"></param>
	public override void OnDragList(int in_ItemDataIndex, Vector2 in_vDelta)
	{
		// Swipes on the list are ignored while a starter/bench slide is running, from when
		// m_isArrowPush is set until the reverse tween finishes.
		if (m_isArrowPush) return;
		if (m_isMoveEnd == false) return;

		base.OnDragList(in_ItemDataIndex, in_vDelta);
	}

	private void OnDisable()
	{		
		// Init sets the fall-through target again when the screen is set up.
		UICamera.fallThrough = null;
	}
	/// <summary>
	/// Refreshes the draw data of every roster slot, restarts the tactics icon fades, chooses which
	/// model set is visible and, during the tutorial, limits colliders; SetupPlayer and
	/// SetupPlayerBench call it after their models exist.
	/// </summary>
	public override void SetUpPlayerData(UserTeamData in_teamData, bool in_isUser = true)
	{
		// Zero entries mark empty roster slots and are skipped; SetupPlayer reads indices 0 to 4
		// as starters and 5 to 9 as bench.
		int[] teamMemberArray = TeamUtility.GetTeamMemberArray(in_teamData, UserTeamCategory.All);
		UserPlayerData[] userPlayerArray = null;
		if (in_isUser)
		{userPlayerArray = Singleton<GameStateManager>.Instance.UserPlayers.Value.ToArray();}
		else{userPlayerArray = Singleton<GameStateManager>.Instance.OpponentPlayers.ToArray();}

		PlayerDrawData tmpPlayerDrawData = null;
		GameObject tmpGameObject = null;

		List<TweenAlpha> tweenAlphaList = new List<TweenAlpha>();
		
		// チーム内のプレイヤー全員
		for (int i = 0; i < teamMemberArray.Length; ++i)
		{
			if(teamMemberArray[i] != 0)
			{
				// A result of -1 means the id is not in the chosen player list, which leads to an
				// empty-box drawing below.
				int index = CheckPlayerId(teamMemberArray[i], userPlayerArray, true);
				tmpGameObject = m_teamPlayerSetting.GetDataObj(in_isUser, teamMemberArray[i]);
				if (tmpGameObject != null) 
				{
					tmpPlayerDrawData = tmpGameObject.GetComponent<PlayerDrawData>();
					// UserPlayerにデータがあるか？
					if (index != -1)
					{
						Debug.LogError("+++++++++++++++++++++++++++++  " + index);
						// データ取得
						UserPlayerData userPlayerData = userPlayerArray[index];
						// The player is set in TeamUtility just before SetupData, which itself
						// takes no player argument.
						TeamUtility.SetUserPlayerData(userPlayerData);					
						TeamUtility.GetPlayerData(userPlayerData.player_id);
						// 描画セット（チーム用）
						tmpPlayerDrawData.SetupData(false, m_isUser);

						// Only active tactics icons are collected, so that all their fades start
						// together after the loop.
						var tweenAlpha = tmpPlayerDrawData.TacticsIconAlpha;
						
						if (tweenAlpha.gameObject.activeSelf)
						{
							tweenAlphaList.Add(tweenAlpha);
						}
					}
					else
					{
						// そうでなかったら
						// 描画セット（全員表示時用(空箱描画)）
						tmpPlayerDrawData.SetupData(in_isNull: true, in_isUser: m_isUser);
					}
				}
			}

			// Placeholder slots are keyed by i * -10, as in CreateEmptyPlayerObject; for example,
			// slot 3 uses -30.
			tmpGameObject = m_teamPlayerSetting.GetDataObj(in_isPlayer : true, in_index : (i * -10));
			if (tmpGameObject != null) 
			{
				tmpPlayerDrawData = tmpGameObject.GetComponent<PlayerDrawData>();
				if (tmpPlayerDrawData != null) 
				{
					tmpPlayerDrawData.SetupData(in_isNull: true, in_isUser: in_isUser);
				}
			}
		}
		tmpGameObject = null;
		tmpPlayerDrawData = null;

		if (tweenAlphaList.Count != 0)
		{
			foreach (var tweenAlpha in tweenAlphaList)
			{
				// Each fade is enabled and rewound before playing, so it restarts from its start
				// value even if it has played before.
				tweenAlpha.enabled = true;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.PlayForward();
			}
		}

		//パートナータグモデルの表示切り替え
		m_teamPlayerSetting.PartnerModelTagSet();

		//どちらか片方を表示
		if(Singleton<GameStateManager>.Instance.IsFinishTutorial)
		{
			// After the tutorial, only the displayed team's models show: starters or bench, chosen
			// by m_isStartingMember, with the other team hidden.
			if(m_isUser)
			{
				m_teamPlayerSetting.UserPlayerModelActiveControl(m_isStartingMember, !m_isStartingMember);
				m_teamPlayerSetting.PartnerPlayerModelActiveControl(false, false);
			}
			else
			{
				m_teamPlayerSetting.UserPlayerModelActiveControl(false, false);
				m_teamPlayerSetting.PartnerPlayerModelActiveControl(m_isStartingMember, !m_isStartingMember);
			}
		}
		else
		{
			//クォーター０のベンチメンバーは表示しない
			if (Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 0)
			{
				// In quarter 0 of the tutorial, every model is hidden and the method returns
				// early, skipping the collider setup, the list refresh and the fade-in.
				m_teamPlayerSetting.UserPlayerModelActiveControl(false, false);
				m_teamPlayerSetting.PartnerPlayerModelActiveControl(false, false);				
				return;
			}
			else
			{
				m_teamPlayerSetting.UserPlayerModelActiveControl(m_isStartingMember, !m_isStartingMember);
				m_teamPlayerSetting.PartnerPlayerModelActiveControl(false, false);
			}

			//チュートリアルで指定されたポジションの選手のコライダーオンのみ
			m_teamPlayerSetting.UserPlayerColliderEnableOnec(false, TeamUtility._UserTeamData.user_player_id1);
			m_teamPlayerSetting.UserPlayerColliderEnableOnec(false, TeamUtility._UserTeamData.user_player_id2);
			m_teamPlayerSetting.UserPlayerColliderEnableOnec(false, TeamUtility._UserTeamData.user_player_id3);
			m_teamPlayerSetting.UserPlayerColliderEnableOnec(false, TeamUtility._UserTeamData.user_player_id4);
			m_teamPlayerSetting.UserPlayerColliderEnableOnec(false, TeamUtility._UserTeamData.user_player_id5);
			// All five starter colliders have just been switched off, and in quarter 3 exactly one
			// is turned back on: the starter in the slot that matches the first bench player's
			// main position; for example, a Center on the bench re-enables user_player_id5.
			if (Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 3)
			{
				int index = TeamUtility._UserTeamData.user_player_id_bench1;
				UserPlayerData in_data = PlayerDataUtility.GetUserPlayerData(TeamUtility._UserPlayerDataArray, index);
				// PointGuard to Center map to slots 1 to 5; any other position matches no case and
				// leaves every collider off, yet the position is still recorded below.
				switch ((PositionId)DataBase.Players.Get(in_data.player_id).position_id_main)
				{
					case PositionId.PointGuard:
					m_teamPlayerSetting.UserPlayerColliderEnableOnec(true, TeamUtility._UserTeamData.user_player_id1);
						m_tutorialUserPlayerId = TeamUtility._UserTeamData.user_player_id1;
						break;

					case PositionId.ShootingGuard:
					m_teamPlayerSetting.UserPlayerColliderEnableOnec(true, TeamUtility._UserTeamData.user_player_id2);
						m_tutorialUserPlayerId = TeamUtility._UserTeamData.user_player_id2;
						break;

					case PositionId.SmallForward:
					m_teamPlayerSetting.UserPlayerColliderEnableOnec(true, TeamUtility._UserTeamData.user_player_id3);
						m_tutorialUserPlayerId = TeamUtility._UserTeamData.user_player_id3;
						break;
						
					case PositionId.PowerForward:
					m_teamPlayerSetting.UserPlayerColliderEnableOnec(true, TeamUtility._UserTeamData.user_player_id4);
						m_tutorialUserPlayerId = TeamUtility._UserTeamData.user_player_id4;
						break;

					case PositionId.Center:
						m_teamPlayerSetting.UserPlayerColliderEnableOnec(true, TeamUtility._UserTeamData.user_player_id5);
						m_tutorialUserPlayerId = TeamUtility._UserTeamData.user_player_id5;
						break;
				}

				// The position is stored in a static field of the base class before TeamScene
				// builds its tutorial list; the lookup needs an object named SceneState.
				TeamOrganizationBase.m_tutorialPositionId = (PositionId)DataBase.Players.Get(in_data.player_id).position_id_main;
				GameObject.Find("SceneState").GetComponent<TeamScene>().TutorialListSetting();
			}
		}

		//リストを再描画
		if (false == m_isArrowPush)
		{
			// Skipped while m_isArrowPush is set, that is, while a starter/bench slide has not
			// finished.
			m_saveListPoolCreator.refreshTableView();
		}
		m_selectListIndex = 0;

		//先攻のみ
		if(in_isUser)
		{
			//一番最初だけ再生
			if (m_isRun == false)
			{
				// Runs only on the first call for the user side; setting m_isRun also turns on
				// OnPress and OnDrag. During the tutorial, the fade callback shows the match
				// tutorial, and its OK button asks TeamScene to activate the tutorial model.
				FadeManager.Instance.FadeIn(0.7f, () =>{
				// ステートがチームの場合はフェードインしてチュートリアルを表示
					if (Singleton<GameStateManager>.Instance.IsFinishTutorial == false)
					{
						Singleton<TutorialManager>.Instance.ShowMatchTutorial();
						Singleton<TutorialManager>.Instance.SetupOkButtonCallback(() => {
							GameObject.Find("SceneState").GetComponent<TeamScene>().CallTutorialModelActive();});
					}
				}, false, true);
			}
			m_isRun = true;
		}	
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init(TeamScene teamScene)
	{
		// The fall-through target makes this object receive NGUI presses and drags that hit no
		// other collider, which drives OnPress and OnDrag.
		m_TeamScene = teamScene;

		UICamera.fallThrough = this.gameObject;

		m_vBeforePos = new Vector3(0, 0, 0);
		// The button label names the half it switches to, so it starts as bench while the starters
		// are shown.
		EventDelegate.Add(this.RightButton.onClick, ChangeStamenOrBench);
		Utility.GetComponentInChildren<UILabel>(this.RightButton).text = TextDataManager.Change("COMMON_PLAYER_LIST_CONDITION_BENCH");

		//アニメーション再生用
		m_twPlayerGroup = m_PlayeObject.GetComponent<TweenPosition>();
		m_twPlayerDataGroup = m_PlayerDataGroupObj.GetComponent<TweenPosition>();
		
		this.m_isMoveEnd = true;

		//ダイアログボックス初期化
		PopUpGroup.gameObject.SetActive(true);
		EventDelegate.Add(PopUpGroup.Ok_Button.GetComponentInChildren<TweenButtonCustom>().onFinish, OnClickOk);
		EventDelegate.Add(PopUpGroup.Cancel_Button.GetComponentInChildren<TweenButtonCustom>().onFinish, OnClickCancel);
		PopUpGroup.gameObject.SetActive(false);

		TeamButtonAccess.SetTacticsId(true, TeamUtility._UserTeamData.tactics_id);
		TeamButtonAccess.SetTotalData(true, true);

		TeamButtonAccess.TeamChangeButtonActive = true;

		// チェンジボタンのラベル表示
		TeamButtonAccess.ChangeButtonLabel(in_isDrawUserTeam: m_isUser);
		
		TeamNameAndScoreAccess.Init(in_isPlayerOnly: false);

		benchRemoveButton.SetActive(Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 0 &&
			Singleton<GameStateManager>.Instance.IsFinishTutorial &&
			m_isUser);

		// もしチュートリアル中なら検索ボタンを押せなくする
		if (Singleton<GameStateManager>.Instance.IsFinishTutorial == false)
		{
			// During the tutorial, each child widget is tinted mid-grey (0.5 per channel) and the
			// buttons are disabled.
			var buttons = new UIButton[]{SearchButton, RecommondButton};
			for (var i = 0; i < buttons.Length; ++i)
			{
				foreach (var uiWidget in buttons[i].gameObject.GetComponentsInChildren<UIWidget>())
				{
					uiWidget.color = new Color(0.5f, 0.5f, 0.5f);
				}
				
				buttons[i].isEnabled = false;
			}
		}
	}

	public override void Kill()
	{
		// Nulling the reference makes a later call, such as the one from OnDestroy, do nothing.
		if(m_playerDetailsObj!=null)
		{
			UnityEngine.Object.Destroy(m_playerDetailsObj);
			m_playerDetailsObj = null;
		}
	}

	public override void ChangeDrawSubWindow(bool in_isDrawSubWindow, bool in_isActiveControl = true)
	{
		// The change button is hidden while the sub window is shown and returns when it closes.
		base.ChangeDrawSubWindow(in_isDrawSubWindow, in_isActiveControl);

		// ウィンドウがOFFならチェンジボタンを押せなくする
		RightButton.gameObject.SetActive(in_isDrawSubWindow==false);
	}

	public override void OnClickOk()
	{
		base.OnClickOk();

		// チュートリアルをやっていないならチュートリアル画面を表示
		if (Singleton<GameStateManager>.Instance.IsFinishTutorial == false)
		{
			// After the dialog closes, the match tutorial is shown again if the tutorial is not
			// finished.
			Singleton<TutorialManager>.Instance.ShowMatchTutorial();
		}
	}

	public override void OnClickCancel()
	{
		base.OnClickCancel();
	}
	public override void OnClickListItem(int in_listIndex)
	{
		// List taps are ignored during a starter/bench slide, just as drags are.
		if (m_isArrowPush) return;
		if (m_isMoveEnd == false) return;

		base.OnClickListItem(in_listIndex);
	}

	/// <summary>
	/// Hides the current team's models, flips m_isUser, returns to the starters, redraws labels and
	/// the court, rebuilds the list, resets killer effects and recreates the models.
	/// </summary>
	public void ChangeUserOrOpponent()
	{
		// 3Dモデルのドラッグ中なら何もしない

		if (IsOnDragPlayerModel())
		{
			return;
		}

		// This test uses the value before the flip, so it hides the side that was shown until now.
		if (m_isUser)
		{
			m_teamPlayerSetting.UserPlayerModelActiveControl(false, false);			
			SearchButton.gameObject.SetActive(false);
			RecommondButton.gameObject.SetActive(false);
		}
		else
		{
			m_teamPlayerSetting.PartnerPlayerModelActiveControl(false, false);
			SearchButton.gameObject.SetActive(true);
			RecommondButton.gameObject.SetActive(true);
		}

		m_isUser = !m_isUser;
		m_isStartingMember = true;

		benchRemoveButton.SetActive(Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 0 &&
			Singleton<GameStateManager>.Instance.IsFinishTutorial &&
			m_isUser);

		Utility.GetComponentInChildren<UILabel>(this.RightButton).text = TextDataManager.Change("COMMON_PLAYER_LIST_CONDITION_BENCH");
		// The court is "court" for the user and "court2" for the opponent. m_isStartingMember was
		// just set to true, so the flip on the next line is always Nothing here.
		CourtSprite.spriteName = m_isUser?"court":"court2";
		CourtSprite.flip = (m_isUser || m_isStartingMember)?UISprite.Flip.Nothing:UISprite.Flip.Horizontally;
				

		//ラベル再描画
		TeamButtonAccess.ChangeButtonLabel(in_isDrawUserTeam: m_isUser);
		// The opponent's side gets tactics id 0.
		TeamButtonAccess.SetTacticsId(m_isUser, m_isUser ? TeamUtility._UserTeamData.tactics_id: 0);
		TeamButtonAccess.SetTotalData(m_isUser, false);
		// The header is redrawn only when the match type is Raid and the previous scene was
		// SpecialMatch.
		if (TeamUtility._MatchType == MatchType.Raid && Singleton<GameStateManager>.Instance.PrevScene == GameScene.SpecialMatch)//初めてのレイド戦
		{
			SetHeader(m_isUser, false);
		}

		//リスト再生成
		ListReset();

		m_TeamScene.ResetKillerEffect();
		//選手の再配置

		StartCoroutine(SetupPlayer(m_isUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData, m_isUser));

		// StartCoroutine returns at SetupPlayer's first yield, so this call can run before all
		// models exist.
		m_teamPlayerSetting.AnimationChangeAll(m_isUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData, m_isStartingMember, m_isUser);
	}

	/// <summary>
	/// A two-phase slide: the groups move off screen, the half is swapped and rebuilt in the first
	/// finish callback, then the groups slide back and input unlocks in the second.
	/// </summary>
	public override void ChangeStamenOrBench()
	{

		if (m_isArrowPush) return;
		if (m_isMoveEnd == false) return;

		if (IsOnDragPlayerModel())
		{
			return;
		}

		if (m_twPlayerGroup != null)
		{
			m_isArrowPush = true;
			m_isMoveEnd = false;
			m_twPlayerGroup.from = new Vector3(0, 13f, 0);
			// The target x is half the panel width plus 100; for example, a width of 1136 gives
			// 668, which puts the group past the right edge. y stays at 13.
			m_twPlayerGroup.to = new Vector3(m_uiPanel.GetViewSize().x / 2 + 100f, 13f, 0);
			m_twPlayerGroup.PlayForward();
			// Both callbacks are added as one-shot, so this one does not fire again when the
			// reverse playback finishes; the nested one clears the flags instead.
			EventDelegate.Add(m_twPlayerGroup.onFinished, () => {
			m_isStartingMember = !m_isStartingMember;
			Utility.GetComponentInChildren<UILabel>(this.RightButton).text = TextDataManager.Change((m_isStartingMember==true)?"COMMON_PLAYER_LIST_CONDITION_BENCH":"COMMON_PLAYER_LIST_CONDITION_STARTER");
			// The bench court is "court_sub" for either team.
			CourtSprite.spriteName = m_isStartingMember?(m_isUser?"court":"court2"):"court_sub";
			// The court is flipped only when the opponent's bench is shown, where m_isUser and
			// m_isStartingMember are both false.
			CourtSprite.flip = (m_isUser || m_isStartingMember)? UISprite.Flip.Nothing : UISprite.Flip.Horizontally;
				
			if(IsUser)
			{
				StartCoroutine(SetupPlayer(TeamUtility._UserTeamData));

				m_teamPlayerSetting.AnimationChangeAll(TeamUtility._UserTeamData, m_isStartingMember, true);	
			}
			else
			{
				StartCoroutine(SetupPlayer(TeamUtility._PartnerTeamData, false));

				m_teamPlayerSetting.AnimationChangeAll(TeamUtility._PartnerTeamData, m_isStartingMember, false);
			}
			m_twPlayerGroup.PlayReverse();
			m_twPlayerDataGroup.PlayReverse();
			EventDelegate.Add(m_twPlayerGroup.onFinished, () => {
			m_isArrowPush = false;
			m_isMoveEnd = true;
			m_isDragEnd = false;}, true);
			}, true);
		}
		if (m_twPlayerDataGroup != null)
		{
			m_twPlayerDataGroup.from = new Vector3(0, 0, 0);
			m_twPlayerDataGroup.to = new Vector3(m_uiPanel.GetViewSize().x / 2 + 100f, 0, 0);
			m_twPlayerDataGroup.PlayForward();
		}
		
	}

	/// <summary>
	/// Creates one bench model only when the data index is not negative, with a fixed rotation of
	/// -140 degrees for the user or 140 degrees for the opponent, a scale of 70, and member 0 or 1.
	/// </summary>
	public IEnumerator SetupPlayerBenchOnce(int in_benchUserPlayerIndex , int in_benchPlayerDataIndex, int in_jerseyNumber, Vector3 in_pos , bool in_isUser)
	{
		if (in_benchPlayerDataIndex >= 0)
		{
			yield return StartCoroutine(m_teamPlayerSetting.CreatePlayer(
				in_benchUserPlayerIndex,
				in_benchPlayerDataIndex,
				in_jerseyNumber,
				in_isUser ? Singleton<GameStateManager>.Instance.User.Value.original_team_id : Singleton<GameStateManager>.Instance.OpponentUser.original_team_id,
				in_pos,
				in_rot: in_isUser ? new Vector3(0.0f, -140f, 0.0f) : new Vector3(0.0f, 140f, 0.0f),
				in_scale: new Vector3(70, 70, 70),
				in_playerMember: in_isUser ? 0 : 1,
				in_callBack: null));
		}
	}

	/// <summary>
	/// Walks bench slots 5 to 9 whatever m_isStartingMember is. Empty slots get a placeholder only
	/// on the user side; for example, slot 7 uses key -70. It ends by refreshing the draw data.
	/// </summary>
	public IEnumerator SetupPlayerBench(bool in_isUser = true)
	{
		Int32[] idArray = in_isUser ? SearchPlayerId(TeamUtility._UserTeamData) : SearchPlayerId(TeamUtility._PartnerTeamData, false);
		var uniformNumber = GetUniformNumberArray(in_isUser);

		int[] userPlayerIdArray = TeamUtility.GetTeamMemberArray(in_isUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData, UserTeamCategory.All);

		for (Int32 i = 5; i < 10; i++)
		{
			if (idArray[i] >= 0)
			{
				yield return StartCoroutine(SetupPlayerBenchOnce(userPlayerIdArray[i], idArray[i], uniformNumber[i], (in_isUser ? m_modelLocalPositionArray[i]:m_modelPartnerLocalPositionArray[i]) , in_isUser));
			}
			else
			{
				if (in_isUser)
				{
					m_teamPlayerSetting.CreateEmptyPlayerObject(i * -10, i * -10, m_modelLocalPositionArray[i]);
				}
			}
		}

		SetUpPlayerData(in_isUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData, in_isUser);
	}

	public override IEnumerator SetupPlayer(UserTeamData in_teamData, bool in_isUser = true)
	{
		// The flag stays true until the list refresh below completes.
		Singleton<GameStateManager>.Instance.IsStartUpdateOrganization = true;

		LoadingManager.Instance.ShortLoadingDraw(true);
			
		Int32[] idArray = SearchPlayerId(in_teamData, in_isUser);
		var uniformArray = GetUniformNumberArray(in_isUser);
		int[] userPlayerIdArray = TeamUtility.GetTeamMemberArray(in_teamData, UserTeamCategory.All);
		int originalTeamId =
			in_isUser
			? Singleton<GameStateManager>.Instance.User.Value.original_team_id
			: Singleton<GameStateManager>.Instance.OpponentUser.original_team_id;
		// Starters use slots 0 to 4 and bench uses 5 to 9. index is the slot within the shown
		// half, so bench slot 8 puts effect 3 at model position 3.
		int startId = m_isStartingMember ? 0 : 5;
		int endId = m_isStartingMember ? 5 : 10;
		
		for (Int32 i = startId; i < endId; i++)
		{
			var index = i;
			if (m_isStartingMember == false)
			{
				index = i - 5;
			}
			
			// A negative data index means the slot has no player. Opponent slots then get no
			// placeholder object but still an effect with id 0.
			if (idArray[i] >= 0)
			{
				yield return StartCoroutine(m_teamPlayerSetting.CreatePlayer(
					userPlayerIdArray[i],
					idArray[i],
					uniformArray[i],
					originalTeamId,
					in_isUser ? m_modelLocalPositionArray[i] : m_modelPartnerLocalPositionArray[i],
					in_rot: in_isUser ? m_teamPlayerSetting.UserPlayerRotation[i] : m_teamPlayerSetting.OpponentPlayerRotation[i],
					in_scale: new Vector3(70, 70, 70),
					in_playerMember: in_isUser ? 0 : 1,
					in_callBack: null));
				
				if (in_isUser)
				{
					m_TeamScene.SetKillerPlayerEffect(index, userPlayerIdArray[i], m_modelLocalPositionArray[index]);
				}
				else
				{
					m_TeamScene.SetKillerPlayerEffect(index, userPlayerIdArray[i], m_modelPartnerLocalPositionArray[index]);
				}
			}
			else
			{
				if (in_isUser)
				{
					m_teamPlayerSetting.CreateEmptyPlayerObject(i * -10, i * -10, in_isUser ? m_modelLocalPositionArray[i] : m_modelPartnerLocalPositionArray[i]);

					if (in_isUser)
					{
						m_TeamScene.SetKillerPlayerEffect(index, 0, m_modelLocalPositionArray[index]);
					}
					else
					{
						m_TeamScene.SetKillerPlayerEffect(index, 0, m_modelPartnerLocalPositionArray[index]);
					}
				}
				else
				{
					m_TeamScene.SetKillerPlayerEffect(index, 0, m_modelPartnerLocalPositionArray[index]);
				}
			}
		}

		SetUpPlayerData(in_teamData, in_isUser);

		// Waits one frame per iteration until the list pool reports that its refresh is finished.
		while (m_saveListPoolCreator.IsFinishedRefresh == false)
		{
			yield return true;
		}
		
		LoadingManager.Instance.DestroyObj();

		Singleton<GameStateManager>.Instance.IsStartUpdateOrganization = false;
	}

	private void OnPress(bool in_isPressed)
	{
		// Presses are ignored before the first fade-in, in drag mode, or during the tutorial; a
		// start point is recorded only when no slide is running.
		if (m_isRun == false) return;
		if (m_isDragModeOn) return;
		if (Singleton<GameStateManager>.Instance.IsFinishTutorial == false) return; 
		
		Debug.Log("Call OnPress");
		if (in_isPressed == true && m_isMoveEnd)
		{
			m_isDragEnd = false;
			m_vBeforePos = Input.mousePosition;
		}
	}

	/// <summary>
	/// Measures the horizontal distance from the press point with Input.mousePosition. More than
	/// 125 pixels either way switches starter/bench once; for example, pressing at x=300 and moving
	/// to 430 gives 130 and switches, while 400 gives 100 and does not.
	/// </summary>
	private void OnDrag(Vector2 in_vDelta)
	{
		if (m_isRun == false) return;
		if (Singleton<GameStateManager>.Instance.IsFinishTutorial == false) return; 
		if (m_isDragEnd) return;
		if (m_isDragModeOn) return;
		if(PopUpGroup.IsCheckActive()) return;
		
		Debug.Log("Call OnDrag");
		Vector3 vDelta = Input.mousePosition - m_vBeforePos;
		if (vDelta.x > 125f)
		{
			// m_isDragEnd blocks further switches until the next press or until the slide
			// finishes.
			m_isDragEnd = true;
		}
		else if (vDelta.x < -125f)
		{
			m_isDragEnd = true;
		}
		if (m_isDragEnd)
		{
			ChangeStamenOrBench();
		}
	}
	#endregion
}
