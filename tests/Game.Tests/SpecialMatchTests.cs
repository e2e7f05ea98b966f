using System.Linq;
using GameDecisions;
using GameDecisions.StateTypes;
using Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The special match and the raid (user 9 "Challenger" plays the special match, user 10 "Raider" fights a raid boss, user 11 "Empty Tank" has no points for one). The scene's
	/// views sit in an array that blank scenes leave empty, so the detail view the player opens is made here and handed the scene.
	/// </summary>
	public class SpecialMatchTests : System.IDisposable
	{
		/// <summary>A match left unfinished is dropped, and the next start logs in anew.</summary>
		public void Dispose() { GameDecision.Clear(); Game.ExitGame(); }

		static GameStateManager Game { get { return Singleton<GameStateManager>.Instance; } }

		static SpecialMatchScene Scene { get { return Object.FindObjectOfType<SpecialMatchScene>(); } }


		/// <summary>From the top screen to the special match scene, which fetches its groups; then the detail view of the group of that kind, as its row opens it.</summary>
		static MatchDetailView Detail<T>(int userId) where T : MatchGroupData
		{
			Play.Start(userId);
			Game.ExitGame();
			Play.Tap("SceneState", "OnClick");
			Play.Tap("SceneState", "GameStart");
			Game.GotoScene(GameScene.SpecialMatch);
			Play.Frames(60);
			Assert.Equal("SpecialMatchScene", Application.loadedLevelName);
			var view = new GameObject("MatchDetailView").AddComponent<MatchDetailView>();
			view.scene = Scene;
			Scene.SelectGroup = Scene.Groups.OfType<T>().First();
			view.StartCoroutine(view.Setup());
			string screen = Play.Frames(60);
			Assert.DoesNotContain("m_SimpleText", screen);
			return view;
		}

		/// <summary>Back in the special match scene after the match, which saved its result: the match point cost was spent at the server's recovery time per point.</summary>
		static void Saved(int recoversAt, int cost)
		{
			Assert.Equal("SpecialMatchScene", Application.loadedLevelName);
			Assert.True(GameDecision.EndGameCheck());
			Assert.NotEqual(Game.UserScore, Game.OpponentScore);
			// The client counts the points from the time they are full again, so that is what the server keeps.
			int now = (int)(Game.SaveMatchResponse.ServerTime - Utility.UnixEpochDateTime).TotalSeconds;
			Assert.InRange(Game.User.Value.match_point_recovers_at - System.Math.Max(recoversAt, now), cost * 300 - 60, cost * 300);
		}

		[Fact]
		public void ASpecialMatchIsChosenPlayedAndSavedAndARaidBossAppears()
		{
			Detail<SpecialMatchGroupData>(9);
			Assert.Contains("MatchDetailView/groupNameParent/groupName: Exhibition Cup", Player.Screen());
			Assert.Contains("matchName: Exhibition vs Desert Foxes", Player.Screen());
			var user = Game.User.Value;
			int[] before = { user.exp_total, user.team_point, user.match_point_recovers_at };

			// The match row, then the team screen's skip plays the match to its end.
			Object.FindObjectsOfType<MatchItem>().Single().OnSelectItem();
			Play.Frames(30);
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Assert.Equal(MatchType.SpecialMatch, TeamUtility._MatchType);
			Assert.Equal("Desert Foxes", Game.OpponentUser.nickname);
			Play.Tap("SceneState", "OnAllSkip");
			Play.Frames(90);
			Saved(before[2], 1);

			bool won = Game.UserScore > Game.OpponentScore;
			user = Game.User.Value;
			Assert.Equal(before[0] + (won ? 50 : 20), user.exp_total);
			Assert.Equal(before[1] + (won ? 100 : 0), user.team_point);
			// The finished match brings the raid group's boss, whose first match is free.
			var boss = Scene.UserRaidBossNext;
			Assert.Equal(1, boss.raid_group_id);
			Assert.Equal(1, boss.raid_status);
			Assert.Equal(boss.max_hp, boss.begin_match_hp);

			// The list fetched anew, as closing the result does, holds what the server kept.
			var list = new MessageSpecialMatchGet(m => true);
			Assert.Null(Play.Send(list));
			Assert.Equal(won, list.UserMatches.Single(m => m.special_match_id == 1).complete_flg == 1);
			Assert.Contains(list.UserRaidBosses, b => b.user_raid_boss_id == boss.user_raid_boss_id);
		}

		[Fact]
		public void ARaidBossIsFoughtAndItsDamageCountsInTheGroupsRanking()
		{
			var view = Detail<RaidGroupData>(10);
			string screen = Player.Screen();
			Assert.Contains("raidName: Giant Hunt", screen);
			var boss = Scene.UserRaidBosses.Single();
			Assert.Contains("raidHp: " + boss.begin_match_hp + "/" + boss.max_hp, screen);
			// The cost as the view counts it: 2 and half the team's rarities (1+2+3+1+2).
			Assert.Equal(6, Game.RaidCost);
			long total = Scene.UserRaidGroupResults.Single().total_raid_point;
			int recoversAt = Game.User.Value.match_point_recovers_at;

			// The raid's start button goes straight to the match; after its first quarter the team screen's skip plays it to its end.
			view.OnClickRaidStart();
			for (int i = 0; i < 20 && Application.loadedLevelName != "TeamScene"; i++) Play.Frames(30);
			Assert.Equal(MatchType.Raid, TeamUtility._MatchType);
			Assert.Equal(1, Game.CurrentQuaterNumber);
			Play.Tap("SceneState", "OnAllSkip");
			Play.Frames(90);
			Saved(recoversAt, 6);

			var result = Scene.UserRaidBossResult;
			int damage = result.stats_list.Single().add_damage;
			Assert.True(damage > 0);
			Assert.Equal(boss.begin_match_hp, result.begin_match_hp);
			Assert.Equal(boss.begin_match_hp - damage, result.save_match_hp);
			Assert.Equal(damage, result.raid_point);
			Assert.Equal(total + damage, Scene.UserRaidGroupResult.total_raid_point);

			// The ranking, on the page that holds the user, orders the group's users by their raid points.
			var ranking = new MessageRaidGetRanking(m => true) { RaidGroupId = 1, Page = 1, MyRankingFlag = 1 };
			Assert.Null(Play.Send(ranking));
			Assert.Equal(total + damage, ranking.MyRank.raid_point);
			Assert.Equal(ranking.Ranking.Single(r => r.nickname == "Raider").rank, ranking.MyRank.rank);
			Assert.Equal(Scene.UserRaidGroupResult.rank, ranking.MyRank.rank);
			Assert.Contains(ranking.Ranking, r => r.nickname == "Challenger" && r.raid_point >= 1500);
			Assert.Equal(ranking.Ranking.OrderByDescending(r => r.raid_point).Select(r => r.user_id), ranking.Ranking.Select(r => r.user_id));
			Assert.Equal(Enumerable.Range(1, ranking.Ranking.Count), ranking.Ranking.Select(r => r.rank));
		}

		[Fact]
		public void ARaidIsRefusedWithoutTheMatchPointsItCostsOrOnAnotherUsersBoss()
		{
			// User 11 ("Empty Tank") has a boss of the group and no match points left.
			Detail<RaidGroupData>(11);
			var boss = Scene.UserRaidBosses.Single();
			int[] team = TeamUtility.GetTeamMemberArray(Game.UserTeams.Value[0], UserTeamCategory.All).Where(id => id != 0).ToArray();
			System.Func<int, MessageRaidBeginMatch> begin = id => new MessageRaidBeginMatch(m => true) { UserRaidBossId = id, MatchPoint = Game.RaidCost, UserPlayerIds = team };

			Assert.Equal(StatusCode.INSUFFICIENT_POINT, Play.Send(begin(boss.user_raid_boss_id)));
			// Boss 1 is user 10's.
			Assert.Equal(StatusCode.RAID_GROUP_NOT_OPEN, Play.Send(begin(1)));
		}
	}
}
