/*
 * Fills the top panel of the playoff screen from the current championship schedule held by the
 * scene state. It sets the name, date range and info window, the entry button's two labels, and a
 * waiting panel chosen from the entry status and the games played. InitTopInfo must run before
 * ModelCreate, because it stores the award player ID that ModelCreate reads to build the reward
 * player model once and pose it. PresentModelInit then fills that player's stars, name, season and
 * position icon. InitNotOpenTopInfo and EasyNotOpen switch the panel to its not-held look, and
 * CheckOpening tests a time window against the local clock.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayOffTopInfo : MonoBehaviour
{
	/// <summary>
	/// Award player ID copied from the schedule at the end of InitTopInfo; a value of 0 makes
	/// ModelCreate do nothing.
	/// </summary>
	int m_PresentID;

	[HeaderAttribute( "---- SceneState ---" )]
	[SerializeField]
	PlayOffScene m_SceneState;

	[SerializeField]
	[HeaderAttribute( "---- 上部情報 ---" )]
	UILabel m_PlayOffName;		//プレーオッフの名前

	[SerializeField]
	UILabel m_PlayOffDayTime;		//プレーオッフの日時

	[HeaderAttribute( "---- 大会情報 ----" )]
	[SerializeField]
	ChampionshipInfoWindow m_InfoWindow;		//大会情報

	[HeaderAttribute( "---- エントリーボタン ---" )]
	[SerializeField]
	GameObject m_EntryButton;				//エントリーボタンのオブジェクト

	[SerializeField]
	UILabel m_Entry;						//上段の文字
	
	[SerializeField]
	UILabel m_EntryState;					//下段の文字

	[SerializeField]
	[HeaderAttribute( "---- チーム編成ボタン ---" )]
	GameObject m_TeamEditObject;			//チーム編成ボタンのオブジェクト

	[SerializeField]
	[HeaderAttribute( "---- カテゴリー進出ボタン ---" )]
	GameObject m_CategoryButton;			//カテゴリー進出ボタンのオブジェクト

	[SerializeField]
	[HeaderAttribute( "---- スケジュール/ランキングボタン ----" )]
	UIButton m_ScheduleButton;          //フェイズ選択ボタン

	[SerializeField]
	UIButton m_RankingButton;			//ランキングボタン

	[SerializeField]
	UIButton m_RankingRewardButton;		//ランキング報酬ボタン

	[HeaderAttribute( "---- プレゼント情報 ---" )]
	[SerializeField]
	GameObject m_ModelSet;				//モデルセット用GameObject

	[SerializeField]
	UILabel m_PlayerName;				//選手名
	
	[SerializeField]
	UILabel m_PlayerYear;				//年齢

	[SerializeField]
	UISprite m_PlayerPosition;			//ポジションマーク

	[SerializeField]
	UISprite[] m_Stars;					//レアリティ

	/// <summary>
	/// Created by the first ModelCreate call that finds the player; while it is set, later calls
	/// only pose it again.
	/// </summary>
	GameObject m_Player;				//モデルオブジェクト格納用

	[HeaderAttribute( "---- 未開催OBJ ---" )]
	[SerializeField]
	GameObject m_EntryWait;			//未開催表示

	[SerializeField]
	UILabel m_WaitTitle;				//未開催上部文字

	[SerializeField]
	UILabel m_Wait;						//未開催下部件文字

	/// <summary>
	/// エントリー上段文章
	/// </summary>
	public string EntryText
	{
		get{ return m_Entry.text; }
		set{ m_Entry.text = value; }
	}

	/// <summary>
	/// エントリー下段文章
	/// </summary>
	public string EntryStateText
	{
		get{ return m_EntryState.text; }
		set{ m_EntryState.text = value; }
	}

	/// <summary>
	/// トップの情報を更新
	/// </summary>
	public void InitTopInfo()
	{
		Network.ChampionshipCurrentScheduleData currentSchedule = m_SceneState.Scene.CurrentSchedule;
		
		// A null schedule returns before anything is written, so the panel keeps whatever it
		// showed before.
		if ( currentSchedule == null ) { return; }

		//フェイズ情報登録
		Network.ChampionshipPhaseScheduleData phaseData = currentSchedule.GetNowPhaseData();

		//プレーオッフの名前
		m_PlayOffName.text = DataBase.TextDataManagerBase< DataBase.ChampionshipNames >.Change( currentSchedule.open_number );

		//プレーオッフの開催日時
		m_PlayOffDayTime.text = Utility.ToDateTimeString( phaseData.start_at ) + "~" + Utility.ToDateTimeString( phaseData.end_at );

		//大会情報
		m_InfoWindow.SetInfoWindow( phaseData );

		//カテゴリー進出ボタンの有無
		m_CategoryButton.SetActive( currentSchedule.GetPhaseCnt() > 1 );

		// Each status decides which of the entry button, the waiting panel and the team edit
		// button are visible; a status outside these three cases leaves them unchanged.
		switch ( currentSchedule.entry_status )
		{
		case Network.EntryStatus.CannotEntry:		//エントリー不可
			EntryText = DataBase.TextDataManagerBase< DataBase.TextResources >.Change( "CHAMPIONSHIP_CANNOT_ENTRY" );
			m_EntryButton.SetActive( true );
			m_EntryWait.SetActive(false);
			m_TeamEditObject.SetActive( false );
			break;
			
		case Network.EntryStatus.NoEntry:			//未エントリー
			EntryText = DataBase.TextDataManagerBase< DataBase.TextResources >.Change( "COMMON_ENTRY" );
			EntryStateText = DataBase.TextDataManagerBase< DataBase.TextResources >.Change( "CHAMPIONSHIP_RANK_ORDER_NO_ENTRY" );
			m_EntryButton.SetActive( true );
			m_EntryWait.SetActive(false);
			m_TeamEditObject.SetActive( true );
			break;
			
		case Network.EntryStatus.Entried:			//進行状況を表す文字列の中でどれかを表示
			// Games played is wins plus losses in the current phase; with no user result it counts
			// as 0.
			int matchCount	= 0;
			if( phaseData.user_result != null ) {
				matchCount = phaseData.user_result.win + phaseData.user_result.lose;
			}
			Debug.Log( "<color=gray>総試合数: " + matchCount + "</color>" );
			//開催なら
			if ( currentSchedule.IsOpening() )
			{
				// The scene's flag is false while the event is in its open period and set to true
				// in the not-held branch below.
				m_SceneState.IsOpenCheck = false;
				//規定数の試合終了

				if( matchCount >= currentSchedule.max_game_cnt )
				{
					// Once the games played reach max_game_cnt, the entry button is swapped for
					// the waiting panel; for example, max 5 with 3 wins and 2 losses gives 5 >= 5.
					m_EntryButton.SetActive( false );
					m_EntryWait.SetActive( true );
					m_WaitTitle.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "CHAMPIONSHIP_ALL_MATCH_EXIT" );
					m_Wait.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "CHAMPIONSHIP_WAIT_EXIT" );
				}
				else
				{
					Debug.Log( "<color=lime>開催中</color>" );
					m_EntryButton.SetActive( true );
					m_EntryWait.SetActive( false );
					EntryText = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_GAME_CHALLENGE" );
					// The countdown shows the games left: max 5 after 3 played gives 2.
					EntryStateText = string.Format( DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "CHAMPIONSHIP_GAME_COUNTDOWN" ), currentSchedule.max_game_cnt - (matchCount) );
				}
			}
			else //開催していなければ
			{
				Debug.Log( "<color=red>開催していない</color>" );
				m_SceneState.IsOpenCheck = true;
				m_EntryButton.SetActive( false );
				m_EntryWait.SetActive( true );
				m_WaitTitle.text = DataBase.TextDataManagerBase< DataBase.TextResources >.Change( "CHAMPIONSHIP_ENTRY_COMPLETED" );
				m_Wait.text = DataBase.TextDataManagerBase< DataBase.TextResources >.Change( "CHAMPIONSHIP_ENTRY_STAGE_WAIT" );
			}
			// After entry, the team edit button is hidden in both the open and the not-held
			// branch.
			m_TeamEditObject.SetActive( false );
			break;
		}
		//進出プレゼント情報取得
		m_PresentID = currentSchedule.award_player_id;
	}

	/// <summary>
	/// モデルの作成
	/// </summary>
	public IEnumerator ModelCreate()
	{
		//IDが入っていれば表示
		if( m_PresentID != 0 )
		{		
			DataBase.PlayerData playerData = DataBase.Players.Get( m_PresentID );
			
			// When the ID is not found in the player table, nothing is created or posed.
			if( playerData != null )
			{ 
				if( m_Player == null )
				{
					// Waits for the model data check to finish, because PresentModelInit builds
					// the model right after it.
					yield return StartCoroutine( CT_ModelManager.Instance.CheckModelData(m_PresentID, playerData.original_team_id) );
					//モデル作成
					PresentModelInit();
				}
				
				// The pose is applied on every call, then the animation is stopped so the model
				// holds that pose.
				AnimationControll.ChangeAnim( m_Player, "pose_02", float.NegativeInfinity, -1, ANI_PLAY_MODE.PLAY );
				AnimationControll.StopAnim( m_Player );
			}
		}
	}

	/// <summary>
	/// モデルの作成
	/// </summary>
	private void PresentModelInit()
	{
		DataBase.PlayerData playerData = DataBase.Players.Get( m_PresentID );

		// Reads the player again from m_PresentID, so it relies on ModelCreate having already
		// checked that the player exists.
		m_Player = CT_ModelManager.Generate( m_PresentID, playerData.original_team_id, playerData.uniform_number, true );
		m_Player.transform.localRotation 	= Quaternion.Euler( -7f, 160f, -4.230011f );
		m_Player.transform.parent 			= m_ModelSet.transform;
		m_Player.transform.localPosition 	= new Vector3( -0.8048399f, -0.9387914f, 0.277553f );
		m_Player.transform.localScale 		= Vector3.one;
		
		CT_ModelManager.AttachBallOnHand( m_Player, false, -20f, 90f, 0f );
		
		m_Player.layer = 16;
		
		//レアリティ
		
		int rarity = DataBase.Rarities.Get( playerData.rarity_id ).rarity;
		// One star is switched on per rarity level, starting at index 0, and every lit star gets
		// the same colour taken from the player ID; stars past that count keep whatever state they
		// already had.
		for ( int i = 0; i < rarity; i++ )
		{
			m_Stars[i].gameObject.SetActive( true );
			
			//レアリティごとに色を変更する
			m_Stars[i].color = PlayerDataUtility.GetPlayerRarityColor( playerData.player_id );
		}
		
		m_PlayerName.text 		= DataBase.PlayerNames.ChangeFromSamePlayerId( playerData.same_player_id );
		m_PlayerYear.text		= playerData.season;
		m_PlayerPosition.spriteName = PlayerDataUtility.GetPositionIconName( playerData.position_id_main );
	}

	/// <summary>
	/// プレーオフトップ情報を未開催時のものに更新
	/// </summary>
	public void InitNotOpenTopInfo()
	{
		//プレーオッフの名前
		m_PlayOffName.text = "-";
		
		//プレーオッフの開催日時
		m_PlayOffDayTime.text = "-";
		
		//大会情報
		m_InfoWindow.SetNotOpenInfoWindow();

		//エントリー下段文章
		EntryStateText = DataBase.TextDataManagerBase< DataBase.TextResources >.Change( "CHAMPIONSHIP_CANNOT_ENTRY" );

		//プレゼント情報を消す
		m_PlayerName.gameObject.SetActive(false);
		m_PlayerPosition.gameObject.SetActive(false);
	}

	//進出ボタンを消す
	public void EasyNotOpen()
	{
		// Shows the waiting panel in place of the entry button without changing any of its texts.
		m_EntryButton.SetActive(false);

		m_EntryWait.SetActive(true);
	}

//オフラインチェック
	public static bool	CheckOpening( DateTime _start, DateTime _end )
	{
		Debug.Log(_start);
		Debug.Log(_end);
		//開始時刻前ならオフライン
		TimeSpan offlineStart = DateTime.Now - _start;
		// Returns true only when now is at or after _start and before _end. With a 10:00 to 12:00
		// window, 10:00 passes because the elapsed span is 0, while 12:00 fails because the
		// remaining span is 0.
		if ( offlineStart.TotalSeconds < 0 )
			return false;
		
		//終了時刻経過ならオフライン
		TimeSpan offlineEnd = _end - DateTime.Now;
		if ( offlineEnd.TotalSeconds <= 0 )
			return false;
		
		return true;
	}
}
