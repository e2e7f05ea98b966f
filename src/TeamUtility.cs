/*
 * Holds the match's team and player state in static fields and offers helpers that read it. The
 * current user's player and team live in public fields. Per-quarter copies of both teams and
 * cloned player lists sit in private dictionaries. SetAllTeamData must run for a quarter before
 * GetQuarterUserTeamData, GetUserPlayers or AttackDamage can read that quarter. Team slot ids are
 * resolved to player records through the GameStateManager player lists, and power, rarity, stamina
 * and raid values are summed from PlayerDataUtility parameters and DataBase tables. Many helpers
 * fall back to _UserTeamData or _UserPlayerData when given no argument, so those must be set
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DataBase;
using GameDecisions;


public static class TeamUtility
{
	/// <summary>
	/// プレイヤーの選手データ
	/// </summary>
	public static PlayerData _PlayerData = null;		//＜PlayerData＞_Playerの全部取得したもの

	/// <summary>
	/// 試合に使用している、プレイヤーの選手データ
	/// </summary>
	public static Network.UserPlayerData _UserPlayerData = null;

	/// <summary>
	/// 試合に使用している、プレイヤーのチームデータソース
	/// </summary>
	public static Network.UserTeamData _UserTeamData = null;

	/// <summary>
	/// 試合に使用している、プレイヤーの選手データ配列
	/// </summary>
	public static Network.UserPlayerData[] _UserPlayerDataArray;

	/// <summary>
	/// 試合に使用している、相手の選手データ配列
	/// </summary>
	public static Network.UserPlayerData[] _OpponentPlayerDataArray;

	/// <summary>
	/// 試合に使用している、相手のチームデータソース（自チーム間のCPU選手を管理する為に使用する。拡張することも可能）
	/// </summary>
	public static Network.UserTeamData _PartnerTeamData = null;

	/// <summary>
	/// クエスト前チーム状態
	/// </summary>
	public static List<Network.UserPlayerData> _backupOpponentPlayerData = null;

	/// <summary>
	/// Team copy per quarter, written by the private SetUserTeamData and read by
	/// GetQuarterUserTeamData, BackupPlayerDatas and AttackDamage. It stays null until the first
	/// SetAllTeamData call and goes back to null after TeamDataListClear.
	/// </summary>
	private static Dictionary< GameDecisions.StateTypes.QuarterType , Network.UserTeamData > QuarterUserTeamDataDictonary = null;

	/// <summary>
	/// Opponent team copy per quarter, kept the same way as the user dictionary above and read by
	/// GetQuarterOpponentTeamData.
	/// </summary>
	private static Dictionary< GameDecisions.StateTypes.QuarterType , Network.OpponentTeamData > QuarterOpponentTeamDataDictonary = null;

	/// <summary>
	/// Cloned user players per quarter, written by BackupPlayerDatas and returned by
	/// GetUserPlayers. TeamDataListClear does not reset it.
	/// </summary>
	private static Dictionary< GameDecisions.StateTypes.QuarterType , List<Network.UserPlayerData> > QuarterUserPlayerDictionary = null;

	/// <summary>
	/// Cloned opponent players per quarter. It is always filled in the same BackupPlayerDatas call
	/// as the user side.
	/// </summary>
	private static Dictionary< GameDecisions.StateTypes.QuarterType , List<Network.UserPlayerData> > QuarterOpponentPlayerDataDictionary = null;

	/// <summary>
	/// Starts as NotMatch until something sets _MatchType; IsOpponentNPC and IsRaidMatch read it
	/// through the property.
	/// </summary>
	private static GameDecisions.StateTypes.MatchType MatchType = GameDecisions.StateTypes.MatchType.NotMatch;

	/// <summary>
	/// 試合形式
	/// </summary>
	public static GameDecisions.StateTypes.MatchType _MatchType
	{
		get { return ( MatchType ); }
		set { MatchType  = value; }
	}

	/// <summary>
	/// 前回のクォーター
	/// </summary>
	public static GameDecisions.StateTypes.QuarterType PrevQuarterType { get; set; }

	/// <summary>
	/// 自分がオフェンスチーム？
	/// </summary>
	public static bool IsUserTeam { get; set; }

	/// <summary>
	/// チーム制限チーム制限チーム制限チーム制限チーム制限
	/// </summary>
	public static int RarityLimit { get; set; }


	/// <summary>
	/// チャンピオンシップエントリー前か
	/// </summary>
	public static bool IsBeforeChampionshipEntry { get; set; }

	/// <summary>
	/// データのクリア
	/// </summary>
	public static void	DataClear()
	{
		// Only these three fields are reset here. Team data and the per-quarter dictionaries need
		// TeamDataClear and TeamDataListClear.
		_PlayerData				= null;		/// プレイヤーを管理しているクラスを格納するための変数
		_UserPlayerData			= null;		/// ユーザープレイヤーの選手データ
		_UserPlayerDataArray 	= null;		/// ユーザープレイヤーの選手データ配列渡す
	}

	/// <summary>
	/// チームデータのクリア
	/// </summary>
	public static void TeamDataClear()
	{
		_UserTeamData = null;
		_PartnerTeamData = null;
	}

	/// <summary>
	/// Empties and nulls the two per-quarter team dictionaries but leaves the player backup
	/// dictionaries in place. GetQuarterUserTeamData and GetQuarterOpponentTeamData need
	/// SetAllTeamData to run again before they are called.
	/// </summary>
	public static void TeamDataListClear()
	{
		if( QuarterUserTeamDataDictonary != null )
		{
			QuarterUserTeamDataDictonary.Clear();
			QuarterUserTeamDataDictonary = null;
		}

		if( QuarterOpponentTeamDataDictonary != null )
		{
			QuarterOpponentTeamDataDictonary.Clear();
			QuarterOpponentTeamDataDictonary = null;
		}
	}


	/// <summary>
	/// チームデータの代入
	/// </summary>
	public static void SetAllTeamData( GameDecisions.StateTypes.QuarterType in_QuarterType , Network.UserTeamData in_userTeamData , Network.OpponentTeamData in_opponentTeamData )
	{
		// The user team copy must be stored before BackupPlayerDatas runs, because
		// BackupPlayerDatas reads it back through GetQuarterUserTeamData for the same quarter.
		SetUserTeamData( in_QuarterType , in_userTeamData);
		SetOpponentTeamData( in_QuarterType , in_opponentTeamData);
		BackupPlayerDatas(in_QuarterType);
	}

	/// <summary>
	/// Replaces both player lists for the quarter with new ones, so calling it again for the same
	/// quarter overwrites the earlier backup. Each entry is Clone() cast with as, so a clone of
	/// another type would be stored as null.
	/// </summary>
	public static void BackupPlayerDatas(GameDecisions.StateTypes.QuarterType quarter)
	{
		//バックアップする
		if(QuarterUserPlayerDictionary == null)
			QuarterUserPlayerDictionary = new Dictionary<GameDecisions.StateTypes.QuarterType, List<Network.UserPlayerData>>();
		if(QuarterOpponentPlayerDataDictionary == null)
			QuarterOpponentPlayerDataDictionary = new Dictionary<GameDecisions.StateTypes.QuarterType, List<Network.UserPlayerData>>();
		
		QuarterUserPlayerDictionary[quarter] = new List<Network.UserPlayerData>();
		QuarterOpponentPlayerDataDictionary[quarter]  = new List<Network.UserPlayerData>();
		// The user side is limited to the players found in all ten slots of this quarter's stored
		// team, looked up in the user player list because the third argument is true.
		foreach(var player in TeamUtility.SearchPlayerId(GetQuarterUserTeamData(quarter), false, true))
		{
			
			QuarterUserPlayerDictionary[quarter].Add(player.Clone() as Network.UserPlayerData);
		}
		
		// The opponent side takes every entry of OpponentPlayers with no team filter.
		foreach(var player in Singleton<GameStateManager>.Instance.OpponentPlayers)
		{
			QuarterOpponentPlayerDataDictionary[quarter].Add(player.Clone() as Network.UserPlayerData);
		}
	}

	/// <summary>
	/// The int is cast straight to QuarterType. Null is returned unless both sides were backed up
	/// for that quarter, even when the requested side alone exists.
	/// </summary>
	public static List<Network.UserPlayerData> GetUserPlayers(int _quarter, bool _isUser)
	{
		GameDecisions.StateTypes.QuarterType quarter = (GameDecisions.StateTypes.QuarterType)_quarter;
		
		if(QuarterUserPlayerDictionary == null)
			QuarterUserPlayerDictionary = new Dictionary<GameDecisions.StateTypes.QuarterType, List<Network.UserPlayerData>>();
		if(QuarterOpponentPlayerDataDictionary == null)
			QuarterOpponentPlayerDataDictionary = new Dictionary<GameDecisions.StateTypes.QuarterType, List<Network.UserPlayerData>>();
		//バックアップされていないようであれば
		if( !QuarterUserPlayerDictionary.ContainsKey(quarter) ||
			!QuarterOpponentPlayerDataDictionary.ContainsKey(quarter) ||
			QuarterUserPlayerDictionary[quarter] == null ||
		  	QuarterOpponentPlayerDataDictionary[quarter] == null ) {
			return null;
		}

		// The stored list itself is returned, so changes made by the caller alter the backup.
		if(_isUser)
		{
			return QuarterUserPlayerDictionary[quarter];
		}
		else
		{
			return QuarterOpponentPlayerDataDictionary[quarter];
		}
	}

	/// <summary>
	/// The first call for a quarter adds a new instance filled by CopyFrom. Later calls CopyFrom
	/// into that same instance, so references already returned by GetQuarterUserTeamData point at
	/// the updated object.
	/// </summary>
	private static void SetUserTeamData(GameDecisions.StateTypes.QuarterType in_QuarterType, Network.UserTeamData in_userTeamData)
	{
		if( QuarterUserTeamDataDictonary == null) 
			QuarterUserTeamDataDictonary = new Dictionary <GameDecisions.StateTypes.QuarterType , Network.UserTeamData >();
		if( !QuarterUserTeamDataDictonary.ContainsKey(in_QuarterType)) {
			Network.UserTeamData UserTeamData = new Network.UserTeamData();
			UserTeamData.CopyFrom( in_userTeamData);
			QuarterUserTeamDataDictonary.Add( in_QuarterType , UserTeamData );
		} else {
			QuarterUserTeamDataDictonary[in_QuarterType].CopyFrom( in_userTeamData);		
		}
	}

	/// <summary>
	/// A missing quarter logs an error and yields null. The dictionary itself must be non-null, or
	/// ContainsKey throws.
	/// </summary>
	public static Network.UserTeamData GetQuarterUserTeamData(GameDecisions.StateTypes.QuarterType in_QuarterType)
	{
		if( QuarterUserTeamDataDictonary.ContainsKey(in_QuarterType) ) {
			return QuarterUserTeamDataDictonary[in_QuarterType];			
		} else {
			Debug.LogError("QuarterUserTeamDataDictonary Not Key = !" + in_QuarterType );
		}
		return null;
	}

	/// <summary>
	/// Same contract as GetQuarterUserTeamData, for the opponent dictionary.
	/// </summary>
	public static Network.OpponentTeamData GetQuarterOpponentTeamData(GameDecisions.StateTypes.QuarterType in_QuarterType)
	{
		if( QuarterOpponentTeamDataDictonary.ContainsKey(in_QuarterType) ) {
			return  QuarterOpponentTeamDataDictonary[in_QuarterType];			
		} else {
			Debug.LogError("QuarterOpponentTeamDataDictonary Not Key = !" + in_QuarterType  );
		}
		return null;
	}

	private static void SetOpponentTeamData( GameDecisions.StateTypes.QuarterType in_QuarterType , Network.OpponentTeamData in_opponentTeamData)
	{
		if( QuarterOpponentTeamDataDictonary == null) QuarterOpponentTeamDataDictonary = new Dictionary < GameDecisions.StateTypes.QuarterType , Network.OpponentTeamData >();
		if( !QuarterOpponentTeamDataDictonary.ContainsKey(in_QuarterType)) {
			Network.OpponentTeamData OpponentTeamData = new Network.OpponentTeamData();
			OpponentTeamData.CopyFrom( in_opponentTeamData);
			QuarterOpponentTeamDataDictonary.Add( in_QuarterType , OpponentTeamData );
		} else {
			QuarterOpponentTeamDataDictonary[in_QuarterType].CopyFrom( in_opponentTeamData);			
		}
	}

	/// <summary>
	/// Builds a new UserTeamData from only the tactics id and the five starter and five bench ids.
	/// Every other field keeps its default value.
	/// </summary>
	public static void SetPartnerTeamData(Network.OpponentTeamData in_srcPartnerTeamData)
	{
		_PartnerTeamData = new Network.UserTeamData();

		_PartnerTeamData.tactics_id = in_srcPartnerTeamData.tactics_id;
		_PartnerTeamData.user_player_id1 = in_srcPartnerTeamData.user_player_id1;
		_PartnerTeamData.user_player_id2 = in_srcPartnerTeamData.user_player_id2;
		_PartnerTeamData.user_player_id3 = in_srcPartnerTeamData.user_player_id3;
		_PartnerTeamData.user_player_id4 = in_srcPartnerTeamData.user_player_id4;
		_PartnerTeamData.user_player_id5 = in_srcPartnerTeamData.user_player_id5;
		_PartnerTeamData.user_player_id_bench1 = in_srcPartnerTeamData.user_player_id_bench1;
		_PartnerTeamData.user_player_id_bench2 = in_srcPartnerTeamData.user_player_id_bench2;
		_PartnerTeamData.user_player_id_bench3 = in_srcPartnerTeamData.user_player_id_bench3;
		_PartnerTeamData.user_player_id_bench4 = in_srcPartnerTeamData.user_player_id_bench4;
		_PartnerTeamData.user_player_id_bench5 = in_srcPartnerTeamData.user_player_id_bench5;
	}

	/// <summary>
	/// Does nothing when GameStateManager has no OpponentTeam. Otherwise it merges the given lineup
	/// into a copy of that team, writes the copy back with CopyFrom, and mirrors the same lineup
	/// into _PartnerTeamData.
	/// </summary>
	public static void SetPartnerTeamData(Network.UserTeamData in_opponentTeamData)
	{
		if (GameStateManager.Instance.OpponentTeam != null) {
			Network.OpponentTeamData backup = new Network.OpponentTeamData();
			backup.CopyFrom (GameStateManager.Instance.OpponentTeam);

			// Only tactics and slot ids are overwritten, so every other field of the current
			// OpponentTeam survives the CopyFrom write-back.
			backup.tactics_id = in_opponentTeamData.tactics_id;
			backup.user_player_id1 = in_opponentTeamData.user_player_id1;
			backup.user_player_id2 = in_opponentTeamData.user_player_id2;
			backup.user_player_id3 = in_opponentTeamData.user_player_id3;
			backup.user_player_id4 = in_opponentTeamData.user_player_id4;
			backup.user_player_id5 = in_opponentTeamData.user_player_id5;
			backup.user_player_id_bench1 = in_opponentTeamData.user_player_id_bench1;
			backup.user_player_id_bench2 = in_opponentTeamData.user_player_id_bench2;
			backup.user_player_id_bench3 = in_opponentTeamData.user_player_id_bench3;
			backup.user_player_id_bench4 = in_opponentTeamData.user_player_id_bench4;
			backup.user_player_id_bench5 = in_opponentTeamData.user_player_id_bench5;

			GameStateManager.Instance.OpponentTeam.CopyFrom (backup);
			
			// backup is an OpponentTeamData, so this resolves to the other overload and does not
			// recurse.
			SetPartnerTeamData(backup);
			
			backup = null;
		}
	}

	//-------------------------------------------------------------------------

	public static void SetAllUserPlayerData( IEnumerable<Network.UserPlayerData> in_sourceUserPlayers )
	{
		// The source is enumerated once into an array. A null source throws from ToArray, and an
		// empty one leaves a zero-length array.
		Network.UserPlayerData[] srcUserPlayerDataArray = in_sourceUserPlayers.ToArray();
		int countSourceList = srcUserPlayerDataArray.Length;
		_UserPlayerDataArray = null;
		_UserPlayerDataArray = new Network.UserPlayerData[ countSourceList ];
		for( int i = 0 ; i < countSourceList ; ++i ) {
			if( _UserPlayerDataArray[i] == null ) {
				_UserPlayerDataArray[i] = new Network.UserPlayerData();
			}
			// Each slot gets its own new UserPlayerData filled by CopyFrom rather than the source
			// reference.
			_UserPlayerDataArray[i].CopyFrom( srcUserPlayerDataArray[i] );
		}
	}

	public static void SetAllOpponentPlayerData( Network.UserPlayerData[] in_srcOpponentPlayerDataArray )
	{
		// Same scheme as SetAllUserPlayerData. A null argument throws at Length.
		int countSourceList = in_srcOpponentPlayerDataArray.Length;
		_OpponentPlayerDataArray = null;
		_OpponentPlayerDataArray = new Network.UserPlayerData[ countSourceList ];
		for( int i = 0 ; i < countSourceList ; ++i ) {
			if( _OpponentPlayerDataArray[i] == null ) {
				_OpponentPlayerDataArray[i] = new Network.UserPlayerData();
			}
			_OpponentPlayerDataArray[i].CopyFrom( in_srcOpponentPlayerDataArray[i] );
		}
	}

	/// <summary>
	/// チーム番号以外のチームデータをコピーする
	/// </summary>
	public static void	CopyUserTeamNotTeamNo( Network.UserTeamData in_srcUserTeam )
	{
		// _UserTeamData must already exist; the public SetUserTeamData creates it before calling
		// here.
		_UserTeamData.tactics_id				= in_srcUserTeam.tactics_id;
		_UserTeamData.user_player_id1 			= in_srcUserTeam.user_player_id1;
		_UserTeamData.user_player_id2 			= in_srcUserTeam.user_player_id2;
		_UserTeamData.user_player_id3 			= in_srcUserTeam.user_player_id3;
		_UserTeamData.user_player_id4	 		= in_srcUserTeam.user_player_id4;
		_UserTeamData.user_player_id5 			= in_srcUserTeam.user_player_id5;
		_UserTeamData.user_player_id_bench1 	= in_srcUserTeam.user_player_id_bench1;
		_UserTeamData.user_player_id_bench2 	= in_srcUserTeam.user_player_id_bench2;
		_UserTeamData.user_player_id_bench3 	= in_srcUserTeam.user_player_id_bench3;
		_UserTeamData.user_player_id_bench4 	= in_srcUserTeam.user_player_id_bench4;
		_UserTeamData.user_player_id_bench5 	= in_srcUserTeam.user_player_id_bench5;
		return;
	}

	/// <summary>
	/// チーム制限判定
	/// </summary>
	/// <returns><c>true</c>, 制限以内, <c>false</c> 制限越え</returns>

	//チーム制限チーム制限チーム制限チーム制限チーム制限
	public static bool CheckRarity()
	{
		// The cap comes from the TeamLevels row for the user's level. GetTotalRarity with defaults
		// sums only the starters of _UserTeamData, resolved through the user player list.
		Network.UserData user = GameStateManager.Instance.User.Value;
		var level = DataBase.TeamLevels.Get(user.level);
		int maxRarityCount = level.max_rarity_cnt;

		//現在のレアリティをカウント
		int nowRarityCount = GetTotalRarity();

		// The cap is inclusive. For example, with a cap of 15, starters of rarity 3, 3, 3, 2 and 4
		// total 15 and pass, while a total of 16 fails.
		return maxRarityCount >= nowRarityCount;
	}
	public static bool CheckRaritySinglePlayer()
	{
		// A limit of zero or below means no per-player limit.
		if (RarityLimit <= 0)
		{
			return true;
		}
		// True only when no player in any of the ten slots has a rarity above RarityLimit. For
		// example, with a limit of 3, one player of rarity 4 makes this false. The rarity comes
		// from the user player's own rarity_id.
		return null == SearchPlayerId(_UserTeamData).FirstOrDefault(n => Rarities.Get(n.rarity_id).rarity > RarityLimit);
	}
	public static void ChangeTeamMember( int in_index , int in_userPlayerId )
	{
		// Indexes 0 to 4 map to the starter slots and 5 to 9 to the bench slots. Any other index
		// changes nothing and raises no error.
		switch( in_index )
		{
		case 0:
			_UserTeamData.user_player_id1  =in_userPlayerId;
			break;
		case 1:
			_UserTeamData.user_player_id2  =in_userPlayerId;
			break;
		case 2:
			_UserTeamData.user_player_id3  =in_userPlayerId;
			break;
		case 3:
			_UserTeamData.user_player_id4  =in_userPlayerId;
			break;
		case 4:
			_UserTeamData.user_player_id5  =in_userPlayerId;
			break;
		case 5:
			_UserTeamData.user_player_id_bench1  =in_userPlayerId;
			break;
		case 6:
			_UserTeamData.user_player_id_bench2  =in_userPlayerId;
			break;
		case 7:
			_UserTeamData.user_player_id_bench3  =in_userPlayerId;
			break;
		case 8:
			_UserTeamData.user_player_id_bench4  =in_userPlayerId;
			break;
		case 9:
			_UserTeamData.user_player_id_bench5  =in_userPlayerId;
			break;
		}
	}

	/// <summary>
	/// チームメンバーの交換
	/// </summary>
	/// <param name="in_index">番号.</param>
	/// <param name="in_userPlayerId">ユーザープレイヤーのＩＤ</param>
	public static void	ChangeTeamMember( int in_index , int in_userPlayerId, ref Network.UserTeamData io_teamData )
	{
		// Same slot mapping as the overload above, but it writes into the passed team instead of
		// _UserTeamData.
		switch( in_index )
		{
		case 0:
			io_teamData.user_player_id1  =in_userPlayerId;
			break;
		case 1:
			io_teamData.user_player_id2  =in_userPlayerId;
			break;
		case 2:
			io_teamData.user_player_id3  =in_userPlayerId;
			break;
		case 3:
			io_teamData.user_player_id4  =in_userPlayerId;
			break;
		case 4:
			io_teamData.user_player_id5  =in_userPlayerId;
			break;
		case 5:
			io_teamData.user_player_id_bench1  =in_userPlayerId;
			break;
		case 6:
			io_teamData.user_player_id_bench2  =in_userPlayerId;
			break;
		case 7:
			io_teamData.user_player_id_bench3  =in_userPlayerId;
			break;
		case 8:
			io_teamData.user_player_id_bench4  =in_userPlayerId;
			break;
		case 9:
			io_teamData.user_player_id_bench5  =in_userPlayerId;
			break;
		}
	}

	public static void SetUserPlayerData( Network.UserPlayerData in_srcUserPlayerData )
	{
		// Reuses the existing instance, so references to _UserPlayerData taken earlier see the new
		// values.
		if( _UserPlayerData == null )
			_UserPlayerData = new Network.UserPlayerData();

		_UserPlayerData.CopyFrom( in_srcUserPlayerData );
	}

	public static void SetUserTeamData( Network.UserTeamData in_userTeamData )
	{

		// Public overload without a quarter: it lazily creates _UserTeamData and copies only the
		// tactics and slot fields into it.
		if( _UserTeamData == null )
			_UserTeamData = new Network.UserTeamData();

		CopyUserTeamNotTeamNo(in_userTeamData);
	}

	public static void	GetPlayerData( int in_playerId )
	{
		// Returns nothing; the master record is only stored in _PlayerData for the getters below.
		_PlayerData = DataBase.Players.Get( in_playerId );
	}

	/// <summary>
	/// ステータス情報とスライダー情報
	/// </summary>
	public static float	GetStaminaComparatively( Network.UserPlayerData in_srcUserPlayerData = null )
	{
		// Reads from a new instance filled by CopyFrom, taken from the argument or else from
		// _UserPlayerData.
		Network.UserPlayerData srcUserPlayerData = new Network.UserPlayerData();
		if( in_srcUserPlayerData != null ) {
			//指定があればそこからスタミナを取ってくる
			srcUserPlayerData.CopyFrom(in_srcUserPlayerData);
		} else {
			//指定がなければ使用しているプレイヤーのデータを取ってくる
			srcUserPlayerData.CopyFrom(_UserPlayerData);
		}

		// false is passed as the stamina flag to GetOneParam.
		int playerStamina = PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Stamina ,false );
		// Remaining share of stamina. For example, stamina 80 with tiredness 20 gives (80-20)/80 =
		// 0.75. With stamina 0 the float division gives NaN or an infinity instead of throwing.
		float staminaPer = (float)( playerStamina - srcUserPlayerData.tiredness) / (float)playerStamina;
		return( staminaPer );
	}

	/// <summary>
	/// スタミナ値から色を求める
	/// </summary>
	/// <param name="in_staminaGaugeSprite">スタミナゲージのスプライト</param>
	public static void	SetSatminaComparatively( UISprite in_staminaGaugeSprite )
	{
		// Always uses _UserPlayerData, since no player is passed.
		float staminaPer = GetStaminaComparatively();
		Color staminaColor = new Color();
		// Both band limits are exclusive. A ratio of exactly 0.5 takes the middle colour, and
		// exactly 0.25 takes the last one.
		if( staminaPer > 0.5f)
		{
			staminaColor = new Color( 138f/255f , 236f/255f , 72f/255f , 1f );
		}
		else if( staminaPer > 0.25f )
		{
			staminaColor = new Color( 216f/255f , 169f/255f , 14f/255f , 1f );
		}
		else
		{
			staminaColor = new Color(202f/255f , 36f/255f , 36f/255f , 1f );
		}
		// The gauge fill is the raw ratio, so a tiredness above stamina gives a negative value.
		in_staminaGaugeSprite.fillAmount = staminaPer;
		in_staminaGaugeSprite.color = staminaColor;
	}

	public static string	GetPlayerName()
	{
		return( _PlayerData.name );
	}

	public static int	GetNowPlayerLevel()
	{
		return( _UserPlayerData.level );
	}

	/// <summary>
	/// レアリティの設定
	/// </summary>
	/// <param name="io_RarityObjArray">レアリティを格納しておいた配列のオブジェクト</param>
	public static void	SetRarity( UISprite[] io_RarityObjArray )
	{
		// Uses the rarity of the master record in _PlayerData, not the user player's own
		// rarity_id.
		var rarityData = DataBase.Rarities.Get( _PlayerData.rarity_id );
		for( int i = 0 ; i < io_RarityObjArray.Length ; i++ ) {
			if( io_RarityObjArray[i] != null ) {
				// The first rarity sprites are shown and the rest hidden. For example, rarity 3
				// with five sprites shows indexes 0 to 2 and hides 3 and 4. Null entries are
				// skipped.
				if( i < rarityData.rarity ) {
					io_RarityObjArray[i].gameObject.SetActive(true);
				} else {
					io_RarityObjArray[i].gameObject.SetActive(false);
				}
			}
		}
	}


	/// <summary>
	/// 攻撃力の計算
	/// </summary>
	/// <returns>攻撃力</returns>
	/// <param name="in_userPlayer">選手データ</param>
	public static int OffencePower(this Network.UserPlayerData in_userPlayer, bool in_isStamina = false)
	{
		// Extension method summing five parameters, with in_isStamina passed through to each
		// lookup. Rebound is also counted in DefencePower.
		int offencePower = 0;

		offencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.InsideShoot , in_isStamina);
		offencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.OutsideShoot				, in_isStamina);
		offencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Dribble						, in_isStamina);
		offencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Pass							, in_isStamina);
		offencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Rebound						, in_isStamina);

		return( offencePower );
	}

	/// <summary>
	/// 守備力の計算
	/// </summary>
	/// <returns>守備力</returns>
	/// <param name="in_userPlayer">選手データ</param>
	public static int DefencePower(this Network.UserPlayerData in_userPlayer, bool in_isStamina = false)
	{
		// Sums four defensive parameters, including Rebound, which OffencePower counts as well.
		int defencePower = 0;

		defencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Block, in_isStamina);
		defencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Steal, in_isStamina);
		defencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Passcut, in_isStamina);
		defencePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Rebound, in_isStamina);

		return( defencePower );
	}

	/// <summary>
	/// バランス値の計算
	/// </summary>
	/// <returns>総合力</returns>
	/// <param name="in_userPlayer">選手データ</param>
	public static int BalancePower(this Network.UserPlayerData in_userPlayer, bool in_isStamina = false)
	{
		// Sums the eight parameters of OffencePower and DefencePower combined, so with the same
		// flag it equals OffencePower + DefencePower − Rebound.
		int balancePower = 0;

		balancePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.InsideShoot	,	in_isStamina);
		balancePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.OutsideShoot,	in_isStamina);
		balancePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Dribble ,		in_isStamina);
		balancePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Pass,			in_isStamina);
		balancePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Rebound,		in_isStamina);
		balancePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Block,			in_isStamina);
		balancePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Steal,			in_isStamina);
		balancePower 	+= PlayerDataUtility.GetOneParam( in_userPlayer , ParamType.Passcut,		in_isStamina);

		return( balancePower );
	}

	/// <summary>
	/// 総合力の計算
	/// </summary>
	/// <returns>総合力</returns>
	/// <param name="in_userPlayer">選手データ</param>
	public static int	TotalPower( Network.UserPlayerData in_srcUserPlayer = null )
	{
		// Uses the same eight parameters as BalancePower plus Stamina, always with the stamina
		// flag false. A null argument falls back to _UserPlayerData.
		int totalPower = 0;
		Network.UserPlayerData srcUserPlayerData = new Network.UserPlayerData();
		//指定がされていたらそのデータが使う
		if( in_srcUserPlayer != null ) {
			srcUserPlayerData.CopyFrom( in_srcUserPlayer );
		}
		//使用してるプレイヤーのデータ．
		else {
			srcUserPlayerData.CopyFrom( _UserPlayerData );
		}
		
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.InsideShoot,false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.OutsideShoot,false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Dribble ,false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Pass,false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Rebound,false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Block,false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Steal,false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Passcut,false);
		totalPower	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Stamina,false);
		return( totalPower );
	}

	//------------------------------------------------------------

	/// <summary>
	/// 総合力の計算
	/// </summary>
	/// <returns>総合力</returns>
	/// <param name="in_userPlayer">選手データ</param>
	public static int	TotalPower( PositionId in_positionId , Network.UserPlayerData in_srcUserPlayer = null )
	{
		// Sums the eight skill parameters through the position-aware GetOneParam overload, but
		// Stamina uses the overload without a position.
		int totalPower = 0;
		Network.UserPlayerData srcUserPlayerData = new Network.UserPlayerData();
		//指定がされていたらそのデータが使う
		if( in_srcUserPlayer != null ) {
			srcUserPlayerData.CopyFrom( in_srcUserPlayer );
		}
		//使用してるプレイヤーのデータ．
		else {
			srcUserPlayerData.CopyFrom( _UserPlayerData );
		}

		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.InsideShoot	, in_positionId, false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.OutsideShoot	, in_positionId, false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Dribble 		, in_positionId, false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Pass			, in_positionId, false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Rebound		, in_positionId, false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Block		, in_positionId, false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Steal		, in_positionId, false);
		totalPower 	+= PlayerDataUtility.GetOneParam( srcUserPlayerData , ParamType.Passcut		, in_positionId, false);
		totalPower	+= PlayerDataUtility.GetOneParam(srcUserPlayerData, ParamType.Stamina, false);

		return( totalPower );
	}

	/// <summary>
	/// 選手データ配列からサブポジションの確認
	/// </summary>
	/// <returns>サブポジ一を返す</returns>
	public static List<int>	GetSubPositonNumber()
	{
		// Sub positions come from _PlayerData in slot order, skipping zeros. For example, sub1=2,
		// sub2=0, sub3=4 and sub4=0 give [2, 4].
		List<int>subPositonNumber = new List<int>();
		int[] subPositionArray =
		{
			_PlayerData.position_id_sub1,
			_PlayerData.position_id_sub2,
			_PlayerData.position_id_sub3,
			_PlayerData.position_id_sub4,
		};
		for( int i = 0 ; i < subPositionArray.Length ; i++ ) {
			if( subPositionArray[i] != 0 ) {
				subPositonNumber.Add(subPositionArray[i]);
			}
		}
		return( subPositonNumber );
	}

	/// <summary>
	/// ポジション番号から色を返す
	/// </summary>
	/// <returns>ポジションの色</returns>
	/// <param name="in_subPositionId">サブポジ</param>
	public static Color	GetSubPositionColor( int in_subPositionId)
	{
		// Ids 1 to 5 get fixed colours, and any other id gets white. The three-argument Unity
		// Color constructor sets alpha to 1.
		switch(in_subPositionId)
		{
			case 1:
				return( new Color(  10f/255 ,155f/255 , 34f/255  ) );
			case 2:
				return( new Color(   0f/255 ,100f/255 ,202f/255  ) );
			case 3:
				return( new Color( 238f/255 ,  0f/255 ,  0f/255  ) );
			case 4:
				return( new Color( 159f/255 , 28f/255 ,164f/255  ) );
			case 5:
				return( new Color( 255f/255 ,192f/255 ,  0f/255  ) );
			default :
				return( Color.white );
		}
	}

	/// <summary>
	/// チーム全員のレアリティの合計を求める
	/// </summary>
	/// <returns>レアリティの合計</returns>
	public static int GetTotalRarity( Network.UserTeamData in_teamData = null , bool in_isUser = true)
	{

		// A null argument falls back to _UserTeamData.
		Network.UserTeamData teamData = null;
		if( in_teamData == null ) teamData = _UserTeamData;
		else teamData = in_teamData;

		// Only starters are counted. Each rarity is looked up through the master player record
		// (player_id, then rarity_id), unlike GetTeamTotalRarityCount, which uses the user
		// player's own rarity_id over all ten slots.
		var player = SearchPlayerId( teamData, true, in_isUser );
		int sumRarity = 0;
		for( int i = 0 ; i < player.Length ; ++i ) {
			var needPlayer = Players.Get( player[i].player_id );
			sumRarity += Rarities.Get( needPlayer.rarity_id ).rarity;
		}
		return( sumRarity );
	}

		/// <summary>
	/// チーム全員のパワーの合計を求める
	/// </summary>
	/// <returns>パワーの合計</returns>
	public static int GetTeamTotalPower( Network.UserTeamData in_teamData = null , bool in_isUser = true , bool isOnlyStamen = true)
	{
		Network.UserTeamData teamData = null;
		if( in_teamData == null ) teamData = _UserTeamData;
		else teamData = in_teamData;

		int sumPower = 0;

		// isOnlyStamen defaults to true, so only the first five slots are used unless false is
		// passed.
		var player = SearchPlayerId( teamData , isOnlyStamen, in_isUser );
		for( int i = 0 ; i < player.Length ; ++i ) {
			// Position comes from the index in the resolved array: entries 0 to 4 get PositionId 1
			// to 5 and later ones get None. SearchPlayerId drops unresolved slots, so if the
			// second starter is missing, the third starter is scored as position 2.
			if(i + 1 <= 5)
			{
				sumPower += TotalPower((PositionId)(i+1) , player[i] ) ;
			}
			else
			{
				sumPower += TotalPower( PositionId.None , player[i] ) ;
			}
		}

		return( sumPower );
	}

	/// <summary>
	/// チーム全員のレアリティの合計を求める
	/// </summary>
	/// <returns>レアリティの合計</returns>
	public static int GetTeamTotalRarityCount( Network.UserTeamData in_teamData = null , bool in_isUser = true)
	{
		Network.UserTeamData teamData = null;
		if( in_teamData == null ) teamData = _UserTeamData;
		else teamData = in_teamData;

		int sumRarity = 0;

		// Counts all ten slots, using each user player's own rarity_id.
		var player = SearchPlayerId( teamData , false, in_isUser );
		for( int i = 0 ; i < player.Length ; ++i ) {
			sumRarity += DataBase.Rarities.Get( player[i].rarity_id ).rarity;
		}
		return( sumRarity );
	}

	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------

	/// <summary>
	/// プレイヤーの判別から使用したいプレイヤーの配列内の番号を返す
	/// </summary>
	/// <param name="in_userPlayerId">判別したいプレイヤーのＩＤ</param>
	/// <param name="in_playerArray">プレイヤーの配列</param>
	public static int	CheckPlayerId( int in_userPlayerId , Network.UserPlayerData[] in_playerArray  )
	{
		// Linear scan returning the first index whose user_player_id matches, or −1. With
		// duplicate ids the first one wins.
		for( int i = 0 ; i < in_playerArray.Length ; i++ ) {
			if( in_userPlayerId == in_playerArray[i].user_player_id ) {
				return( i );
			}
		}
		return( -1 );
	}

	public static Network.UserPlayerData	GetUserPlayerData( int in_userPlayerId )
	{
		// Searches only the user's own player list. Null means the id is not there.
		Network.UserPlayerData[] userPlayerDataArray	= GameStateManager.Instance.UserPlayers.Value.ToArray();

		var index = CheckPlayerId( in_userPlayerId , userPlayerDataArray );
		return( index != -1 ? userPlayerDataArray [index] : null );
	}

	public static Network.UserPlayerData	GetUserPlayerData( int in_userPlayerId , bool in_isUser)
	{
		// in_isUser picks between the user's player list and the opponent player list.
		Network.UserPlayerData[] userPlayerDataArray = in_isUser ? GameStateManager.Instance.UserPlayers.Value.ToArray() : GameStateManager.Instance.OpponentPlayers.ToArray();

		var index = CheckPlayerId( in_userPlayerId , userPlayerDataArray );
		return( index != -1 ? userPlayerDataArray [index] : null );
	}

	/// <summary>
	/// Resolves the team's ten slot ids, starters first and then bench, against the chosen player
	/// list. Ids not found are dropped, so the result can be shorter than the slots and its indexes
	/// need not match slot numbers.
	/// </summary>
	public static Network.UserPlayerData[] SearchPlayerId( this Network.UserTeamData in_teamData  , 
		bool in_isStartinglineupOnly = false, 
		bool in_isUser = true

		)
	{
		var allPlayers = 
			in_isUser
				? GameStateManager.Instance.UserPlayers.Value.ToArray()
				: GameStateManager.Instance.OpponentPlayers.ToArray();
		
		var teamMembers = GetTeamMemberArray(in_teamData, UserTeamCategory.All);
		
		var result = new List<Network.UserPlayerData>();
		for (int i = 0; i < teamMembers.Length; i++)
		{
			// スタメンのみで、かつベンチメンバーだったら止める。
			if (in_isStartinglineupOnly && (5 <= i)) break;
			
			var index = CheckPlayerId(teamMembers[i], allPlayers);
			if (index != -1) result.Add(allPlayers[index]);
		}
		return result.ToArray();
	}

	/// <summary>
	/// プレイヤーの判別
	/// </summary>
	/// <param name="in_isStartingLinupOnly">スタメンのみ行う場合はこっち</param>
	public static Network.UserPlayerData[] SearchPlayerId( bool in_isStartinglineupOnly = false)
	{
        // Parameterless form: reads the slots of _UserTeamData and looks them up only in the
        // user's player list.
        var allPlayers = GameStateManager.Instance.UserPlayers.Value.ToArray();        
		int[] teamMembers = GetTeamMemberArray(UserTeamCategory.All);

		var result = new List<Network.UserPlayerData>();
		for (int i = 0; i < teamMembers.Length; i++)
		{
			// スタメンのみで、かつベンチメンバーだったら止める。
			if (in_isStartinglineupOnly && (5 <= i)) break;
			
			var index = CheckPlayerId(teamMembers[i], allPlayers);
			if (index != -1) result.Add(allPlayers[index]);
		}
		return result.ToArray();
	
    }

   /// <summary>
    /// チームメンバーのリストを取得する。
    /// </summary>
    public static int[] GetTeamMemberArray(UserTeamCategory categories = UserTeamCategory.All)
    {
        // Needs _UserTeamData set; delegates to the extension overload below.
        return(
            _UserTeamData.GetTeamMemberArray(categories)
        );
    }
	public static int[] GetTeamMemberArray(
		this Network.UserTeamData in_teamData ,
		UserTeamCategory categories = UserTeamCategory.All
	)
	{
		// Starters come before bench in fixed slot order. A category sharing any bit with
		// StartingMember or BenchMember adds that group, and duplicate ids are kept.
		var result = new List<int>();
		if ((categories & UserTeamCategory.StartingMember) != 0)
		{
			result.AddRange
			(
				new int[]
				{
					in_teamData.user_player_id1,
					in_teamData.user_player_id2,
					in_teamData.user_player_id3,
					in_teamData.user_player_id4,
					in_teamData.user_player_id5
				}
			);
		}

		if ((categories & UserTeamCategory.BenchMember) != 0)
		{
			result.AddRange
			(
				new int[]
				{
					in_teamData.user_player_id_bench1,
					in_teamData.user_player_id_bench2,
					in_teamData.user_player_id_bench3,
					in_teamData.user_player_id_bench4,
					in_teamData.user_player_id_bench5
				}
			);
		}
		return result.ToArray();
	}

	public static int[] GetTeamMemberArray(
		this IEnumerable<Network.UserTeamData> userTeams,
		UserTeamCategory categories = UserTeamCategory.All
	)
	{
		// The HashSet merges ids repeated across teams, and the order of the returned array is not
		// tied to team or slot order.
		var result = new HashSet<int>();

		foreach (var userTeam in userTeams)
		{
			result.UnionWith(GetTeamMemberArray(userTeam, categories));
		}

		return result.ToArray();
	}
	
	public static bool IsInTeam(
		this Network.UserPlayerData userPlayer,
		Network.UserTeamData userTeam,
		UserTeamCategory categories = UserTeamCategory.All
	)
	{
		// A null player logs and returns false, while a null team throws ArgumentNullException.
		if (userPlayer == null) {
			Debug.Log ("null");
			return false;
		}
		if (userTeam == null) throw new ArgumentNullException("userTeam");
		// Membership is by user_player_id among the slots chosen by categories.
		return (0 <= Array.IndexOf
			(
				TeamUtility.GetTeamMemberArray(userTeam, categories),
				userPlayer.user_player_id));
	}
	
	public static bool IsInTeam(
		this Network.UserPlayerData userPlayer,
		IEnumerable<Network.UserTeamData> userTeams,
		UserTeamCategory categories = UserTeamCategory.All
	)
	{
		// Same null rules as the single-team IsInTeam, checked against the merged ids of all
		// teams.
		if (userPlayer == null) {
			Debug.Log ("null");
			return false;
		}
		if (userTeams == null) throw new ArgumentNullException("userTeams");
		return (0 <= Array.IndexOf
			(
				TeamUtility.GetTeamMemberArray(userTeams, categories),
				userPlayer.user_player_id));
	}

	public static bool HasFlag(this UserTeamCategory category, UserTeamCategory flag)
	{
		// True only when every bit of flag is set in category; a zero flag is always true.
		return (category & flag) == flag;
	}

	public static int[] GetUserPlayerIds(this Network.EntryTeamData entryTeam, UserTeamCategory category)
	{
		// A null entry throws ArgumentNullException. The result follows the same
		// starter-then-bench order as GetTeamMemberArray.
		if (entryTeam == null) throw new ArgumentNullException("entryTeam");
		var result = new List<int>();
		if (category.HasFlag(UserTeamCategory.StartingMember))
		{
			result.AddRange
			(
				new int[]
				{
					entryTeam.user_player_id1,
					entryTeam.user_player_id2,
					entryTeam.user_player_id3,
					entryTeam.user_player_id4,
					entryTeam.user_player_id5
				}
			);
		}

		if (category.HasFlag(UserTeamCategory.BenchMember))
		{
			result.AddRange
			(
				new int[]
				{
					entryTeam.user_player_id_bench1,
					entryTeam.user_player_id_bench2,
					entryTeam.user_player_id_bench3,
					entryTeam.user_player_id_bench4,
					entryTeam.user_player_id_bench5
				}
			);
		}
		return result.ToArray();
	}

	/// <summary>
	/// 再帰的にゲームオブジェクトのレイヤーを変更する。
	/// </summary>
	/// <param name="in_obj">対象となるオブジェクト</param>
	/// <param name="layerName">変更先のレイヤーの名前</param>
	public static void ChangeLayersChildlen( this GameObject in_obj , string in_layerName )
	{
		// Sets the layer depth-first on the object and every descendant, with recursion as deep as
		// the hierarchy.
		if( in_obj == null ) return;

		in_obj.layer = LayerMask.NameToLayer( in_layerName );

		foreach( Transform child in in_obj.transform ) {
			if( child == null ) continue;
			ChangeLayersChildlen(child.gameObject , in_layerName);
		}
	}


	public static bool IsNormalEdit
	{
		get {
			// Logs the previous scene on every read of this property.
			Debug.Log("<color=yellow>Scene = " + Singleton<GameStateManager>.Instance.PrevScene.ToString() + "</color>");
			var mode = Singleton<GameStateManager>.Instance.PrevScene;
			// The seven listed match-related previous scenes give false; any other scene gives
			// true.
			switch(mode)
			{
				case GameScene.PlayOff:
				case GameScene.FriendlyMatch:
				case GameScene.PlayByPlay:
                case GameScene.Match:
				case GameScene.Quest:
				case GameScene.SpecialMatch:
                case GameScene.TutorialMatch:
	                return false;
				default:
					return true;
			}
		}
	}

	public static bool IsBeforeMatch
	{
		get {
			var mode = Singleton<GameStateManager>.Instance.PrevScene;
			// Only five scenes give true. PlayByPlay and Match are absent, so with those scenes
			// both IsNormalEdit and IsBeforeMatch are false.
			switch(mode)
			{
				
				case GameScene.PlayOff:
				case GameScene.FriendlyMatch:
				case GameScene.Quest:
				case GameScene.SpecialMatch:
				case GameScene.TutorialMatch:
					return true;
				default:
					return false;
				}

		}
	}

	/// <summary>
	/// 敵AIの判別フラグを取得する。
	/// </summary>
	/// <returns>
	///     <c>true</c> if this instance is opponent N P C; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsOpponentNPC()
	{
		// Only the Quest and SpecialMatch match types count as an NPC opponent.
		if (_MatchType == GameDecisions.StateTypes.MatchType.Quest) return true;
		if (_MatchType == GameDecisions.StateTypes.MatchType.SpecialMatch) return true;
		return false;
	}
	public static bool IsRaidMatch
	{
		get
		{
			return GameDecisions.StateTypes.MatchType.Raid == _MatchType;
		}
	}

	/// <summary>
	/// レイド討伐成功時に消費するレイドポイントを取得する
	/// </summary>
	/// <returns></returns>
	public static int GetRaidSpendPoint()
	{
		// Both constants are read from GameConstants by key. The rate is a percentage, scaled by
		// 0.01 below.
		var baseValueConstData = DataBase.GameConstants.Get("RAID_MATCH_POINT_BASE_VALUE");
		var rateConstData = DataBase.GameConstants.Get("RAID_MATCH_POINT_RATE");

		int baseValue = baseValueConstData.intValue;
		int rate = rateConstData.intValue;
		
		int rarity = GetTeamTotalRarityCount();

		// For example, base 10, rate 50 and total rarity 25 give 10 + floor(25 × 50 × 0.01) = 10 +
		// 12 = 22. The rarity spans all ten slots of _UserTeamData.
		return (baseValue + Mathf.FloorToInt(rarity * rate * 0.01f));
	}

	public static int AttackDamage(bool isWin)
	{
		// The lose rate is the default, replaced by the win rate when isWin is true. Both are
		// percentages scaled to fractions.
		float rate = DataBase.GameConstants.Get("RAID_DAMAGE_MATCH_LOSE_RATE").floatValue * 0.01f;
		if(isWin)
		{
			rate = DataBase.GameConstants.Get("RAID_DAMAGE_MATCH_WIN_RATE").floatValue * 0.01f;
		}
		
		
		// Per-player stat bonuses use the first entry of UserTeams, while team power uses the Q1
		// snapshot on the next line. That indexer throws if Q1 was never stored through
		// SetAllTeamData.
		var userTeam = GameStateManager.Instance.UserTeams.Value[0];
		var arktiveTeam = QuarterUserTeamDataDictonary[GameDecisions.StateTypes.QuarterType.Q1];

		float playerStatusScore = 0;
		playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id1);
		playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id2);
		playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id3);
		playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id4);
		playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id5);

		// Starters are always scored, and bench slots holding 0 are skipped.
		if(userTeam.user_player_id_bench1 != 0)
		{
			playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id_bench1);
		}
		if(userTeam.user_player_id_bench2 != 0)
		{
			playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id_bench2);
		}
		if(userTeam.user_player_id_bench3 != 0)
		{
			playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id_bench3);
		}
		if(userTeam.user_player_id_bench4 != 0)
		{
			playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id_bench4);
		}
		if(userTeam.user_player_id_bench5 != 0)
		{
			playerStatusScore += GetRaidDamageStatBonus(userTeam.user_player_id_bench5);
		}

		bool isClutchTime = false;
		// MatchDatas needs at least four entries, and the fourth must be non-empty. Its last
		// element decides clutch time.
		var finalEventData = Singleton<GameStateManager>.Instance.MatchDatas[3];
		MatchData finalMatchData = finalEventData[finalEventData.Count - 1];
		if(finalMatchData.isClutchTime)
		{
			isClutchTime = true;
		}

		//延長戦があればその最後も確認
		if(Singleton<GameStateManager>.Instance.MatchDatas.Count == 5)
		{
			finalEventData = Singleton<GameStateManager>.Instance.MatchDatas[4];
			finalMatchData = finalEventData[finalEventData.Count - 1];
			if(finalMatchData.isClutchTime)
			{
				isClutchTime = true;
			}
		}

		//クラッチタイム時間なら
		if(isClutchTime)
		{
			// Clutch bonus: ceil(GetClutchTimeCount × rate / 100), added to the stat score.
			playerStatusScore += Mathf.CeilToInt(GameDecisions.GameDecision.GetClutchTimeCount() * DataBase.GameConstants.Get("RAID_DAMAGE_CLUTCHTIME_RATE").floatValue * 0.01f);
		}

		// Team power uses the defaults (user list, starters only). For example, power 3000, stat
		// score 40 and a 10% rate give ceil(3040 × 0.1) = 304.
		return Mathf.CeilToInt((TeamUtility.GetTeamTotalPower(arktiveTeam) + playerStatusScore) * rate);
	}

	private static float GetRaidDamageStatBonus(int userPlayerid)
	{
		float ret = 0;

		// Returns 0 when there are no Stats or no entry matches the id. Several matching entries
		// add up.
		if(GameStateManager.Instance.Stats != null)
		{

			foreach(var data in GameStateManager.Instance.Stats)
			{
				if(data.userPlayerId == userPlayerid)
				{
					// Points count two-point makes as field goals minus threes. For example, 5
					// field goals including 2 threes plus 3 free throws give (5−2)×2 + 2×3 + 3 =
					// 15.
					int pts = (data.fgSuccess - data.threePointSuccess) * 2 + data.threePointSuccess * 3 + data.freeThrowSuccess;
					// Each stat is weighted by its own percentage constant, scaled by 0.01.
					ret += pts * DataBase.GameConstants.Get("RAID_DAMAGE_STAT_PTS_RATE").floatValue * 0.01f;
					ret += data.ast * DataBase.GameConstants.Get("RAID_DAMAGE_STAT_AST_RATE").floatValue * 0.01f;
					ret += data.reb * DataBase.GameConstants.Get("RAID_DAMAGE_STAT_REB_RATE").floatValue * 0.01f;
					ret += data.stl * DataBase.GameConstants.Get("RAID_DAMAGE_STAT_STL_RATE").floatValue * 0.01f;
					ret += data.blk * DataBase.GameConstants.Get("RAID_DAMAGE_STAT_BLK_RATE").floatValue * 0.01f;
				}
			}
		}
		return ret;
	}
}
