using System.Linq;
using GameDecisions;
using GameDecisions.StateTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Quests and matches: choosing an opponent, the match the game's own decision code plays, and the result the server keeps (user 3 plays quests, user 2 only reads, user 11 has no match points left).</summary>
	public class MatchTests : System.IDisposable
	{
		/// <summary>A match left unfinished is dropped, and the next start logs in anew.</summary>
		public void Dispose() { GameDecision.Clear(); Game.ExitGame(); }

		static GameStateManager Game { get { return Singleton<GameStateManager>.Instance; } }

		/// <summary>Runs frames until the team screen is back for the next quarter (the match scene steps its plays in the frame loop).</summary>
		static string NextQuarter(int quarter)
		{
			for (int i = 0; i < 20 && !(Application.loadedLevelName == "TeamScene" && Game.CurrentQuaterNumber == quarter); i++) Play.Frames(30);
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Assert.Equal(quarter, Game.CurrentQuaterNumber);
			return Play.Frames(2);
		}

		static void AtTop(int userId)
		{
			Play.Start(userId);
			Game.ExitGame();
			Play.Tap("SceneState", "OnClick");
			Play.Tap("SceneState", "GameStart");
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
			Play.Frames(60);
			Object.FindObjectsOfType<QuestListItem>().First(i => i.m_QuestName.text == quest).SendMessage("OnListButton");
			Play.Frames(60);
			Play.Tap("m_SelectInfo", "OnClickYesButton");
			return Play.Frames(90);
		}

		/// <summary>From the quest top to the team screen of the first quest; returns exp, team points, weekly score and whether quest 1 was done before.</summary>
		static int[] ToTeam()
		{
			AtTop(3);
			Play.Tap("GrandMenuManager", "OnClickQuestButton");
			Play.Frames(60);
			var q = Quest.m_QuestData;
			int[] before = { Game.User.Value.exp_total, Game.User.Value.team_point, q.UserQuestResult.weekly_score, q.UserQuests.Any(u => u.quest_id == 1 && u.complete_flg == 1) ? 1 : 0 };
			Choose("Match 1 vs Mountain Bears");
			Play.Tap("m_MatchInfo", "OnClickTeamScene");
			Play.Frames(30);
			Assert.Equal("TeamScene", Application.loadedLevelName);
			return before;
		}

		/// <summary>Back at the quest top, the decided match's result shows and the server kept it: a win gives 50 exp, 100 team points, a weekly point and the quest; a loss 20 exp. Returns whether it was won.</summary>
		static bool Saved(int[] before, string screen)
		{
			Assert.Equal("QuestScene", Application.loadedLevelName);
			Assert.True(GameDecision.EndGameCheck());
			Assert.NotEqual(Game.UserScore, Game.OpponentScore);
			Assert.Equal(Game.UserScore, Game.UserQuarterPoint.Sum());
			Assert.Equal(Game.OpponentScore, Game.OpponentQuarterPoint.Sum());
			Assert.True(Quest.m_Result.m_isResult);

			bool won = Game.UserScore > Game.OpponentScore;
			Assert.Equal(before[0] + (won ? 50 : 20), Game.User.Value.exp_total);
			Assert.Equal(before[1] + (won ? 100 : 0), Game.User.Value.team_point);
			Assert.Contains("m_WeekPoint: " + (before[2] + (won ? 1 : 0)) + "COMMON_POINTS_ENGLISH", screen);
			Assert.Equal(before[3] == 1 || won, Quest.m_QuestData.UserQuests.Any(q => q.quest_id == 1 && q.complete_flg == 1));
			return won;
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
			Play.Frames(30);
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Assert.Equal(MatchType.Quest, TeamUtility._MatchType);
			Assert.Equal(5, Game.OpponentPlayers.Count);
			Assert.Contains("RightButtonLabel: COMMON_GAME_START", Player.Screen());
			Play.NoPartMissing();
		}

		[Fact]
		public void AQuestBegunWithTooFewMatchPointsOffersTheItemsThatRecoverThemAndBeginsOnceOneIsUsed()
		{
			AtTop(11);
			Play.Tap("GrandMenuManager", "OnClickQuestButton");
			Play.Frames(60);
			Choose("Match 1 vs Mountain Bears");
			string screen = Play.Tap("m_MatchInfo", "OnClickTeamScene");
			Assert.Equal("QuestScene", Application.loadedLevelName);
			Assert.Contains("m_selectItemPopup/m_messageLabelParent/m_messageLabel: CHAMPIONSHIP_MATCHCOST_LACK_MESSAGE_USE_ITEM", screen);
			Play.NoPartMissing();

			// The drink's row (the list's rows are scene content) chooses it, as its tap does; decided, it brings match points back.
			var drink = ItemUtility.ExtractByEffectId(Game.UserItemStacks.Value, ItemEffectId.IncreaseMatchPoint).First();
			Object.FindObjectOfType<Popups.SelectItemToUse.Popup>().SelectItem(new Popups.SelectItemToUse.ListAdapter.ListData { Item = drink });
			Play.Tap("m_selectItemPopup", "OnClickDecide");
			Assert.Contains("m_SimpleText: ITEM_USE_RESULT_MESSAGE\n\n0 >> " + Game.User.Value.match_point, Player.Screen());
			Assert.True(Game.User.Value.match_point > 0);
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Play.Tap("m_MatchInfo", "OnClickTeamScene");
			Play.Frames(30);
			Assert.Equal("TeamScene", Application.loadedLevelName);
		}

		[Fact]
		public void AMatchSkippedToTheEndIsDecidedAndItsResultSaved()
		{
			int[] before = ToTeam();
			Play.Tap("SceneState", "OnAllSkip");
			bool won = Saved(before, Play.Frames(60));

			// Back closes the effect, then the result; the match is cleared and the next quest opens once the first is won.
			for (int i = 0; i < 5 && Quest.m_Result.m_isResult; i++) Play.Tap("GrandMenuManager", "OnClickBackButton");
			Assert.False(Quest.m_Result.m_isResult);
			Assert.False(GameDecision.EndGameCheck());
			Play.Frames(60);
			string screen = Group("Rookie League");
			Assert.Contains("m_QuestName: Match 1 vs Mountain Bears", screen);
			Assert.Equal(before[3] == 1 || won, screen.Contains("m_QuestName: Match 2 vs River Sharks"));
		}

		[Fact]
		public void EachQuarterPlaysInTheMatchSceneAndAfterTheLastThePlayByPlayOpens()
		{
			int[] before = ToTeam();
			Play.Tap("SceneState/RightButtonParent/RightButton", "OnClick");
			string screen = NextQuarter(1);
			Assert.Equal(GameScene.Match, Game.PrevScene);
			Assert.Single(Game.MatchDatas);
			Assert.Equal(Game.UserScore, Game.UserQuarterPoint[0]);
			Assert.Contains("RightButtonLabel: COMMON_BUTTON_NEXT", screen);

			while (!GameDecision.EndGameCheck())
			{
				int next = Game.CurrentQuaterNumber + 1;
				Play.Tap("SceneState/RightButtonParent/RightButton", "OnClick");
				NextQuarter(next);
			}
			Assert.InRange(Game.MatchDatas.Count, 4, 5);
			Assert.NotEqual(Game.UserScore, Game.OpponentScore);
			Play.Tap("SceneState/RightButtonParent/RightButton", "OnClick");
			for (int i = 0; i < 10 && Application.loadedLevelName != "PlayByPlayScene"; i++) Play.Frames(30);
			Assert.Equal("PlayByPlayScene", Application.loadedLevelName);
			Assert.Equal(Game.MatchDatas.Count - 1, Game.CurrentQuaterNumber);

			// Its skip button ends the timeline; the result is saved and the quest top shows it.
			Play.Tap("SceneState", "OnSkip");
			Saved(before, Play.Frames(60));
			Play.NoPartMissing();
		}

		[Fact]
		public void TheTutorialMatchShowsItsPracticeOpponentAndLeadsToTheTeam()
		{
			AtTop(2);
			Game.GotoScene(GameScene.TutorialMatch);
			string screen = Play.Frames(30);
			Assert.Equal("TutorialMatchScene", Application.loadedLevelName);
			Assert.Contains("MatchInfo/m_UserNameParent/m_UserName: Bears Boss", screen);
			Assert.Contains("MatchInfo/m_OpponentNameParent/m_OpponentName: Mountain Bears", screen);
			Play.Tap("MatchInfo", "OnNextMatch");
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Assert.Equal(MatchType.TutorialMatch, TeamUtility._MatchType);
		}
	}
}
