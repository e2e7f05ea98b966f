/*
 * Drives the pre-match panel for a quest battle: SetMatchInfo stores the quest entry, reads its
 * match-point cost and opponent team from either the normal or the special quest tables (chosen by
 * the special flag), and fills the cost labels. While the panel is active, Update keeps those
 * labels in step with the user's current match points. OnClickTeamScene checks the cost and takes
 * one of three paths: it writes the opponent's user, player and team data into GameStateManager
 * and fades to the Team scene; it reports that the maximum match points are too low; or it starts
 * the item-use flow. That flow uses the select-item popup, a server request and its callbacks, and
 * the shop dialog. m_isOnButton blocks repeated taps until a path hands control back, and
 * m_InfoState records whether the item-use flow is open.
 */
using UnityEngine;
using System.Collections.Generic;

using GameDecisions;
using StateTypes = GameDecisions.StateTypes;
using Popups.SelectItemToUse;
using DataBase;

/// <summary>
/// クエスト戦試合前情報.
/// </summary>
public class QuestMatchInfo : MatchInfoBase
{
	/// <summary>
	/// 情報用の状態.
	/// </summary>
	public enum MatchInfoState
	{
		MatchInfo = 0,	// 試合情報表示.
		ItemUse,		// アイテム使用.
	}

	/// <summary>
	/// Set to ItemUse when the item-use flow opens, and back to MatchInfo when the popup or dialog
	/// is cancelled, when the recovery request succeeds and when it fails.
	/// </summary>
	public MatchInfoState	m_InfoState;
	[Header("--- コスト関連 ---")]
	public UILabel			m_CurrentCost;			//	保有している試合コスト.
	public UILabel			m_NeedCost;				//	必要な試合コスト.
	public UILabel			m_AfterCost;			//	試合後の試合コスト.

	/// <summary>
	/// Starts at -1, so the first SetCostLabel call sees a change for any non-negative match_point
	/// even without the force flag.
	/// </summary>
	int 					m_Cost = -1;
	/// <summary>
	/// Match-point cost of the current quest, set in SetMatchInfo. It is subtracted in SetCostLabel
	/// to show the points left after the match.
	/// </summary>
	int 					m_NeedCostValue;

	/// <summary>
	/// Null until SetMatchInfo runs; OnClickTeamScene does nothing while it is null.
	/// </summary>
	QuestListData state_data;								//	クエストのデータ

	//	アイテム使用ポップアップ.
	public Popups.SelectItemToUse.Popup		m_selectItemPopup;

	/// <summary>
	/// Tap guard for OnClickTeamScene. It is cleared by the dialog close callback, by
	/// ShortageCostItemUse and by the recovery error callback, and it stays set on the path that
	/// leaves for the Team scene.
	/// </summary>
	public bool m_isOnButton = false;

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
		// SetCostLabel rewrites the labels only when match_point has changed, so calling it every
		// frame mostly costs one comparison.
		if( this.gameObject.activeSelf )
		{
			SetCostLabel();	
		}
	}

	/// <summary>
	/// Must run before OnClickTeamScene, because that method and both SetOppUserPlayers overloads
	/// read state_data.
	/// </summary>
	public void SetMatchInfo( QuestListData _data )
	{
		Network.UserData UserData = GameStateManager.Instance.User.Value;
		Network.OpponentUserData cOppData = new Network.OpponentUserData(); 

		state_data = _data;

		SetUserInfo( UserData );

		// The panel shows the opponent with a single-space nickname and the quest's battle level;
		// the team-name nickname is written later by SetOppUserData.
		cOppData.nickname = " ";
		cOppData.level = state_data.buttleLv;

		//	主力のクエストか
		if( !state_data.special )
		{
			// special == false selects the Quests and QuestTeams tables, and true selects
			// SpecialQuests and SpecialQuestTeams. Both are looked up by questId and questTeamId.
			m_NeedCostValue = DataBase.ManagerBase<DataBase.Quests,DataBase.QuestsData>.Get(state_data.questId).match_point_cost;
			cOppData.original_team_id	    		= 	DataBase.ManagerBase<DataBase.QuestTeams,DataBase.QuestTeamsData>.Get( state_data.questTeamId ).original_team_id;
		}
		//	特別のクエストか
		else
		{
			m_NeedCostValue = DataBase.ManagerBase<DataBase.SpecialQuests,DataBase.SpecialQuestsData>.Get(state_data.questId).match_point_cost;
			cOppData.original_team_id			 =  DataBase.ManagerBase<DataBase.SpecialQuestTeams,DataBase.SpecialQuestTeamsData>.Get( state_data.questTeamId ).original_team_id;
		}

		m_NeedCost.text = m_NeedCostValue.ToString();

		SetOppUserInfo( cOppData );
		// Forced, because m_Cost may already equal match_point from an earlier quest, and the
		// needed cost (and so the after-cost label) may differ.
		SetCostLabel( true );
	}

	/// <summary>
	/// チームシーンへの移動ボタン.
	/// </summary>
	public void OnClickTeamScene()
	{
		if (state_data == null)
		{
			return;
		}

		if ( m_isOnButton )
		{
			return;
		}

		// Set before the cost checks, so a second tap during the dialogs or the scene fade returns
		// at the check above.
		m_isOnButton = true;

		bool isCostCheck = false;
		bool isMaxCostCheck = false;

		//	主力のクエストか
		if( !state_data.special )
		{
			// isCostCheck is true when match_point >= cost. isMaxCostCheck is true when
			// max_match_point < cost, meaning even full points could not pay. Example: with cost
			// 12, max 10 and points 5, the max-cost message is shown; with cost 8, max 10 and
			// points 5, the item-use flow starts.
			isCostCheck = UserCostCheck( DataBase.ManagerBase<DataBase.Quests,DataBase.QuestsData>.Get(state_data.questId).match_point_cost );
			isMaxCostCheck = !UserMaxCostCheck( DataBase.ManagerBase<DataBase.Quests,DataBase.QuestsData>.Get(state_data.questId).match_point_cost );
		}
		//	特別のクエストか
		else
		{
			isCostCheck = UserCostCheck( DataBase.ManagerBase<DataBase.SpecialQuests,DataBase.SpecialQuestsData>.Get(state_data.questId).match_point_cost );
			isMaxCostCheck = !UserMaxCostCheck( DataBase.ManagerBase<DataBase.SpecialQuests,DataBase.SpecialQuestsData>.Get(state_data.questId).match_point_cost );
		}

		if( isCostCheck )
		{
			// Clears decision state before the opponent data for the new match is built.
			GameDecision.Clear();

			//	主力のクエストか
			if( !state_data.special )
			{
				QuestTeamsData cOppTeamData = DataBase.ManagerBase<DataBase.QuestTeams,DataBase.QuestTeamsData>.Get(state_data.questTeamId);
				// SetOppUserPlayers must run before SetOpponentTeam, because SetOpponentTeam
				// builds its slots from GameStateManager.OpponentPlayers.
				SetOppUserData( cOppTeamData );
				SetOppUserPlayers( cOppTeamData );
				SetOpponentTeam( cOppTeamData.tactics_id );
			}
			//	特別のクエストか
			else
			{
				SpecialQuestTeamsData cOppTeamData = DataBase.ManagerBase<DataBase.SpecialQuestTeams,DataBase.SpecialQuestTeamsData>.Get(state_data.questTeamId);
				SetOppUserData( cOppTeamData );
				SetOppUserPlayers( cOppTeamData );
				SetOpponentTeam( cOppTeamData.tactics_id );
			}

			TeamUtility._MatchType = StateTypes.MatchType.Quest;

			GamePlayerUtillity.ClearPlayersTiredness();

			// Half-second fade-out, then the Team scene loads. m_isOnButton is left set on this
			// path.
			Singleton<FadeManager>.Instance.FadeOut(0.5f, () => {
				Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team);
			});
		}
		else if( isMaxCostCheck )
		{
			//	最大試合コストが足りない.
			string text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_MAX_MATCHCOST_LACK_MESSAGE");
			SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE
												, text
												, () =>
												{
													// Closing the one-button dialog lets the button be
													// tapped again.
													m_isOnButton = false;
													SimpleDialogManager.Instance.Exit();
												});
		}
		else
		{
			//	アイテム使用.
			ShortageCostItemUse();
		}
	}

	/// <summary>
	/// 対戦相手のユーザーデータを設定（主力）.
	/// </summary>
	private void SetOppUserData( QuestTeamsData _team )
	{
		// Builds the opponent record from the quest team: user_id 1, nickname from the team-name
		// text table, the quest's battle level, and a zeroed win, lose, goal-difference and rank
		// record.
		Network.OpponentUserData cOppData = new Network.OpponentUserData();

		cOppData.user_id = 1;
		cOppData.nickname               =	TextDataManagerBase<OriginalTeamNames>.Change( _team.original_team_id );
		cOppData.level		          	=	state_data.buttleLv;
		cOppData.win                    =	0;
		cOppData.lose				  	=	0;
		cOppData.goal_diff				=	0;
		cOppData.rank		        	=	0;
		cOppData.original_team_id       = 	_team.original_team_id;


		GameStateManager.Instance.OpponentUser = cOppData;
	}

	/// <summary>
	/// 対戦相手のユーザーデータを設定（特別）.
	/// </summary>
	private void SetOppUserData( SpecialQuestTeamsData _team )
	{
		Network.OpponentUserData cOppData = new Network.OpponentUserData();

		cOppData.user_id = 1;
		cOppData.nickname               =	TextDataManagerBase<OriginalTeamNames>.Change( _team.original_team_id );
		cOppData.level		          	=	state_data.buttleLv;
		cOppData.win                    =	0;
		cOppData.lose				  	=	0;
		cOppData.goal_diff				=	0;
		cOppData.rank		        	=	0;
		cOppData.original_team_id       = 	_team.original_team_id;


		GameStateManager.Instance.OpponentUser = cOppData;
	}
	
	/// <summary>
	/// 対戦相手のチーム情報を設定.
	/// </summary>
	/// <param name="_tacticsId">Tactics identifier.</param>
	private void SetOpponentTeam( int _tacticsId = 1 )
	{
		// Fills the team slots from OpponentPlayers in list order: items 1–5 go to the starter
		// slots and items 6–10 to bench slots 1–5. Items past ten are ignored, and slots with no
		// item keep their default. Called without an argument, the tactics id is 1.
		Network.OpponentTeamData cOppTeam = new Network.OpponentTeamData();
		cOppTeam.tactics_id = _tacticsId;

		int cnt = 1;
		foreach(Network.UserPlayerData tmp in GameStateManager.Instance.OpponentPlayers)
		{
			switch(cnt)
			{
			case 1:  	cOppTeam.user_player_id1 = tmp.user_player_id;		break;
			case 2:  	cOppTeam.user_player_id2 = tmp.user_player_id;		break;
			case 3:  	cOppTeam.user_player_id3 = tmp.user_player_id;		break;
			case 4:  	cOppTeam.user_player_id4 = tmp.user_player_id;		break;
			case 5:  	cOppTeam.user_player_id5 = tmp.user_player_id;		break;
			case 6:  	cOppTeam.user_player_id_bench1 = tmp.user_player_id;break;
			case 7:  	cOppTeam.user_player_id_bench2 = tmp.user_player_id;break;
			case 8:  	cOppTeam.user_player_id_bench3 = tmp.user_player_id;break;
			case 9:  	cOppTeam.user_player_id_bench4 = tmp.user_player_id;break;
			case 10:  	cOppTeam.user_player_id_bench5 = tmp.user_player_id;break;
			default:	break;
			}
			cnt++;
		}

		GameStateManager.Instance.OpponentTeam = cOppTeam;
	}

	/// <summary>
	/// 対戦相手の選手情報設定に選手のスキル関連追記.
	/// </summary>
	/// <param name="_data">プレイヤーのデータ</param>
	private void SetOpponentSkills( Network.UserPlayerData _data )
	{
		// Changes the passed player object in place, copying its three skill ids from the player
		// master data found by player_id.
		PlayerData PlayerData = DataBase.ManagerBase<DataBase.Players,DataBase.PlayerData>.Get(_data.player_id);

		_data.skill_id1 = PlayerData.skill_id1;
		_data.skill_id2 = PlayerData.skill_id2;
		_data.skill_id3 = PlayerData.skill_id3;
	}

	/// <summary>
	/// 対戦相手の選手情報を設定（主力）
	/// </summary>
	/// <param name="_team">DB上のデータ</param>
	public void SetOppUserPlayers( QuestTeamsData _team )
	{
		// The five starters are always added, with user_player_id 1–5. A bench entry
		// (user_player_id 6–10) is added only when its player id is non-zero, so the list holds 5
		// to 10 players.
		List<Network.UserPlayerData> listUserPlayer = new List<Network.UserPlayerData>();
		Network.UserPlayerData cUserPlayer = new Network.UserPlayerData();

		cUserPlayer.user_player_id = 1;
		cUserPlayer.player_id = _team.player_id1;
		cUserPlayer.level = _team.player_id1_level;

		listUserPlayer.Add( cUserPlayer );

		// A new object for each slot, so every list entry is a separate player.
		cUserPlayer = new Network.UserPlayerData();
		cUserPlayer.user_player_id = 2;
		cUserPlayer.player_id = _team.player_id2;
		cUserPlayer.level = _team.player_id2_level;
		listUserPlayer.Add( cUserPlayer );

		cUserPlayer = new Network.UserPlayerData();
		cUserPlayer.user_player_id = 3;
		cUserPlayer.player_id = _team.player_id3;
		cUserPlayer.level = _team.player_id3_level;
		listUserPlayer.Add( cUserPlayer );

		cUserPlayer = new Network.UserPlayerData();
		cUserPlayer.user_player_id = 4;
		cUserPlayer.player_id = _team.player_id4;
		cUserPlayer.level = _team.player_id4_level;
		listUserPlayer.Add( cUserPlayer );

		cUserPlayer = new Network.UserPlayerData();
		cUserPlayer.user_player_id = 5;
		cUserPlayer.player_id = _team.player_id5;
		cUserPlayer.level = _team.player_id5_level;
		listUserPlayer.Add( cUserPlayer );

		//Bench
		if ( _team.player_id_bench1 != 0 )
		{
			// Absent bench slots leave no gap in the list. Example: if bench1 is 0 and bench2 is
			// set, that player keeps user_player_id 7 but sits at list index 5, which
			// SetOpponentTeam places in bench slot 1.
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 6;
			cUserPlayer.player_id = _team.player_id_bench1;
			cUserPlayer.level = _team.player_id_bench1_level;
			listUserPlayer.Add( cUserPlayer );
		}

		if ( _team.player_id_bench2 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 7;
			cUserPlayer.player_id = _team.player_id_bench2;
			cUserPlayer.level = _team.player_id_bench2_level;
			listUserPlayer.Add( cUserPlayer );
		}

		if ( _team.player_id_bench3 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 8;
			cUserPlayer.player_id = _team.player_id_bench3;
			cUserPlayer.level = _team.player_id_bench3_level;
			listUserPlayer.Add( cUserPlayer );
		}

		if ( _team.player_id_bench4 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 9;
			cUserPlayer.player_id = _team.player_id_bench4;
			cUserPlayer.level = _team.player_id_bench4_level;
			listUserPlayer.Add( cUserPlayer );
		}

		if ( _team.player_id_bench5 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 10;
			cUserPlayer.player_id = _team.player_id_bench5;
			cUserPlayer.level = _team.player_id_bench5_level;
			listUserPlayer.Add( cUserPlayer );
		}

		//####	クエストのスキル見れる対応.

		//	クエストの情報が正常か.
		if( state_data != null )
		{
			// Skills are copied only when the quest's skill_flg is exactly 1; any other value
			// leaves the players' skill ids unchanged.
			bool isSkillCanUse = false;
			//	主力のクエストか
			if( !state_data.special )
			{
				int isSkillFlag = DataBase.ManagerBase<DataBase.Quests,DataBase.QuestsData>.Get(state_data.questId).skill_flg;
				//	テーブル上でスキルが使用できるか.
				if( isSkillFlag == 1 )
				{
					isSkillCanUse = true;
				}
			}
			else
			{
				int isSkillFlag = DataBase.ManagerBase<DataBase.SpecialQuests,DataBase.SpecialQuestsData>.Get(state_data.questId).skill_flg;
				//	テーブル上でスキルが使用できるか.
				if( isSkillFlag == 1 )
				{
					isSkillCanUse = true;
				}
			}

			//	スキルを使用できる場合は.
			if( isSkillCanUse )
			{
				//	選手情報分回して設定.
				foreach(Network.UserPlayerData tmp in listUserPlayer)
				{
					SetOpponentSkills( tmp );
				}
			}
		}

		// Replaces the whole opponent list held in GameStateManager.
		GameStateManager.Instance.OpponentPlayers = listUserPlayer;
	}
	
	/// <summary>
	/// 対戦相手の選手情報を設定（特別）
	/// </summary>
	/// <param name="_team">DB上のデータ</param>
	public void SetOppUserPlayers( SpecialQuestTeamsData _team )
	{
		// Same as the normal-quest overload, but reads the special team's fields. The skill-flag
		// table is still chosen by state_data.special, not by this parameter's type.
		List<Network.UserPlayerData> listUserPlayer = new List<Network.UserPlayerData>();
		Network.UserPlayerData cUserPlayer = new Network.UserPlayerData();

		cUserPlayer.user_player_id = 1;
		cUserPlayer.player_id = _team.player_id1;
		cUserPlayer.level = _team.player_id1_level;

		listUserPlayer.Add( cUserPlayer );

		cUserPlayer = new Network.UserPlayerData();
		cUserPlayer.user_player_id = 2;
		cUserPlayer.player_id = _team.player_id2;
		cUserPlayer.level = _team.player_id2_level;
		listUserPlayer.Add( cUserPlayer );

		cUserPlayer = new Network.UserPlayerData();
		cUserPlayer.user_player_id = 3;
		cUserPlayer.player_id = _team.player_id3;
		cUserPlayer.level = _team.player_id3_level;
		listUserPlayer.Add( cUserPlayer );

		cUserPlayer = new Network.UserPlayerData();
		cUserPlayer.user_player_id = 4;
		cUserPlayer.player_id = _team.player_id4;
		cUserPlayer.level = _team.player_id4_level;
		listUserPlayer.Add( cUserPlayer );

		cUserPlayer = new Network.UserPlayerData();
		cUserPlayer.user_player_id = 5;
		cUserPlayer.player_id = _team.player_id5;
		cUserPlayer.level = _team.player_id5_level;
		listUserPlayer.Add( cUserPlayer );

		//Bench
		if ( _team.player_id_bench1 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 6;
			cUserPlayer.player_id = _team.player_id_bench1;
			cUserPlayer.level = _team.player_id_bench1_level;
			listUserPlayer.Add( cUserPlayer );
		}

		if ( _team.player_id_bench2 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 7;
			cUserPlayer.player_id = _team.player_id_bench2;
			cUserPlayer.level = _team.player_id_bench2_level;
			listUserPlayer.Add( cUserPlayer );
		}

		if ( _team.player_id_bench3 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 8;
			cUserPlayer.player_id = _team.player_id_bench3;
			cUserPlayer.level = _team.player_id_bench3_level;
			listUserPlayer.Add( cUserPlayer );
		}

		if ( _team.player_id_bench4 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 9;
			cUserPlayer.player_id = _team.player_id_bench4;
			cUserPlayer.level = _team.player_id_bench4_level;
			listUserPlayer.Add( cUserPlayer );
		}

		if ( _team.player_id_bench5 != 0 )
		{
			cUserPlayer = new Network.UserPlayerData();
			cUserPlayer.user_player_id = 10;
			cUserPlayer.player_id = _team.player_id_bench5;
			cUserPlayer.level = _team.player_id_bench5_level;
			listUserPlayer.Add( cUserPlayer );
		}

		//####	クエストのスキル見れる対応.

		//	クエストの情報が正常か.
		if( state_data != null )
		{
			bool isSkillCanUse = false;
			//	主力のクエストか
			if( !state_data.special )
			{
				int isSkillFlag = DataBase.ManagerBase<DataBase.Quests,DataBase.QuestsData>.Get(state_data.questId).skill_flg;
				//	テーブル上でスキルが使用できるか.
				if( isSkillFlag == 1 )
				{
					isSkillCanUse = true;
				}
			}
			else
			{
				int isSkillFlag = DataBase.ManagerBase<DataBase.SpecialQuests,DataBase.SpecialQuestsData>.Get(state_data.questId).skill_flg;
				//	テーブル上でスキルが使用できるか.
				if( isSkillFlag == 1 )
				{
					isSkillCanUse = true;
				}
			}

			//	スキルを使用できる場合は.
			if( isSkillCanUse )
			{
				//	選手情報分回して設定.
				foreach(Network.UserPlayerData tmp in listUserPlayer)
				{
					SetOpponentSkills( tmp );
				}
			}
		}

		GameStateManager.Instance.OpponentPlayers = listUserPlayer;
	}
#region コスト関連

	/// <summary>
	/// 所持アイテムで購入ダイアログ.
	/// </summary>
	public void ShortageCostItemUse()
	{
		// Reached when match_point is below the cost but max_match_point can cover it.
		m_InfoState = MatchInfoState.ItemUse;

		//#####	所持アイテムで購入.
		//----	アイテムが持っている購入できるか.
		// 所持アイテムスタックリスト取得
		var items = GameStateManager.Instance.UserItemStacks.Value;
		// 試合コスト増加アイテムを抽出し，並び替え
		var filteredItems = ItemUtility.ExtractByEffectId(items, ItemEffectId.IncreaseMatchPoint);
		var displayItems = ItemUtility.SortByDefault(filteredItems, SortOrder.Ascending);

		// 0個より多い場合はポップアップ
		if (0 < displayItems.Length) {
			// The popup is set up and opened, then given its message and close handler.
			m_selectItemPopup.SetupItems(displayItems);
			m_selectItemPopup.Open();
			var text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_MATCHCOST_LACK_MESSAGE_USE_ITEM");
            m_selectItemPopup.MessageText = text;
			// The handler removes itself in OnCloseSelectItemPopup, so opening the popup again
			// does not stack subscriptions.
			m_selectItemPopup.OnClose += OnCloseSelectItemPopup;
		}
		else
		{
			// 試合コスト増加アイテムを持っていない場合は取得ダイアログ
			string strDescription = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_MATCHCOST_LACK_MESSAGE_GO_SHOP");
			// With no usable item, a two-button dialog offers the shop. Yes runs
			// CostDialogYesCallback; no returns to MatchInfo and closes the dialog.
			SimpleDialogManager.Instance.PopUp(
				DialogParam.BUTTON_NUM.TWO, 
				strDescription,
				CostDialogYesCallback,
				() => 
				{
					m_InfoState = MatchInfoState.MatchInfo;
					SimpleDialogManager.Instance.Exit();
				}
			);
		}
		// Cleared at once, because the popup or dialog now takes input; on the recovery request
		// path the tap guard is already free when the request is sent.
		m_isOnButton = false;
	}

	/// <summary>
	/// 最大試合コスト超えチェック.
	/// </summary>
	/// <param name="_cost">試合コスト</param>
	public bool UserMaxCostCheck( int _cost )
	{
		var userData = GameStateManager.Instance.User.Value;
		// True when the maximum can cover the cost; OnClickTeamScene negates the result.
		return ( userData.max_match_point >= _cost );
	}

	/// <summary>
	/// アイテム使用ダイアログ閉じる.
	/// </summary>
	public void CloseItemUseDialog()
	{
		m_selectItemPopup.Close();
	}

	/// <summary>
	/// 試合コスト獲得アイテム選択ポップアップを閉じる時のコールバック.
	/// </summary>
	/// <param name="_isPositive"></param>
	public void OnCloseSelectItemPopup( bool _isPositive )
	{
		if (_isPositive)
		{
			// A positive close sends a recovery request for the item selected in the popup.
			UseItem(m_selectItemPopup.SelectedItem);
		}
		else
		{
			m_InfoState = MatchInfoState.MatchInfo;
		}
		// Unsubscribing here pairs with the += in ShortageCostItemUse.
		m_selectItemPopup.OnClose -= OnCloseSelectItemPopup;
	}

	/// <summary>
	/// アイテムを使用して、ポイントを回復.
	/// </summary>
	/// <param name="itemData"></param>
	private void UseItem( Network.ItemData itemData )
	{
		// Sends the item id together with its expiry, so the item use matches that exact stack;
		// the reply goes to one of the two callbacks below.
		new Network.MessageUserItemStackRecoverPointByItem(SendRecoverCallBack, SendRecoverCallBackError)
		{
			ItemId = itemData.item_id,
			ExpiresAt = itemData.expires_at
		}.Send();
	}

	/// <summary>
	/// アイテム使用通信完了時のコールバック.
	/// </summary>
	/// <param name="_message">通信メッセージ</param>
	/// <returns>成否</returns>
	public bool SendRecoverCallBack(Network.Message _message)
	{
		// 型変換
		var message = _message as Network.MessageUserItemStackRecoverPointByItem;

		// 使用前の試合コスト、使用前の所持アイテムリストを取得
		var gameStateManager = GameStateManager.Instance;
		// Read before UpdateData overwrites the user, so the popup can show the points before and
		// after.
		var beforeCost = gameStateManager.User.Value.match_point;

		// 各パラメータを更新
		gameStateManager.User.UpdateData( message.User );
		// The server's item stack is applied to a copy, which is stored only when UpdateToList
		// reports a change.
		var items = new List<Network.ItemData>(gameStateManager.UserItemStacks.Value);
		if(ItemUtility.UpdateToList(message.UserItemStack, items)){
			gameStateManager.UserItemStacks.UpdateData(items);
		}
		// Fills the result message template with the match-cost term.
		string text = string.Format(
			TextDataManagerBase<TextResources>.Change("ITEM_USE_RESULT_MESSAGE"),
			TextDataManagerBase<TextResources>.Change("COMMON_GAME_COST"));
		// The labels are not updated here; Update picks up the new match_point on the next frame.
		Popups.GeneralPopup.ValueBeforeAfter<int>(text, beforeCost, gameStateManager.User.Value.match_point);
		m_InfoState = MatchInfoState.MatchInfo;

		return true;
	}

	public bool SendRecoverCallBackError(Network.Message _message, Network.ErrorType _error, Network.StatusCode _status)
	{
		// Both the tap guard and the panel state are reset on every error.
		m_isOnButton = false;

		m_InfoState = MatchInfoState.MatchInfo;
		// An expired item gets its own dialog and counts as handled (true). Other errors return
		// false.
		if (_status == Network.StatusCode.ITEM_EXPIRED)
		{
			SimpleDialogManager.Instance.PopUpUseExpiredItem(() =>
			{
				SimpleDialogManager.Instance.Exit(() =>
				{
					// After the dialog closes, items whose expires_at is non-zero and already past
					// are removed from the cached stack list; an expires_at of 0 is never removed.
					GameStateManager.Instance.UserItemStacks.Value.RemoveAll((item) =>
					{
						if (item.expires_at != 0)
						{
							return System.DateTime.Now > Utility.ToDateTime(item.expires_at);
						}
						return false;
					});
				});
			});
			return true;
		}

		return false;
	}

	/// <summary>
	/// 試合コスト取得ショップへの遷移を決定した時.
	/// </summary>
	public void CostDialogYesCallback()
	{
		// The end callback is registered before Exit, so the fade to the shop runs once the dialog
		// has closed.
		SimpleDialogManager.Instance.SetEndCallback(()=>
		{
			Singleton<FadeManager>.Instance.FadeOut(0.5f, ()=> {
				Singleton<GameStateManager>.Instance.GotoScene(GameScene.Shop);
			});
		});
		SimpleDialogManager.Instance.Exit();
	}

	/// <summary>
	/// 試合コストが足りているかチェック.
	/// </summary>
	/// <param name="_cost">試合コスト</param>
	public bool UserCostCheck( int _cost )
	{
		var userData = GameStateManager.Instance.User.Value;
		// An equal amount counts as enough: 8 points against a cost of 8 returns true.
		return ( userData.match_point >= _cost );
	}
	
	/// <summary>
	/// コストの表示.
	/// </summary>
	public void SetCostLabel( bool _force = false )
	{
		var userData = GameStateManager.Instance.User.Value;
		// The labels are rewritten only when match_point has changed or the force flag is set.
		if( m_Cost != userData.match_point || _force )
		{
			m_Cost = userData.match_point;
			m_CurrentCost.text = m_Cost.ToString();

			// The after-cost label never goes negative: 7 points with a needed cost of 10 gives
			// -3, which is shown as 0.
			int backCost = m_Cost - m_NeedCostValue;
			if( backCost < 0 )
			{
				backCost = 0;
			}

			m_AfterCost.text = backCost.ToString();
		}
	}
	#endregion
}
