/*
 * Collects signs of tampering during a match and turns them into CheatLogData entries serialized
 * as JSON. Quarter scores are stored as XOR-transformed strings and later decoded and summed
 * against the plain totals. Player tiredness is compared with a transformed copy, read CSV records
 * are gathered once per hash, and an MD5 of GameDecisionUtillity's string value is compared at
 * match end. Init must run first to create the key. MatchClear runs at each match start, and the
 * caller then sets match_type, because NotMatch turns score and player checks off. UpdateMatch and
 * RecordCheatPlayers run during play, and GetCheatLogDataByEndMatch gathers the results.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Network
using Network;

// User Cheat
using Encoders;
using GameDecisions;

public class UserCheat
{
	/// <summary>
	/// チートログのタイプ
	/// </summary>
	public CheatLogData.MatchType match_type;

	/// <summary>
	/// Encoder
	/// </summary>
	public Encoder encoder = new Encoder();


	/// <summary>
	/// 暗号化したスコア
	/// </summary>
	public List<string> user_crypto = new List<string>(); // 自チーム
	/// <summary>
	/// GetScoreCheatLog reads opponent_crypto[i] for each index of user_crypto, so both lists must
	/// grow together, as UpdateMatch does.
	/// </summary>
	public List<string> opponent_crypto = new List<string>(); // 相手チーム

	/// <summary>
	/// チートの疑いのある選手
	/// </summary>
	public Hashtable cheat_user_players = new Hashtable(); // 自チーム
	/// <summary>
	/// Both tables are keyed by user_player_id with CheatPlayerData values holding per-quarter
	/// tiredness entries.
	/// </summary>
	public Hashtable cheat_opponent_players = new Hashtable(); // 相手チーム

	/// <summary>
	/// csvのデータ
	/// </summary>
	public List<string> cheat_csv_data_hash_list = new List<string>();
	/// <summary>
	/// Keyed by "csv,idnt". The hash list is cleared neither by MatchClear nor by GetCSVCheatLog,
	/// so a hash seen once is never recorded again while this object lives.
	/// </summary>
	public Hashtable cheat_csv_data_list = new Hashtable();

	/// <summary>
	/// GameDecisionUtilityのハッシュ
	/// </summary>
	public string GameDecisionUtilityHash = string.Empty;

	//
	////////////////////////////////////////////////////////
	//
	
	// チートログ管理の初期化
	public void Init()
	{
		// A new key cannot decode values stored under the old one, which is why the stored scores
		// are cleared right after.
		encoder = new Encoder();
		encoder.GenerateKey(EncoderType.XOR);
		MatchClear();
	}

	// 試合開始時の初期化
	public void MatchClear()
	{
		// Scores are reset to "0" so the int.Parse calls in the checks succeed even if no quarter
		// was recorded.
		match_type = CheatLogData.MatchType.NotMatch;
		GameDecisionUtilityHash = string.Empty;
		current_quarter = string.Empty;
		current_user_score = "0";
		current_opponent_score = "0";
		
		user_crypto.Clear();
		opponent_crypto.Clear();
		cheat_user_players.Clear();
		cheat_opponent_players.Clear();
	}


	/// <summary>
	/// スコアの暗号化
	/// </summary>
	protected string current_quarter;
	protected string current_user_score;
	protected string current_opponent_score;

	public void UpdateMatch(int user_score, int opponent_score, int quarter_user_score, int quarter_opponent_score, int quarter)
	{
		// Recording runs whenever the setting is nonzero, while GetCheatLogDataByEndMatch checks
		// only when it is above zero.
		if(IsCheckMatchScore() == 0) {
			return;
		}

		// Totals are overwritten on each call while quarter scores are appended, one entry per
		// call.
		current_user_score = user_score.ToString();
		current_opponent_score = opponent_score.ToString();
		current_quarter = quarter.ToString();

		user_crypto.Add(encoder.XORTransform(quarter_user_score).ToString());
		opponent_crypto.Add(encoder.XORTransform(quarter_opponent_score).ToString());
	}

	protected bool CheckUserCheatScore()
	{
		int user_score = 0;
		int opponent_score = 0;
		foreach(var val in user_crypto) {
			// Decoding applies the same transform again, which relies on the transform undoing
			// itself under the key from Init.
			user_score += encoder.XORTransform( int.Parse(val) );
		}
		foreach(var val in opponent_crypto) {
			opponent_score += encoder.XORTransform( int.Parse(val) );
		}

		// True means consistent. For example, quarters 20 and 18 decode to 38, which must equal
		// the last total passed to UpdateMatch.
		return user_score == int.Parse(current_user_score) && opponent_score == int.Parse(current_opponent_score);
	}

	protected bool CheckUserCheatPlayer()
	{
		// True means no suspicious player was recorded on either side.
		return cheat_user_players.Count == 0 && cheat_opponent_players.Count == 0;
	}

	protected bool CheckUserCheatCSV()
	{
		// Unlike the score and player checks, true here means there is something to report, and
		// only while the NetworkDefine.CheckCheatCSV flag is on.
		return cheat_csv_data_list.Count > 0 && NetworkDefine.CheckCheatCSV;
	}

	protected bool CheckUserCheatGameDecisionUtility()
	{
		// No stored hash means nothing to compare, so nothing is reported; otherwise any
		// difference from the MD5 of the current values is reported.
		if(GameDecisionUtilityHash == string.Empty) return false;
		return GameDecisionUtilityHash != MD5Encoder.Encrypt(GameDecisionUtillity.GetStringValue()) ? true : false;
	}

	/// <summary>
	/// Match types not listed give 0.
	/// </summary>
	protected int GetMatchId(CheatLogData.MatchType matchType) {
		switch(matchType)
		{
		case CheatLogData.MatchType.Quest: return Singleton<GameStateManager>.Instance.QuestId;
		case CheatLogData.MatchType.SpecialQuest: return Singleton<GameStateManager>.Instance.SpecialQuestId;
		case CheatLogData.MatchType.Championship: return Singleton<GameStateManager>.Instance.CurrentChampionship.current_phase_number;
		default: return 0;
		}
	}

	//
	public void RecordCheatPlayers(List<UserPlayerData> user_team, List<UserPlayerData> opponent_team, int m_Quarter)
	{
		if(IsCheckMatchPlayers() == 0) {
			return;
		}

		foreach(var user_player in user_team)
		{
			// A mismatch between plain tiredness and its decoded copy flags the player. The first
			// flag creates an entry with a level snapshot, and every flagged call appends a
			// tiredness entry.
			if(user_player.tiredness != encoder.XORTransform(user_player.tiredness_crypto)) {
				var userPlayerId = user_player.user_player_id;
				if(!cheat_user_players.Contains(userPlayerId)) {
					var player = new CheatPlayerData();
					player.level = user_player.level;
					player.level_encrypt = encoder.XORTransform(user_player.level_crypto);
					cheat_user_players.Add(userPlayerId, player);
				}

				var tiredness = new CheatTirednessData();
				// The quarter number is cast to QuarterState and its enum name is stored.
				tiredness.quarter_state = ((CheatLogData.QuarterState)m_Quarter).ToString();
				tiredness.tiredness = user_player.tiredness;
				tiredness.tiredness_encrypt = encoder.XORTransform(user_player.tiredness_crypto);
				((CheatPlayerData)cheat_user_players[userPlayerId]).quarter_tiredness.Add(tiredness);
			}
		}

		foreach(var opponent_player in opponent_team)
		{
			if(opponent_player.tiredness != encoder.XORTransform(opponent_player.tiredness_crypto)) {
				var userPlayerId = opponent_player.user_player_id;
				if(!cheat_opponent_players.Contains(userPlayerId)) {
					var player = new CheatPlayerData();
					player.level = opponent_player.level;
					player.level_encrypt = encoder.XORTransform(opponent_player.level_crypto);
					cheat_opponent_players.Add(userPlayerId, player);
				}

				var tiredness = new CheatTirednessData();
				tiredness.quarter_state = ((CheatLogData.QuarterState)m_Quarter).ToString();
				tiredness.tiredness = opponent_player.tiredness;
				tiredness.tiredness_encrypt = encoder.XORTransform(opponent_player.tiredness_crypto);
				((CheatPlayerData)cheat_opponent_players[userPlayerId]).quarter_tiredness.Add(tiredness);
			}
		}
	}
	
	// CSVのストア
	public void RecordCheatCSV(string csv, string idnt, string hash, object data)
	{
		// Records with a hash seen before are ignored.
		if(!cheat_csv_data_hash_list.Contains(hash)) {
			cheat_csv_data_hash_list.Add(hash);
			cheat_csv_data_list.Add(csv + "," + idnt, data);
		}
	}

	//
	////////////////////////////////////////////////////////
	//
	
	protected CheatLogData GetScoreCheatLog()
	{
		var cheatLog = new CheatLogData();
		cheatLog.type = CheatLogData.CheatType.CHEAT_SCORE;
		cheatLog.string_0 = match_type.ToString();
		cheatLog.int_0 = GetMatchId(match_type);

		IDictionary root = new Dictionary<string, object>();

		int user_score = 0;
		int opponent_score = 0;

		var matchScore = new MatchScoreData();
		// The same MatchScoreData is serialized first with the plain totals under current_score
		// and later with the decoded sums under encrypt_score.
		matchScore.quarter_state = CheatLogData.QuarterState.MatchEnd.ToString();
		matchScore.user_score = int.Parse(current_user_score);
		matchScore.opponent_score = int.Parse(current_opponent_score);
		
		root.Add("current_score", JsonHelper.ToJson(matchScore));

		var len = user_crypto.Count;
		var quarters = new List<object>();
		for(int i = 0; i < len ; i++)
		{
			var quarter = new MatchScoreData();
			// Indices 0 to 3 take the first four QuarterState names and later entries are labeled
			// OverTime. For example, six entries give four quarters and two OverTime.
			quarter.quarter_state = i < 4 ? ((CheatLogData.QuarterState)i).ToString() : CheatLogData.QuarterState.OverTime.ToString();
			quarter.user_score = encoder.XORTransform( int.Parse(user_crypto[i]) );
			quarter.opponent_score = encoder.XORTransform( int.Parse(opponent_crypto[i]) );

			user_score += quarter.user_score;
			opponent_score += quarter.opponent_score;

			quarters.Add(JsonHelper.ToJson(quarter));
		}

		matchScore.user_score = user_score;
		matchScore.opponent_score = opponent_score;

		root.Add("encrypt_score", JsonHelper.ToJson(matchScore));
		root.Add("each_quarter", quarters);

		cheatLog.msg += MiniJSON.Json.Serialize(root);

		return cheatLog;
	}

	protected CheatLogData GetPlayerCheatLog()
	{
		var cheatLog = new CheatLogData();
		cheatLog.type = CheatLogData.CheatType.CHEAT_PLAYER;
		cheatLog.string_0 = match_type.ToString();
		cheatLog.int_0 = GetMatchId(match_type);

		IDictionary root = new Dictionary<string, object>();

		// 自チーム選手
		if(cheat_user_players.Count > 0) {
			var user_players = new List<object>();
			foreach(CheatPlayerData player in cheat_user_players.Values) {
				user_players.Add(JsonHelper.ToJson(player));
			}
			root.Add("user_players", user_players);
		}

		// 相手チーム選手
		if(cheat_opponent_players.Count > 0) {
			var opponent_players = new List<object>();
			foreach(CheatPlayerData player in cheat_opponent_players.Values) {
				opponent_players.Add(JsonHelper.ToJson(player));
			}
			root.Add("opponent_players", opponent_players);
		}

		cheatLog.msg += MiniJSON.Json.Serialize(root);

		return cheatLog;
	}

	protected CheatLogData GetCSVCheatLog()
	{
		var cheatLog = new CheatLogData();
		cheatLog.type = CheatLogData.CheatType.CHEAT_CSV;

		IDictionary root = new Dictionary<string, object>();

		foreach(string key in cheat_csv_data_list.Keys) {
			root.Add(key, cheat_csv_data_list[key].ToString());
		}
		// Cleared once logged, so a mid-match report and the end-of-match report do not send the
		// same entries twice.
		cheat_csv_data_list.Clear();

		cheatLog.msg += MiniJSON.Json.Serialize(root);
		
		return cheatLog;
	}

	protected CheatLogData GetGameDecisionUtilityCheatLog()
	{
		var cheatLog = new CheatLogData();
		cheatLog.type = CheatLogData.CheatType.CHEAT_CSV_VALUE;

		var root = new Dictionary<string, object>();
		// The whole current GameDecisionUtillity data is sent so the changed values can be
		// inspected.
		root.Add( "GameDecisionUtillity", JsonHelper.ToJson(GameDecisionUtillity.GetData()) );
		
		cheatLog.msg += MiniJSON.Json.Serialize( root );
		
		return cheatLog;
	}

	//
	////////////////////////////////////////////////////////
	//

	protected int IsCheckMatchScore()
	{
		// The setting comes from game constants. A missing constant or an unlisted match type
		// gives 0, which disables the check, and Quest and SpecialQuest share one key.
		switch(match_type) {
		case CheatLogData.MatchType.FriendlyMatch:
			if(DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.ContainsId("FRIENDLY_MATCH_CHEAT_SCORE_CHECKING")) {
				return DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("FRIENDLY_MATCH_CHEAT_SCORE_CHECKING").intValue;
			}
			break;
		case CheatLogData.MatchType.Quest: 
		case CheatLogData.MatchType.SpecialQuest:
			if(DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.ContainsId("QUEST_CHEAT_SCORE_CHECKING")) {
				return DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("QUEST_CHEAT_SCORE_CHECKING").intValue;
			}
			break;
		case CheatLogData.MatchType.Championship:
			if(DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.ContainsId("CHAMPIONSHIP_CHEAT_SCORE_CHECKING")) {
				return DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("CHAMPIONSHIP_CHEAT_SCORE_CHECKING").intValue;
			}
			break;
		}
		return 0;
	}

	/// <summary>
	/// Same lookup as the score setting, using the player-check constants.
	/// </summary>
	protected int IsCheckMatchPlayers()
	{
		switch(match_type) {
		case CheatLogData.MatchType.FriendlyMatch:
			if(DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.ContainsId("FRIENDLY_MATCH_CHEAT_PLAYER_CHECKING")) {
				return DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("FRIENDLY_MATCH_CHEAT_PLAYER_CHECKING").intValue;
			}
			break;
		case CheatLogData.MatchType.Quest: 
		case CheatLogData.MatchType.SpecialQuest: 
			if(DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.ContainsId("QUEST_CHEAT_PLAYER_CHECKING")) {
				return DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("QUEST_CHEAT_PLAYER_CHECKING").intValue;
			}
			break;
		case CheatLogData.MatchType.Championship:
			if(DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.ContainsId("CHAMPIONSHIP_CHEAT_PLAYER_CHECKING")) {
				return DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("CHAMPIONSHIP_CHEAT_PLAYER_CHECKING").intValue;
			}
			break;
		}
		return 0;
	}

	/// <summary>
	/// マッチ中にチートの疑いがある場合
	/// </summary>
	public List<object> GetCheatLogData()
	{
		// Only CSV records are reported during a match; score, player and utility checks wait for
		// the end.
		var user_cheats = new List<object>();
		
		if(CheckUserCheatCSV()) {
			user_cheats.Add( JsonHelper.ToJson(GetCSVCheatLog()) );
		}
		
		return user_cheats;
	}


	/// <summary>
	/// 試合終了時のチート監査
	/// </summary>
	public List<object> GetCheatLogDataByEndMatch()
	{
		// Each entry is a JSON string of one CheatLogData, added in the order score, players, CSV,
		// utility.
		var user_cheats = new List<object>();

		var is_score_check = IsCheckMatchScore();
		var is_player_check = IsCheckMatchPlayers();

		if(is_score_check > 0 && !CheckUserCheatScore()) {
			user_cheats.Add( JsonHelper.ToJson(GetScoreCheatLog()) );
		}

		if(is_player_check > 0 && !CheckUserCheatPlayer()) {
			user_cheats.Add( JsonHelper.ToJson(GetPlayerCheatLog()) );
		}

		if(CheckUserCheatCSV()) {
			user_cheats.Add( JsonHelper.ToJson(GetCSVCheatLog()) );
		}

		if(CheckUserCheatGameDecisionUtility()) {
			user_cheats.Add( JsonHelper.ToJson(GetGameDecisionUtilityCheatLog()) );
		}

		return user_cheats;
	}
}
