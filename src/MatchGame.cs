/*
 * Runs one match across several calls, with shared state held in GameStateManager.Instance and the
 * static GameDecision. The first MatchStart of a match resets GameDecision, records the cheat-log
 * match type, sets IsInMatch and sends the begin request for the match type. The server reply
 * stores the transaction id and then runs PlayQuarter. Each later MatchStart goes straight to
 * PlayQuarter, which either decides a quarter and loads the Match scene or, once the game has
 * ended, loads PlayByPlay. Finish then returns to the scene of origin. There, the EndMatch,
 * EndRaid or EndSpecialMatch save sends the stored transaction id, the scores and per-player
 * stats, and updates the user data from the reply before calling back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;
using GameDecisions;
using GameDecisions.StateTypes;
using RENLEZA.UserMatch;

/// <summary>
/// 試合の進行：開始時にサーバーへ試合開始を伝え、クォーター毎に試合判定をして試合シーンへ進み、
/// 終了後は元のシーンへ戻ってサーバーに結果を保存する。
/// The first MatchStart of a match (quarter 1 with no quarter decided yet) sends the begin-match
/// request for the match type and keeps its transaction id; every MatchStart then decides one
/// quarter, or all that remain when GameDecision.m_isAllSkip is set, in which case the match ends
/// at once.
/// </summary>
public class MatchGame : Singleton<MatchGame>
{
	/// <summary>
	/// 試合開始（クォーター毎に呼ばれる）
	/// </summary>
	public void MatchStart(MatchType matchType)
	{
		// Stored on every call, because Finish later reads TeamUtility._MatchType to choose the
		// scene to return to.
		TeamUtility._MatchType = matchType;
		GameStateManager gsm = GameStateManager.Instance;

		// PlayQuarter reads the last entry of MatchDatas after each GameDecision.Game call, so a
		// non-empty list means the match is already under way and no begin request is sent again.
		bool isFirstQuarter = GameDecision.GetQuarterType() == QuarterType.Q1 &&
			(gsm.MatchDatas == null || gsm.MatchDatas.Count == 0);
		if (!isFirstQuarter)
		{
			PlayQuarter();
			return;
		}

		// GameDecision.InitGame is called only here, on the first call of a match, before the
		// begin request is sent.
		GameDecision.InitGame();
		gsm.UserCheat.match_type = ToCheatMatchType(matchType);
		gsm.IsInMatch = true;
		// PlayQuarter is passed in as the continuation. It runs from the server reply, or at once
		// for types with no begin request, such as TutorialMatch, which falls to the default case.
		SendBeginMatch(matchType, PlayQuarter);
	}

	/// <summary>
	/// 試合終了：試合を始めたシーンへ戻る（戻り先で EndMatch / EndRaid / EndSpecialMatch を呼ぶ）
	/// </summary>
	public void Finish()
	{
		GameStateManager gsm = GameStateManager.Instance;
		// IsInMatch was set by the first MatchStart and is cleared here, before the scene change.
		gsm.IsInMatch = false;
		// For example, a Raid and a SpecialMatch both return to the SpecialMatch scene.
		gsm.GotoScene(GetReturnScene(TeamUtility._MatchType), false);
	}

	/// <summary>
	/// チャンピオンシップ・親善試合・クエスト・チュートリアルの結果を保存してから callback を呼ぶ
	/// （チュートリアルはサーバーに保存しない）
	/// </summary>
	public void EndMatch(MatchType matchType, Action callback)
	{
		GameStateManager gsm = GameStateManager.Instance;
		switch (matchType)
		{
		case MatchType.Championship:
			{
				// The reply handler writes the returned user and players into GameStateManager and
				// keeps the user result before running the callback.
				var message = new MessageChampionshipSaveMatch((Message recv) =>
				{
					var result = recv as MessageChampionshipSaveMatch;
					UpdateUser(result.User, result.UserPlayers);
					gsm.UserResult = result.UserResult;
					Done(callback);
					return true;
				});
				// This is the id stored by the begin-match reply, which ties the save to that
				// request.
				message.TransactionId = gsm.TransactionId;
				// A missing phase or opponent is sent as 0 rather than failing.
				message.ChampionshipScheduleId = gsm.CurrentPhase != null ? gsm.CurrentPhase.championship_schedule_id : 0;
				message.OpponentId = gsm.OpponentUser != null ? gsm.OpponentUser.user_id : 0;
				message.OwnerScore = gsm.UserScore;
				message.OpponentScore = gsm.OpponentScore;
				message.MatchPlayers = GetMatchPlayers();
				message.CheatData = gsm.UserCheat.GetCheatLogDataByEndMatch();
				message.Send();
			}
			break;
		case MatchType.FriendlyMatch:
			// This uses the same test as SendBeginMatch, so the save goes to the same friendly or
			// unfriendly command the match began with. Any value other than FriendlyMatch takes
			// the unfriendly branch.
			if (FriendlyMatchScene.CurrentUserMatchType == UserMatchType.FriendlyMatch)
			{
				var message = new MessageTrainingFriendlyMatchSaveMatch((Message recv) =>
				{
					var result = recv as MessageTrainingFriendlyMatchSaveMatch;
					UpdateUser(result.User, result.UserPlayers);
					Done(callback);
					return true;
				});
				message.TransactionId = gsm.TransactionId;
				message.UserScore = gsm.UserScore;
				message.OpponentScore = gsm.OpponentScore;
				message.MatchPlayers = GetMatchPlayers();
				message.CheatData = gsm.UserCheat.GetCheatLogDataByEndMatch();
				message.Send();
			}
			else
			{
				var message = new MessageTrainingUnfriendlyMatchSaveMatch((Message recv) =>
				{
					var result = recv as MessageTrainingUnfriendlyMatchSaveMatch;
					UpdateUser(result.User, result.UserPlayers);
					Done(callback);
					return true;
				});
				message.TransactionId = gsm.TransactionId;
				message.UserScore = gsm.UserScore;
				message.OpponentScore = gsm.OpponentScore;
				message.MatchPlayers = GetMatchPlayers();
				message.CheatData = gsm.UserCheat.GetCheatLogDataByEndMatch();
				message.Send();
			}
			break;
		case MatchType.Quest:
			{
				var message = new MessageQuestSaveMatch((Message recv) =>
				{
					var result = recv as MessageQuestSaveMatch;
					UpdateUser(result.User, result.UserPlayers);
					// Quest awards from the reply are kept on GameStateManager for later reading.
					gsm.QuestAwards = result.QuestAwards;
					gsm.QuestGroupAwards = result.QuestGroupAwards;
					Done(callback);
					return true;
				});
				message.TransactionId = gsm.TransactionId;
				message.UserScore = gsm.UserScore;
				message.OpponentScore = gsm.OpponentScore;
				message.MatchPlayers = GetMatchPlayers();
				message.CheatData = gsm.UserCheat.GetCheatLogDataByEndMatch();
				message.Send();
			}
			break;
		default:
			// TutorialMatch and any type not listed save nothing and run the callback at once.
			// SpecialMatch and Raid are saved by their own methods.
			Done(callback);
			break;
		}
	}

	/// <summary>
	/// レイドの結果を保存して、応答を callback に渡す
	/// </summary>
	public void EndRaid(Action<Message> callback)
	{
		GameStateManager gsm = GameStateManager.Instance;
		var message = new MessageRaidSaveMatch((Message recv) =>
		{
			var result = recv as MessageRaidSaveMatch;
			UpdateUser(result.User, result.UserPlayers);
			if (callback != null)
			{
				callback(recv);
			}
			return true;
		});
		message.TransactionId = gsm.TransactionId;
		message.UserScore = gsm.UserScore;
		message.OpponentScore = gsm.OpponentScore;
		message.MatchPlayers = GetMatchPlayers();
		// Only the raid save also sends the clutch-time count taken from the decision state.
		message.ClutchTimeCnt = GameDecision.GetClutchTimeCount();
		message.Send();
	}

	/// <summary>
	/// スペシャル試合の結果を保存して、応答を callback に渡す
	/// </summary>
	public void EndSpecialMatch(Action<Message> callback)
	{
		GameStateManager gsm = GameStateManager.Instance;
		var message = new MessageSpecialMatchSaveMatch((Message recv) =>
		{
			var result = recv as MessageSpecialMatchSaveMatch;
			UpdateUser(result.User, result.UserPlayers);
			// Special-match awards from the reply are kept on GameStateManager.
			gsm.SpecialMatchAwards = result.SpecialMatchAwards;
			if (callback != null)
			{
				callback(recv);
			}
			return true;
		});
		message.TransactionId = gsm.TransactionId;
		message.UserScore = gsm.UserScore;
		message.OpponentScore = gsm.OpponentScore;
		message.MatchPlayers = GetMatchPlayers();
		message.Send();
	}

	/// <summary>
	/// チュートリアル再開時：所持選手の疲労度をすべて 0 に戻す
	/// </summary>
	public static void RestartTutorialTirednessSet()
	{
		// A null player list leaves everything unchanged. Otherwise tiredness is set to 0 on each
		// player object in the list.
		List<UserPlayerData> players = GameStateManager.Instance.UserPlayers.Value;
		if (players == null)
		{
			return;
		}
		foreach (UserPlayerData player in players)
		{
			player.tiredness = 0;
		}
	}

	/// <summary>
	/// 1 クォーター（全スキップなら残り全部）を判定し、そのクォーターのプレビュー対象のプレイを試合シーンで再生する。
	/// 全スキップは試合終了へ。最終クォーターの後はプレイバイプレイ（結果へのボタン）へ。
	/// </summary>
	private void PlayQuarter()
	{
		GameStateManager gsm = GameStateManager.Instance;
		// With all-skip set, the loop decides every remaining quarter with no match scene. Finish
		// then returns straight to the scene of origin, bypassing PlayByPlay.
		if (GameDecision.m_isAllSkip)
		{
			while (!GameDecision.EndGameCheck())
			{
				GameDecision.Game();
			}
			Finish();
			return;
		}
		// This branch is reached on the call after the final quarter has been decided, and it
		// leads to the play-by-play screen.
		if (GameDecision.EndGameCheck())
		{
			// The quarter number stored here is the integer value of the current QuarterType.
			gsm.CurrentQuaterNumber = (int)GameDecision.GetQuarterType();
			gsm.GotoScene(GameScene.PlayByPlay, false);
			return;
		}
		GameDecision.Game();
		// Only the plays flagged isPreview from the quarter just decided, the last entry in
		// MatchDatas, are handed to the Match scene.
		gsm.SceneMatchData = gsm.MatchDatas[gsm.MatchDatas.Count - 1].FindAll(data => data.isPreview);
		gsm.GotoScene(GameScene.Match, false);
	}

	/// <summary>
	/// 試合開始をサーバーに伝え、トランザクションIDを受け取ってから next を呼ぶ（チュートリアルは送らない）
	/// </summary>
	private void SendBeginMatch(MatchType matchType, Action next)
	{
		GameStateManager gsm = GameStateManager.Instance;
		// The id is cleared first so an id from an earlier match is never reused. It stays null
		// for types that send no request.
		gsm.TransactionId = null;
		switch (matchType)
		{
		case MatchType.Championship:
			{
				var message = new MessageChampionshipBeginMatch((Message recv) =>
				{
					gsm.TransactionId = (recv as MessageChampionshipBeginMatch).TransactionId;
					next();
					return true;
				});
				// UserTeams.Value[0] is taken as the main team here, as in the raid request and
				// GetMatchPlayers. The five starters and five bench ids are sent as they are.
				UserTeamData team = gsm.UserTeams.Value[0];
				message.ChampionshipScheduleId = gsm.CurrentPhase != null ? gsm.CurrentPhase.championship_schedule_id : 0;
				message.TacticsId = team.tactics_id;
				message.UserPlayerId1 = team.user_player_id1;
				message.UserPlayerId2 = team.user_player_id2;
				message.UserPlayerId3 = team.user_player_id3;
				message.UserPlayerId4 = team.user_player_id4;
				message.UserPlayerId5 = team.user_player_id5;
				message.UserPlayerIdBench1 = team.user_player_id_bench1;
				message.UserPlayerIdBench2 = team.user_player_id_bench2;
				message.UserPlayerIdBench3 = team.user_player_id_bench3;
				message.UserPlayerIdBench4 = team.user_player_id_bench4;
				message.UserPlayerIdBench5 = team.user_player_id_bench5;
				message.Send();
			}
			break;
		case MatchType.FriendlyMatch:
			if (FriendlyMatchScene.CurrentUserMatchType == UserMatchType.FriendlyMatch)
			{
				var message = new MessageTrainingFriendlyMatchBeginMatch((Message recv) =>
				{
					gsm.TransactionId = (recv as MessageTrainingFriendlyMatchBeginMatch).TransactionId;
					next();
					return true;
				});
				// Precondition: gsm.OpponentUser must be set before a friendly or unfriendly match
				// starts.
				message.OpponentUserId = gsm.OpponentUser.user_id;
				message.Send();
			}
			else
			{
				var message = new MessageTrainingUnfriendlyMatchBeginMatch((Message recv) =>
				{
					gsm.TransactionId = (recv as MessageTrainingUnfriendlyMatchBeginMatch).TransactionId;
					next();
					return true;
				});
				message.OpponentUserId = gsm.OpponentUser.user_id;
				message.Send();
			}
			break;
		case MatchType.Quest:
			{
				var message = new MessageQuestBeginMatch((Message recv) =>
				{
					var result = recv as MessageQuestBeginMatch;
					gsm.TransactionId = result.TransactionId;
					// Passing null players keeps the stored player list and updates only the user.
					UpdateUser(result.User, null);
					next();
					return true;
				});
				// SpecialQuestId also decides the cheat-log type: a nonzero value makes it
				// SpecialQuest.
				message.QuestId = gsm.QuestId;
				message.SpecialQuestId = gsm.SpecialQuestId;
				message.Send();
			}
			break;
		case MatchType.SpecialMatch:
			{
				var message = new MessageSpecialMatchBeginMatch((Message recv) =>
				{
					var result = recv as MessageSpecialMatchBeginMatch;
					gsm.TransactionId = result.TransactionId;
					UpdateUser(result.User, null);
					next();
					return true;
				});
				// Raid also reads SpecialMatchId, sending it as UserRaidBossId.
				message.special_match_id = gsm.SpecialMatchId;
				message.Send();
			}
			break;
		case MatchType.Raid:
			{
				var message = new MessageRaidBeginMatch((Message recv) =>
				{
					var result = recv as MessageRaidBeginMatch;
					gsm.TransactionId = result.TransactionId;
					UpdateUser(result.User, null);
					next();
					return true;
				});
				UserTeamData team = gsm.UserTeams.Value[0];
				message.UserRaidBossId = gsm.SpecialMatchId;
				message.MatchPoint = gsm.RaidCost;
				// Empty team slots, which hold id 0, are dropped from the list of raid member ids.
				message.UserPlayerIds = Array.FindAll(TeamUtility.GetTeamMemberArray(team, UserTeamCategory.All), id => id != 0);
				message.TeamPower = TeamUtility.GetTeamTotalPower(team);
				message.Send();
			}
			break;
		default:
			// For types with no request, next runs synchronously inside MatchStart.
			next();
			break;
		}
	}

	/// <summary>
	/// 試合に出たメインチーム（スタメン・ベンチ）の選手ごとのスタッツと試合後の疲労度
	/// </summary>
	private static List<MatchPlayerData> GetMatchPlayers()
	{
		var result = new List<MatchPlayerData>();
		GameStateManager gsm = GameStateManager.Instance;
		// This is the same main team as the begin request, and empty slots (id 0) are skipped.
		int[] members = TeamUtility.GetTeamMemberArray(gsm.UserTeams.Value[0], UserTeamCategory.All);
		foreach (int userPlayerId in members)
		{
			if (userPlayerId == 0)
			{
				continue;
			}
			// Each player's points, rebounds, assists, blocks and steals come from the user-side
			// stats of this match.
			StatsData stats = StatsUtillity.GetPlayerStats(userPlayerId, OwnerType.User);
			var data = new MatchPlayerData();
			data.user_player_id = userPlayerId;
			data.point = stats.pts;
			data.rebound = stats.reb;
			data.assist = stats.ast;
			data.block = stats.blk;
			data.steal = stats.stl;
			// Tiredness is looked up first in GamePlayerUtillity.m_UserTeamPlayers and then in the
			// stored player data. It is 0 when neither source has the player.
			UserPlayerData player = GamePlayerUtillity.m_UserTeamPlayers != null
				? GamePlayerUtillity.m_UserTeamPlayers.Find(n => n.user_player_id == userPlayerId)
				: null;
			if (player == null)
			{
				player = PlayerDataUtility.GetUserPlayerData(userPlayerId);
			}
			data.tiredness = player != null ? player.tiredness : 0;
			result.Add(data);
		}
		return result;
	}

	/// <summary>
	/// サーバーから返ったユーザー情報・選手情報で更新する（前の値は PrevValue に残る）
	/// </summary>
	private static void UpdateUser(UserData user, List<UserPlayerData> userPlayers)
	{
		GameStateManager gsm = GameStateManager.Instance;
		// A null argument leaves that part unchanged, which is why the begin replies pass null for
		// players.
		if (user != null)
		{
			gsm.User.UpdateData(user);
		}
		if (userPlayers != null)
		{
			gsm.UserPlayers.UpdateData(userPlayers);
		}
	}

	private static void Done(Action callback)
	{
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Match types not listed return to Top.
	/// </summary>
	private static GameScene GetReturnScene(MatchType matchType)
	{
		switch (matchType)
		{
		case MatchType.Championship: return GameScene.PlayOff;
		case MatchType.FriendlyMatch: return GameScene.FriendlyMatch;
		case MatchType.Quest: return GameScene.Quest;
		case MatchType.TutorialMatch: return GameScene.TutorialMatch;
		case MatchType.SpecialMatch:
		case MatchType.Raid: return GameScene.SpecialMatch;
		default: return GameScene.Top;
		}
	}

	/// <summary>
	/// SpecialMatch, Raid and any other unlisted type map to NotMatch through the default case.
	/// </summary>
	private static CheatLogData.MatchType ToCheatMatchType(MatchType matchType)
	{
		switch (matchType)
		{
		case MatchType.Championship: return CheatLogData.MatchType.Championship;
		case MatchType.FriendlyMatch: return CheatLogData.MatchType.FriendlyMatch;
		case MatchType.Quest:
			return GameStateManager.Instance.SpecialQuestId != 0 ? CheatLogData.MatchType.SpecialQuest : CheatLogData.MatchType.Quest;
		case MatchType.TutorialMatch: return CheatLogData.MatchType.TutorialMatch;
		default: return CheatLogData.MatchType.NotMatch;
		}
	}
}
