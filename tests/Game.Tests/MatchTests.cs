using System.Linq;
using GameDecisions;
using GameDecisions.StateTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Quests and matches: choosing an opponent, the match the game's own decision code plays, and the result the server keeps (user 3 plays quests, user 2 only reads).</summary>
	public class MatchTests : System.IDisposable
	{
		/// <summary>A match left unfinished is dropped, and the next start logs in anew.</summary>
		public void Dispose() { GameDecision.Clear(); Game.ExitGame(); }

		static GameStateManager Game { get { return Singleton<GameStateManager>.Instance; } }

		/// <summary>Lets tweens run out (they are not "pending"), then settles.</summary>
		static string Frames(int n)
		{
			for (int i = 0; i < n; i++) PlayerLoop.Step();
			Player.Settle();
			return Player.Screen();
		}

		/// <summary>Runs frames until the team screen is back for the next quarter (the match scene steps its plays in the frame loop).</summary>
		static string NextQuarter(int quarter)
		{
			for (int i = 0; i < 20 && !(Application.loadedLevelName == "TeamScene" && Game.CurrentQuaterNumber == quarter); i++) Frames(30);
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Assert.Equal(quarter, Game.CurrentQuaterNumber);
			return Frames(2);
		}

		static void AtTop(int userId)
		{
			Play.Start(userId);
			Game.ExitGame();
			Play.Tap("TitleScene", "OnClick");
			Play.Tap("TitleScene", "GameStart");
			Assert.Equal("TopScene", Application.loadedLevelName);
		}

		static QuestScene Quest { get { return Object.FindObjectOfType<QuestScene>(); } }

		/// <summary>Taps the group row of that name, as a player picks it from the list.</summary>
		static string Group(string name)
		{
			Object.FindObjectsOfType<QuestGroupListItem>().First(i => i.m_GroupName.text == name).SendMessage("OnListButton");
			Player.Settle();
			return Player.Screen();
		}

		/// <summary>From the quest top: the first league, the quest row of that name, yes; the match info shows.</summary>
		static string Choose(string quest)
		{
			Group("Rookie League");
			Frames(60);
			Object.FindObjectsOfType<QuestListItem>().First(i => i.m_QuestName.text == quest).SendMessage("OnListButton");
			Frames(60);
			Play.Tap("m_SelectInfo", "OnClickYesButton");
			return Frames(90);
		}

		static void ToTeam()
		{
			AtTop(3);
			Play.Tap("GrandMenuManager", "OnClickQuestButton");
			Frames(60);
			Choose("Match 1 vs Mountain Bears");
			Play.Tap("m_MatchInfo", "OnClickTeamScene");
			Frames(30);
			Assert.Equal("TeamScene", Application.loadedLevelName);
		}

		[Fact]
		public void AQuestIsChosenFromTheListAndItsOpponentFaced()
		{
			AtTop(2);
			string screen = Play.Tap("GrandMenuManager", "OnClickQuestButton");
			Assert.Equal("QuestScene", Application.loadedLevelName);
			Assert.Contains("m_GroupName: Rookie League", screen);
			screen = Choose("Match 1 vs Mountain Bears");
			Assert.Contains("m_SelectInfo/m_QuestNameParent/m_QuestName: Match 1 vs Mountain Bears", screen);
			Assert.Contains("m_MatchInfo/m_OpponentTeamNameParent/m_OpponentTeamName: Mountain Bears", screen);
			Assert.Contains("m_MatchInfo/m_NeedCostParent/m_NeedCost: 1", screen);
			Assert.Equal(1, Game.QuestId);

			Play.Tap("m_MatchInfo", "OnClickTeamScene");
			Frames(30);
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Assert.Equal(MatchType.Quest, TeamUtility._MatchType);
			Assert.Equal(5, Game.OpponentPlayers.Count);
			Assert.Contains("RightButtonLabel: COMMON_GAME_START", Player.Screen());
		}

		[Fact]
		public void AMatchSkippedToTheEndIsDecidedAndItsResultSaved()
		{
			AtTop(3);
			Play.Tap("GrandMenuManager", "OnClickQuestButton");
			Frames(60);
			var before = Quest.m_QuestData;
			bool wasDone = before.UserQuests.Any(q => q.quest_id == 1 && q.complete_flg == 1);
			int exp = Game.User.Value.exp_total, points = Game.User.Value.team_point, weekly = before.UserQuestResult.weekly_score;
			Choose("Match 1 vs Mountain Bears");
			Play.Tap("m_MatchInfo", "OnClickTeamScene");
			Frames(30);

			Play.Tap("TeamScene", "OnAllSkip");
			string screen = Frames(60);
			Assert.Equal("QuestScene", Application.loadedLevelName);
			Assert.True(GameDecision.EndGameCheck());
			Assert.NotEqual(Game.UserScore, Game.OpponentScore);
			Assert.Equal(Game.UserScore, Game.UserQuarterPoint.Sum());
			Assert.Equal(Game.OpponentScore, Game.OpponentQuarterPoint.Sum());
			Assert.True(Quest.m_Result.m_isResult);

			bool won = Game.UserScore > Game.OpponentScore;
			var after = Quest.m_QuestData;
			Assert.Equal(exp + (won ? 50 : 20), Game.User.Value.exp_total);
			Assert.Equal(points + (won ? 100 : 0), Game.User.Value.team_point);
			Assert.Contains("m_WeekPoint: " + (weekly + (won ? 1 : 0)) + "COMMON_POINTS_ENGLISH", screen);
			Assert.Equal(wasDone || won, after.UserQuests.Any(q => q.quest_id == 1 && q.complete_flg == 1));

			// Back closes the effect, then the result; the match is cleared and the next quest opens once the first is won.
			for (int i = 0; i < 5 && Quest.m_Result.m_isResult; i++) Play.Tap("GrandMenuManager", "OnClickBackButton");
			Assert.False(Quest.m_Result.m_isResult);
			Assert.False(GameDecision.EndGameCheck());
			Frames(60);
			screen = Group("Rookie League");
			Assert.Contains("m_QuestName: Match 1 vs Mountain Bears", screen);
			Assert.Equal(wasDone || won, screen.Contains("m_QuestName: Match 2 vs River Sharks"));
		}

		[Fact]
		public void EachQuarterPlaysInTheMatchSceneAndAfterTheLastThePlayByPlayOpens()
		{
			ToTeam();
			Play.Tap("TeamScene/RightButtonParent/RightButton", "OnClick");
			string screen = NextQuarter(1);
			Assert.Equal(GameScene.Match, Game.PrevScene);
			Assert.Single(Game.MatchDatas);
			Assert.Equal(Game.UserScore, Game.UserQuarterPoint[0]);
			Assert.Contains("RightButtonLabel: COMMON_BUTTON_NEXT", screen);

			while (!GameDecision.EndGameCheck())
			{
				int next = Game.CurrentQuaterNumber + 1;
				Play.Tap("TeamScene/RightButtonParent/RightButton", "OnClick");
				NextQuarter(next);
			}
			Assert.InRange(Game.MatchDatas.Count, 4, 5);
			Assert.NotEqual(Game.UserScore, Game.OpponentScore);
			Play.Tap("TeamScene/RightButtonParent/RightButton", "OnClick");
			for (int i = 0; i < 10 && Application.loadedLevelName != "PlayByPlayScene"; i++) Frames(30);
			Assert.Equal("PlayByPlayScene", Application.loadedLevelName);
			Assert.Equal(Game.MatchDatas.Count - 1, Game.CurrentQuaterNumber);
		}

		[Fact]
		public void TheTutorialMatchShowsItsPracticeOpponentAndLeadsToTheTeam()
		{
			AtTop(2);
			Game.GotoScene(GameScene.TutorialMatch);
			string screen = Frames(30);
			Assert.Equal("TutorialMatchScene", Application.loadedLevelName);
			Assert.Contains("MatchInfo/m_UserNameParent/m_UserName: Bears Boss", screen);
			Assert.Contains("MatchInfo/m_OpponentNameParent/m_OpponentName: Mountain Bears", screen);
			Play.Tap("MatchInfo", "OnNextMatch");
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Assert.Equal(MatchType.TutorialMatch, TeamUtility._MatchType);
		}
	}
}
