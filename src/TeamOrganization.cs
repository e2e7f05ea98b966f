/*
 * Runs the team organization screen on top of TeamOrganizationBase, showing either the five
 * starters or the five bench players of the current team as 3D models. Switching halves, by the
 * right button or a long horizontal swipe, slides the player groups off screen, rebuilds the
 * models with SetupPlayer, and slides them back in. SetupPlayer creates the models one after
 * another and then calls SetUpPlayerData to fill each model's display data. While a slide runs,
 * m_isArrowPush and m_isMoveEnd block list clicks, drags and further switches, and m_isRun marks
 * that the first setup has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamOrganization : TeamOrganizationBase {

    TweenPosition m_twPlayerGroup;
    TweenPosition m_twPlayerDataGroup;

	void Start () 
	{
        
	}

	void OnDestroy()
	{
        Kill();

		// forkした後は、このタイミングで行っておかないと挙動がおかしくなる
		UICamera.fallThrough = null;
	}

	void Update()
	{
		// 共通update処理
		_Update();
	}

	/// <summary>
	/// ドラッグ ポジションが中央から移動するドラッグ処理をオーバーライド
	/// </summary>
	/// <param name="in_ItemDataIndex"></param>
	/// <param name="in_vDelta"></param>
	public override void OnDragList(int in_ItemDataIndex, Vector2 in_vDelta)
	{
		// Ignored while the starter/bench slide is running, as OnClickListItem is below.
		if (m_isArrowPush || m_isMoveEnd == false)
		{
			return;
		}

		base.OnDragList(in_ItemDataIndex, in_vDelta);
	}

	public override void Init(TeamScene teamScene)
    {
		m_TeamScene = teamScene;
		// Touches that hit no widget are sent to this object, which is how OnPress and OnDrag
		// below receive swipes on empty screen space; OnDestroy clears it again.
		UICamera.fallThrough = this.gameObject;

		// コールバック追加
		EventDelegate.Add (RightButton.onClick, ChangeStamenOrBench);

		//テキスト更新
		Utility.GetComponentInChildren<UILabel>(RightButton, true).text = DataBase.TextResources.Change("COMMON_PLAYER_LIST_CONDITION_BENCH");

		m_isMoveEnd = true;
		m_twPlayerGroup = m_PlayeObject.GetComponent<TweenPosition>();
		// Next, the popup is activated only while its button handlers are registered, because
		// GetComponentInChildren skips inactive objects by default.
		m_twPlayerDataGroup = m_PlayerDataGroupObj.GetComponent<TweenPosition>();


		//ポップアップ情報をセットして起動
		PopUpGroup.gameObject.SetActive(true);

		// 決定ボタン
		EventDelegate.Add(PopUpGroup.Ok_Button.GetComponentInChildren<TweenButtonCustom>().onFinish, OnClickOk);
		// キャンセルボタン
		EventDelegate.Add(PopUpGroup.Cancel_Button.GetComponentInChildren<TweenButtonCustom>().onFinish, OnClickCancel);

		//ポップアップを非アクティブ
		PopUpGroup.gameObject.SetActive(false);

		// 戦術
		TeamButtonAccess.SetTacticsId(true, TeamUtility._UserTeamData.tactics_id);

		// 総合力
		TeamButtonAccess.SetTotalData( true, true );
		// チームボタンを非アクティブに
		TeamButtonAccess.TeamChangeButtonActive = false;
      
        // Passing true shows only the user's own header, without opponent or score.
        TeamNameAndScoreAccess.Init(true);
    }

	/// <summary>
	/// プレイヤーデータ更新
	/// </summary>
	/// <param name="TeamData"></param>
	public override void SetUpPlayerData(Network.UserTeamData in_teamData, bool in_isUser = true)
	{
		// Fills display data for the five shown places: member indexes 0 to 4 in starter mode and
		// 5 to 9 in bench mode.
		int[] playerIdArray = TeamUtility.GetTeamMemberArray(UserTeamCategory.All);
		Network.UserPlayerData[] userPlayeerData = Singleton<GameStateManager>.Instance.UserPlayers.Value.ToArray();

		PlayerDrawData playerDrawData = null;

		int start = (m_isStartingMember == true) ? 0 : 5;
		int end = (m_isStartingMember == true) ? 5 : 10;

		List<TweenAlpha> startAlpha = new List<TweenAlpha>();

		for(int i = start; i < end; i++)
		{
			if (playerIdArray[i] != 0)
			{
                // CheckPlayerId gives the member's index in the user's player list, or -1 when the
                // member is absent, in which case the place is drawn as empty.
                int target = CheckPlayerId(playerIdArray[i], userPlayeerData);
                playerDrawData = m_teamPlayerSetting.GetDataObj(true, playerIdArray[i]).GetComponent<PlayerDrawData>();

                if (target != -1)
				{
                    Debug.Log("+++++++++++++++++++++++++++++  " + target);
                    // ユーザー取得
                    Network.UserPlayerData user = userPlayeerData[target];
                    TeamUtility.SetUserPlayerData(user);
					// 選手取得
                    TeamUtility.GetPlayerData( user.player_id );

					playerDrawData.SetupData( false ,true );

					// Active tactics icon fades are collected and restarted together after the
					// loop, so they play in step.
					TweenAlpha ta = playerDrawData.TacticsIconAlpha;
					if (ta.gameObject.activeSelf == true)
					{
						startAlpha.Add(ta);
					}
                }
				else
				{
					playerDrawData.SetupData( true ,true );
				}
            }
			else 
			{
				// Empty places are looked up by the key i * -10 that SetupPlayer gives placeholder
				// objects, so bench index 7 is found as -70.
				GameObject dataObj = m_teamPlayerSetting.GetDataObj(true, i * -10);
				if (dataObj != null)
				{
					playerDrawData = dataObj.GetComponent<PlayerDrawData>();
					if (playerDrawData != null)
					{
						playerDrawData.SetupData( true , true );
					}
				}
            }
		}

		if (startAlpha.Count != 0)
		{
			foreach (TweenAlpha A in startAlpha)
			{
				A.enabled = true;
				A.ResetToBeginning();
				A.PlayForward();
			}
		}

		m_teamPlayerSetting.UserPlayerModelActiveControl(m_isStartingMember, !m_isStartingMember);

		if (m_isArrowPush == false)
		{
			// The list is refreshed only when this setup was not started by a half switch.
			m_saveListPoolCreator.refreshTableView();
		}

		if (m_isRun == false)
		{
			// The screen fades in only on the first setup, because m_isRun is set at the end of
			// this method.
			Singleton<FadeManager>.Instance.FadeIn(0.7f);
		}

		//テキストを設定
		if (this.RightButton.gameObject.activeSelf)
		{
			Utility.GetComponentInChildren<UILabel>(RightButton, true).text = DataBase.TextResources.Change((m_isStartingMember == true) ? "COMMON_PLAYER_LIST_CONDITION_BENCH" : "COMMON_PLAYER_LIST_CONDITION_STARTER");
		}

		// リストの選択位置を初期化
		m_selectListIndex = 0;

		// セットアップ終了
		m_isRun = true;
	}

    /// <summary>
    /// A second call finds the field null and does nothing.
    /// </summary>
    public override void Kill()
    {
        if (m_playerDetailsObj != null)
        {
            Object.Destroy(m_playerDetailsObj);
            m_playerDetailsObj = null;
        }
    }

	public override void ChangeDrawSubWindow(bool in_isDrawSubWindow, bool in_isActiveControl = true)
	{
		base.ChangeDrawSubWindow(in_isDrawSubWindow, in_isActiveControl);

		// スタメン・ベンチ切り替えを非アクティブに
		RightButton.gameObject.SetActive(!in_isDrawSubWindow);
	}

	public override void OnClickOk()
	{
		base.OnClickOk();
		Debug.Log ("<color=lime>Call TeamOrganization OnClick</color>");

	}

	public override void OnClickCancel()
	{
		base.OnClickCancel();
	}

	// リストをクリックした場合のデリゲート関数
    public override void OnClickListItem(int in_listIndex)
    {
    	if (m_isArrowPush || m_isMoveEnd == false)
    	{
    		return;
    	}

		base.OnClickListItem(in_listIndex);
	}

	/// <summary>
	/// スタメン＆ベンチ切り替え
	/// </summary>
	public override void ChangeStamenOrBench() 
    {
    	// Ignored while a slide runs or while a player model is being dragged.
    	if (m_isArrowPush || m_isMoveEnd == false)
    	{
    		return;
    	}

		if(IsOnDragPlayerModel() == true)
		{
			return;
		}

		if (m_twPlayerGroup != null)
		{
            // Both flags block input until the second finish handler below clears them.
            m_isMoveEnd = false;
            m_isArrowPush = true;
	        m_twPlayerGroup.from = new Vector3(0, 13, 0);
            // Slides the players right by half the panel width plus 100: with a view width of 1136
            // the target x is 668.
            m_twPlayerGroup.to = new Vector3(m_uiPanel.GetViewSize().x / 2 + 100, 13, 0);      
            m_twPlayerGroup.PlayForward();

	        // 終了時に削除
	        EventDelegate.Add(m_twPlayerGroup.onFinished,()=>{
				// Runs once when the slide-out ends: the mode flips, the models are rebuilt for
				// the new half, and both groups slide back. SetupPlayer is started but not
				// awaited, so the slide back runs while the models are still being created.
				m_isStartingMember = !m_isStartingMember;

	            //スタメンかベンチかによってボタンのテキストが変わるのでその更新
	            Utility.GetComponentInChildren<UILabel>(RightButton, true).text = DataBase.TextResources.Change((m_isStartingMember == true) ? "COMMON_PLAYER_LIST_CONDITION_BENCH" : "COMMON_PLAYER_LIST_CONDITION_STARTER");
                //スタメンかベンチかによってデータの更新
                StartCoroutine(SetupPlayer(TeamUtility._UserTeamData));
                // コートの切り替え
                SwitchCourt();
                m_teamPlayerSetting.AnimationChangeAll(TeamUtility._UserTeamData, m_isStartingMember);

	            m_twPlayerGroup.PlayReverse();
	            m_twPlayerDataGroup.PlayReverse();


	       		// Registered as one-shot from inside the first handler, so it fires when the
	       		// reverse slide finishes and re-enables input and swiping.
	       		EventDelegate.Add(m_twPlayerGroup.onFinished,()=>{
	            m_isArrowPush = false;
	            m_isMoveEnd = true;
				m_isDragEnd = false;
	    		}, true);                
	        	}, true);
		}

		if (m_twPlayerDataGroup != null)
		{
           // 開始
            m_twPlayerDataGroup.from = new Vector3(0, 0, 0);
            // The data group slides the same distance at y 0, but only the player group's tween
            // drives the mode change.
            m_twPlayerDataGroup.to = new Vector3(m_uiPanel.GetViewSize().x / 2 + 100, 0, 0);
            m_twPlayerDataGroup.PlayForward();
		}
	}

	// データCreate
    /// <summary>
    /// ちょっとここをヤバめというか、最低限にはなっているけれども後で使う可能性もあるので、このメソッドで全て行うようにしました。
    /// </summary>
    /// <param name="in_teamData"></param>
    /// <returns></returns>
	public override IEnumerator SetupPlayer(Network.UserTeamData in_teamData, bool in_isUser = true)
    {
		// チーム切り替え時に全ユーザークラスを取得
		int[] playerIdArray = SearchPlayerId(in_teamData);
        // Models are created one at a time, each CreatePlayer coroutine finishing before the next
        // starts, and SetUpPlayerData runs only after all five exist.
        int[] uniformNumArray = GetUniformNumberArray();// チームの数字を取得
        int[] userPlayerIdArray = TeamUtility.GetTeamMemberArray(in_teamData, UserTeamCategory.All);
        // The uniform team is the user's, or the opponent's when in_isUser is false.
        int OriginalTeamId = in_isUser ? Singleton<GameStateManager>.Instance.User.Value.original_team_id : Singleton<GameStateManager>.Instance.OpponentUser.original_team_id;
        if (m_isStartingMember == true)
		{
			// スタメンモード
			for (int i = 0; i < 5; i++)
			{
				yield return StartCoroutine(m_teamPlayerSetting.CreatePlayer(userPlayerIdArray[i], playerIdArray[i], uniformNumArray[i], OriginalTeamId, m_modelLocalPositionArray[i], m_teamPlayerSetting.UserPlayerRotation[i], new Vector3(70, 70, 70)));
                m_TeamScene.SetKillerPlayerEffect(i, userPlayerIdArray[i], m_modelLocalPositionArray[i]);
            }
		}
		else
        {
            // ベンチモード
            for (int i = 5; i < 10; i++)
			{
				// 選手データが設定されているか判断
				if (0 <= playerIdArray[i])
				{
					yield return StartCoroutine(m_teamPlayerSetting.CreatePlayer(userPlayerIdArray[i], playerIdArray[i], uniformNumArray[i], OriginalTeamId, m_modelLocalPositionArray[i], m_teamPlayerSetting.UserPlayerRotation[i], new Vector3(70, 70, 70)));
                    // Bench models use model positions 5 to 9, while the effect gets place index
                    // and position i - 5, so bench index 7 uses effect place 2.
                    m_TeamScene.SetKillerPlayerEffect(i - 5, userPlayerIdArray[i], m_modelLocalPositionArray[i-5]);
                }
				else
				{
					// A negative id means no player: a placeholder keyed i * -10 is created for
					// SetUpPlayerData to find, and the effect is given id 0.
					m_teamPlayerSetting.CreateEmptyPlayerObject(i * (-10), i * (-10), m_modelLocalPositionArray[i]);
                    m_TeamScene.SetKillerPlayerEffect(i - 5, 0, m_modelLocalPositionArray[i-5]);
                }
			}
		}

        // セットアップ
        SetUpPlayerData(in_teamData);
    }

    #region スタメンかベンチを表示しているときにユーザーがタッチ操作した時用処理

    private void OnPress(bool in_isPressed)
    {

    	// Records where a press starts, unless setup has not finished, drag mode is on, or a slide
    	// is running.
    	if (m_isRun == false || m_isDragModeOn == true)
    	{
    		return;
    	}
    	Debug.Log ("Call OnPress");
    	if (in_isPressed == true && m_isMoveEnd == true)
    	{
			m_isDragEnd = false;
        	m_vBeforePos = Input.mousePosition;
    	}
    }
		
    private void OnDrag(Vector2 in_vDelta)
    {
    	if (m_isRun == false)
    	{
    		return;
    	}

    	if (m_isDragEnd == true || m_isDragModeOn == true)
    	{
    		return;
    	}

    	if (PopUpGroup.IsCheckActive() == true)
    	{
    		return;
    	}

    	Debug.Log ("Call OnDrag");

        // A horizontal move of more than 125 pixels either way from the press point switches
        // halves; for example, a press at x 300 dragged to x 440 gives 140. m_isDragEnd then
        // blocks further switches until the next press resets it.
        Vector3 m_vDownUpDist = Input.mousePosition - m_vBeforePos;
     	if (m_vDownUpDist.x > 125f)
     	{
            m_isDragEnd = true;
        }
        else if (m_vDownUpDist.x < -125f)
        {
            m_isDragEnd = true;
        }

        if (m_isDragEnd == true)
        {
            ChangeStamenOrBench();
        }
    }
    #endregion
}
