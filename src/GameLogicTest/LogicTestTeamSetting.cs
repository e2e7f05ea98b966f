/*
 * Edits one team for the logic test screen, working on a copy of the data. InitTeamSetting clones
 * the first user team and every user player from GameStateManager, resets the name and tactics
 * inputs, and redraws ten slot items: five starters and five bench players. Clicking a slot opens
 * the player window for that player. If the id does not resolve, a new player is created and
 * placed in the first empty slot. Saving hands the name, tactics value and copy to
 * LogicTestSaveManager and then reloads a fresh copy. The recommend flow pushes the copy into
 * TeamUtility, lets the recommend window edit it, and Finish copies the team back.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using DataBase;

namespace GameLogicTest
{
	/// <summary>
	/// ロジックテスト チーム設定
	/// </summary>
	public class LogicTestTeamSetting : MonoBehaviour
	{
		[Header("----- SceneState -----")]
		public	GameLogicTestScene	m_GameLogicTestScene;

		[Header("----- チーム名 -----")]
		public	ParamInput					m_TeamName;

		[Header("----- 戦術ID -----")]
		public	ParamInput					m_TacticsNum;

		[Header("----- 選手名 -----")]
		public	LogicTestPlayerItem[]	m_StartingNames;

		[Header("----- 選手設定ウィンドウ -----")]
		public	PlayerSetWindow			m_PlayerSetWindow;

		[Header("----- チーム選択 -----")]
		public LogicTestTeamSelect 	m_TeamSelect;

		[Header("おすすめ編成")]
		public RecommendMemberSetting m_Recommend;

		/// <summary>
		/// Working copy that every handler reads and changes; it is null until InitTeamSetting or
		/// InitTeamSave runs, so UpdateSettingTop and the click handlers need one of those first.
		/// </summary>
		private LogicTestTeamData	m_TeamData;

		public LogicTestSaveTeamData m_SaveData;

		private enum OwnerType
		{
			User,
			Opp,
		}

		/// <summary>
		/// File name that InitTeamSave writes under the team data path.
		/// </summary>
		private static readonly string			SAVE_FILENAME			= "team.sav";

		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
		}

		/// <summary>
		/// チームの初期化
		/// </summary>
		public void InitTeamSetting()
		{
			// The team object created here is replaced by the clone below; the players list is
			// kept and filled by the loop.
			m_TeamData		= new LogicTestTeamData();
			m_TeamData.team	= new UserTeamData();
			m_TeamData.players	= new List<UserPlayerData>();

			// Index 0 means UserTeams.Value needs at least one entry for this screen to open.
			m_TeamData.team		= Singleton<GameStateManager>.Instance.UserTeams.Value[0].Clone() as UserTeamData;

			foreach ( UserPlayerData data in Singleton<GameStateManager>.Instance.UserPlayers.Value )
			{
				UserPlayerData copyData	= data.Clone() as UserPlayerData;
				m_TeamData.players.Add( copyData );
			}

			// The inputs go back to these defaults on every init, including the one that runs
			// after a save.
			m_TeamName.SetInputValue( "新規チーム" );
			m_TacticsNum.SetInputValue( 1 );

			UpdateSettingTop();

			gameObject.SetActive( true );
		}

		/// <summary>
		/// Slot indexes 0 to 4 take the starting ids and 5 to 9 the bench ids, so m_StartingNames
		/// needs at least ten items.
		/// </summary>
		public void UpdateSettingTop()
		{
			SetStartingNames(0, m_TeamData.team.user_player_id1);
			SetStartingNames(1, m_TeamData.team.user_player_id2);
			SetStartingNames(2, m_TeamData.team.user_player_id3);
			SetStartingNames(3, m_TeamData.team.user_player_id4);
			SetStartingNames(4, m_TeamData.team.user_player_id5);

			SetStartingNames(5, m_TeamData.team.user_player_id_bench1);
			SetStartingNames(6, m_TeamData.team.user_player_id_bench2);
			SetStartingNames(7, m_TeamData.team.user_player_id_bench3);
			SetStartingNames(8, m_TeamData.team.user_player_id_bench4);
			SetStartingNames(9, m_TeamData.team.user_player_id_bench5);
		}

		/// <summary>
		/// An id of 0 marks an empty slot and gives the item null data without a lookup; each item
		/// gets its slot index and OnClickPlayerCallback so its clicks come back here.
		/// </summary>
		private void SetStartingNames( int _num , int _userPlayerId )
		{
			UserPlayerData data	= null;

			if ( _userPlayerId != 0 )
			{
				data	= m_TeamData.GetUserPlayer( _userPlayerId );
			}

			m_StartingNames[_num].InitPlayerInfo( _num, OnClickPlayerCallback, data );
		}
	
		/// <summary>
		/// Only the user player id decides which player the window shows.
		/// </summary>
		public void OnClickPlayerCallback( int _id, int _userPlayerId )
		{
			UserPlayerData data	= m_TeamData.GetUserPlayer( _userPlayerId );

			if ( data == null )
			{
				// 配置転換で変な状態だった時は新規生成
				data				= new UserPlayerData();
				data.player_id		= 1;
				// The new id is the player count plus one, so with 12 players the new player gets
				// id 13.
				data.user_player_id	= m_TeamData.players.Count + 1;
				m_TeamData.players.Add( data );

				// Tries the slots in order, starters 1 to 5 and then bench 1 to 5, and writes the
				// new id into the first one holding 0; once a write succeeds, every later check is
				// skipped.
				bool	isSet	= false;
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id1, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id2, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id3, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id4, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id5, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id_bench1, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id_bench2, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id_bench3, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id_bench4, data.user_player_id );
				}
				if ( isSet == false )
				{
					isSet	= SetUserPlayerId( ref m_TeamData.team.user_player_id_bench5, data.user_player_id );
				}

				// Looks the player up again by its new id so the window gets the entry the team
				// data resolves.
				data	= m_TeamData.GetUserPlayer( data.user_player_id );
			}

			m_PlayerSetWindow.SetPlayerInfo( data );
		}

		/// <summary>
		/// Writes through ref into the team field only when it is 0 and returns whether it did,
		/// which is what stops the slot chain at the first free slot.
		/// </summary>
		private bool	SetUserPlayerId( ref int _userPlayerId, int _newId )
		{
			if ( _userPlayerId == 0 )
			{
				_userPlayerId	= _newId;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 保存ボタン押下
		/// </summary>
		public void OnClickSave()
		{
			// ユーザー設定保存
			LogicTestSaveManager.TeamDataSave( m_TeamName.m_ParamStringValue, m_TacticsNum.m_ParamValue, m_TeamData );

			// Reloads the working copy from game state, so the name and tactics inputs return to
			// their defaults after each save.
			InitTeamSetting();

			// 保存ポップ表示
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,"保存しました", () =>
			{
				SimpleDialogManager.Instance.Exit();
			});
		}

		/// <summary>
		/// 戻るボタン
		/// </summary>
		public void OnClickBack()
		{
			// Hides this panel and has the scene rebuild its user team data before the top menu is
			// shown again.
			gameObject.SetActive( false );
			m_GameLogicTestScene.InitUserTeamData();
			m_GameLogicTestScene.SetTopActive(true);
		}

		/// <summary>
		/// 削除ボタン押下
		/// </summary>
		public void OnClickDelete()
		{
			// Opens the team select list in delete mode.
			m_TeamSelect.InitTeamSerect(LogicTestTeamSelect.TeamMenuType.Delete);
		}

		/// <summary>
		/// Builds save data holding one team with id 0 from the first user team and the user
		/// players, puts it in LogicTestStateManager as the shared save data and writes it to
		/// team.sav.
		/// </summary>
		public void InitTeamSave()
		{	
			m_TeamData				= new LogicTestTeamData();
			m_TeamData.id			= 0;
			m_TeamData.name			= "デフォルトチーム";
			m_TeamData.players		= Singleton<GameStateManager>.Instance.UserPlayers.Value;			//必ずいる
			m_TeamData.team			= Singleton<GameStateManager>.Instance.UserTeams.Value[0];		//必ずいる
			LogicTestStateManager.m_SaveData	= new LogicTestSaveTeamData();
			LogicTestStateManager.m_SaveData.m_Teams	= new List<LogicTestTeamData>();
			LogicTestStateManager.m_SaveData.m_Teams.Add( m_TeamData );

			// 書き込み
			LogicTestSaveManager.Write<LogicTestSaveTeamData>( 	LogicTestStateManager.m_SaveData,
																          LogicTestSaveManager.GetTeamDataPath(),
																          SAVE_FILENAME );
		}

		/// <summary>
		/// おすすめ編成ボタン押下
		/// </summary>
		public void OnRecommend()
		{
			// TeamUtility is what the recommend window works on; Finish reads
			// TeamUtility._UserTeamData back into the working team.
			TeamUtility.SetUserTeamData( m_TeamData.team );
			TeamUtility.SetAllUserPlayerData( m_TeamData.players.ToArray() );

			// The team select's parent stays hidden while the recommend window is open; Finish
			// shows it again.
			m_TeamSelect.transform.parent.gameObject.SetActive( false );
			m_Recommend.gameObject.SetActive( true );
			m_Recommend.Init( Finish );
		}

		/// <summary>
		/// おすすめウィンドウ　終了
		/// </summary>
		/// <param name="in_isReset"></param>
		public void Finish( bool in_isReset = false )
		{
			m_TeamSelect.transform.parent.gameObject.SetActive( true );

			// The team and the tactics input are taken from the recommendation before the slots
			// are redrawn, so the slot list shows the recommended lineup.
			m_TeamData.team.CopyFrom( TeamUtility._UserTeamData );
			m_TacticsNum.SetInputValue( TeamUtility._UserTeamData.tactics_id );
			UpdateSettingTop();

			m_Recommend.gameObject.SetActive( false );
		}
	}
}
