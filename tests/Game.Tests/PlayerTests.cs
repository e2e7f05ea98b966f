/*
 * Each test logs in as user 5 from the title and opens a screen through its grand menu handler. It
 * then drives that screen's model or training object directly and compares the user state that
 * GameStateManager caches before and after the server's reply settles. Scene<T> does the login and
 * the navigation, and Train builds on it for personal training. Count, Index and Find read the
 * cached user state fresh on each call, so their results always follow the last settled reply.
 */
using System.Linq;
using Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Training, items, breakthrough and transfer, as user 5 ("Trainer") plays them: a team of eight
	/// (24-31: players 1001-1008) and two players outside it (32: 1001, 33: 1004).
	/// </summary>
	public class PlayerTests : System.IDisposable
	{
		/// <summary>Each test leaves the game as back at the title, so the next start logs in anew.</summary>
		public void Dispose() { State.ExitGame(); }

		static GameStateManager State { get { return Singleton<GameStateManager>.Instance; } }

		/// <summary>
		/// Each call restarts from the title, so anything read earlier in the test is out of date.
		/// The method is a GrandMenuManager handler and argument its parameter, such as "6" for the
		/// item screen. The call fails if no T is in the loaded scene.
		/// </summary>
		static T Scene<T>(string method, string argument = null) where T : MonoBehaviour
		{
			Play.Start(5);
			State.ExitGame(); // back at the title the game logs in anew, as user 5
			Play.Tap("SceneState", "OnClick");
			Play.Tap("SceneState", "GameStart");
			Play.Tap("GrandMenuManager", method, argument);
			var scene = Object.FindObjectOfType<T>();
			Assert.NotNull(scene);
			return scene;
		}

		static Training.Personal Train(int userPlayerId, string method = "OnClickTrainingButton", string argument = null)
		{
			var personal = Scene<Training.TrainingScene>(method, argument).Personal;
			// With no argument the training button opens personal training and special training is
			// set. With "10" the menu's own method stays, which the auto test checks is
			// NormalTraining.
			if (argument == null) personal.SetMethod(Training.Method.SpecialTraining);
			personal.CreateMultipleInfos();
			personal.SelectedPlayer = Find(userPlayerId);
			return personal;
		}

		/// <summary>Answers the dialog once it has opened, and returns the screen after it has closed.</summary>
		static string Answer(string button)
		{
			// Thirty frames let the dialog's fade open before the tap, and thirty more let it
			// close. The check that the simple text is gone proves it closed.
			for (int i = 0; i < 30; i++) PlayerLoop.Step();
			Play.Tap("SimpleDialogManager(Clone)", button);
			for (int i = 0; i < 30; i++) PlayerLoop.Step();
			Player.Settle();
			string screen = Player.Screen();
			Assert.DoesNotContain("m_SimpleText", screen);
			return screen;
		}

		static int Count(int itemId)
		{
			// Several stacks of one item are summed, and an item the user lacks counts as 0.
			return State.UserItemStacks.Value.Where(i => i.item_id == itemId).Sum(i => i.cnt);
		}

		static string Index(int itemId)
		{
			// The item's row in the default ascending order, as the string OnClickListButton
			// takes. A missing item gives "-1".
			return State.UserItemStacks.Value.SortByDefault(SortOrder.Ascending).ToList().FindIndex(i => i.item_id == itemId).ToString();
		}

		static UserPlayerData Find(int userPlayerId)
		{
			// Null once the player has left the user's list, which is how the breakthrough and
			// transfer tests see a player consumed or sold.
			return State.UserPlayers.Value.FirstOrDefault(p => p.user_player_id == userPlayerId);
		}

		[Fact]
		public void PersonalTrainingSpendsPointsAndTheScoreTrainsThePlayer()
		{
			var personal = Train(27);
			// Starting training spends a point, which moves the recovery time later.
			int recoversAt = State.User.Value.training_point_recovers_at, exp = personal.SelectedPlayer.exp_total;

			Assert.True(personal.MiniGame.BeginTraining(null));
			Player.Settle();
			Assert.True(State.User.Value.training_point_recovers_at > recoversAt);
			Assert.NotNull(personal.TransactionId);

			MessageTrainingSavePersonalTraining saved = null;
			personal.Scene.ShowMiniGameResult(95, false);
			personal.MiniGame.CommunicateEndTraining(m => saved = m);
			Player.Settle();
			// The score 95 picks the one row whose range holds it, for example a row from 90 to
			// 100. That row's player_exp is the gain expected on top of the player's exp before
			// training.
			var gain = Training.MiniGameTraining.GetScoreExpDatasByPersonalTrainingId(Training.MiniGameTraining.Id.Shoot).Single(r => r.score_and_over <= 95 && 95 <= r.score_and_less);
			Assert.Equal(exp + gain.player_exp, saved.UserPlayer.exp_total);
		}

		[Fact]
		public void AutoTrainingSpendsPointsAndTrainsThePlayer()
		{
			var personal = Train(28, "OnMenusButton", "10");
			Assert.Equal(Training.Method.NormalTraining, personal.ActiveMethod);
			int recoversAt = State.User.Value.training_point_recovers_at;

			MessageTrainingSavePersonalTrainingAuto saved = null;
			Assert.True(personal.Auto.BeginTraining());
			personal.Auto.CommunicateAutoTraining(m => saved = m);
			Player.Settle();
			Assert.True(saved.User.training_point_recovers_at > recoversAt);
			Assert.True(saved.UserPlayer.exp_total > personal.SelectedPlayer.exp_total);
		}

		[Fact]
		public void WithoutPointsTrainingStopsAndAnItemRecoversThem()
		{
			var personal = Train(30);
			// Training is begun at most 30 times, stopping once points reach 0. After that a
			// refused begin leaves the recovery time unchanged.
			for (int i = 0; i < 30 && State.User.Value.training_point > 0; i++)
			{
				personal.MiniGame.BeginTraining(null);
				Player.Settle();
			}
			int recoversAt = State.User.Value.training_point_recovers_at;
			Assert.False(personal.MiniGame.BeginTraining(null));
			Player.Settle();
			Assert.Equal(recoversAt, State.User.Value.training_point_recovers_at);

			personal.CommunicateToUseItem(State.UserItemStacks.Value.First(i => i.item_id == 2));
			Player.Settle();
			Assert.True(State.User.Value.training_point > 0);
			// The result dialog shows the points before and after, here from 0.
			Assert.Contains("0 >> " + State.User.Value.training_point, Player.Screen());
			Answer("OnClickRight");
		}

		[Fact]
		public void PointItemsRecoverOnlyPointsBelowTheMaximum()
		{
			Scene<ItemScene>("OnMenusButton", "6");
			Play.Tap("SceneState", "OnClickListButton", Index(1));
			Assert.Contains("m_ItemName: Energy Drink", Player.Screen());
			// The match points are already at their maximum, so the Energy Drink (item 1) is
			// refused.
			Assert.Contains("m_SimpleText: ITEM_ERROR_MESSAGE_MATCH_PT_MAX", Play.Tap("m_RequestWindow", "OnClickOk"));
			Answer("OnClickRight");

			// One training point is spent first, so the Practice Drink has something to recover
			// and can move the recovery time earlier.
			Train(29).MiniGame.BeginTraining(null);
			Player.Settle();
			Scene<ItemScene>("OnMenusButton", "6");
			int recoversAt = State.User.Value.training_point_recovers_at, count = Count(2);
			Play.Tap("SceneState", "OnClickListButton", Index(2));
			Assert.Contains("m_ItemName: Practice Drink", Player.Screen());
			Assert.Contains("m_SimpleText: ITEM_USE_RESULT_MESSAGE", Play.Tap("m_RequestWindow", "OnClickOk"));
			Assert.True(State.User.Value.training_point_recovers_at < recoversAt);
			Assert.Equal(count - 1, Count(2));
			Answer("OnClickRight");
			Assert.Equal("TrainingScene", Application.loadedLevelName);
		}

		[Fact]
		public void ABreakthroughWithTheSamePlayerRaisesRarityForTeamPointsUsesTheMaterialAndKeepsBothPlayersExp()
		{
			var model = Scene<RENLEZA.Breakthrough.BreakthroughScene>("OnTeamMenusButton", "1").Model;
			model.BaseUserPlayer = Find(24);
			model.Subject = RENLEZA.Breakthrough.Subject.MaxLevelUp;
			model.ExecutionForm = RENLEZA.Breakthrough.ExecutionForm.WithPlayer;
			model.SetMaterialPlayer(Find(32));
			// The expected team points are taken before Done, from the cost for player 24 at its
			// current rarity.
			int rarity = Find(24).rarity_id, points = State.User.Value.team_point - model.GetNeedTeamPoints(Find(24));
			// What the screen shows before the player confirms: level 1 with both players' exp, replayed at the new rarity.
			var shown = RENLEZA.Breakthrough.Model.GenerateBrokenUserPlayer(Find(24), Find(32));
			model.Done();
			Player.Settle();
			Assert.True(model.IsSucceeded);
			Assert.Equal(rarity + 1, Find(24).rarity_id);
			Assert.Equal(points, State.User.Value.team_point);
			Assert.Equal(new[] { shown.level, shown.exp, shown.exp_total }, new[] { Find(24).level, Find(24).exp, Find(24).exp_total });
			// The material player 32 is used up.
			Assert.Null(Find(32));
		}

		[Fact]
		public void ABreakthroughItemRaisesRarityUntilTheLastStep()
		{
			var model = Scene<RENLEZA.Breakthrough.BreakthroughScene>("OnTeamMenusButton", "1").Model;
			int count = Count(6), rarity = Find(25).rarity_id;
			model.Subject = RENLEZA.Breakthrough.Subject.MaxLevelUp;
			model.ExecutionForm = RENLEZA.Breakthrough.ExecutionForm.WithItem;
			model.BaseUserPlayer = Find(25);
			// Item 6 is set as the material again for each base player.
			model.SetMaterialItem(6);
			model.Done();
			Player.Settle();
			Assert.Equal(rarity + 1, Find(25).rarity_id);

			rarity = Find(26).rarity_id;
			model.BaseUserPlayer = Find(26);
			model.SetMaterialItem(6);
			model.Done();
			Player.Settle();
			// Player 26 is at its last step, so the rarity stays and the error dialog shows.
			Assert.Equal(rarity, Find(26).rarity_id);
			Assert.Contains("m_SimpleText: TRAINING_MESSAGE_ERROR_PLAYERS_LEVEL_MAX", Player.Screen());
			Answer("OnClickRight");
			// The stacks are fetched from the server anew, and count - 1 shows that only the
			// first, successful use spent an item.
			State.UserItemStacks.GetServer(ok => { }, true);
			Player.Settle();
			Assert.Equal(count - 1, Count(6));
		}

		[Fact]
		public void ATransferSellsPlayersOutsideTheTeamForTeamPoints()
		{
			var model = Scene<RENLEZA.Transfer.TransferScene>("OnTeamMenusButton", "2").Model;
			model.InitializeSourcePlayers();
			model.PlayerAnalyzer.Analyze(model.SourceUserPlayers);
			// Player 24 is in the team and cannot be chosen, while 33 is outside it.
			Assert.False(model.CanSelect(24));
			Assert.True(model.CanSelect(33));
			// The price is read before the sale, as Find(33) is null afterwards.
			int points = State.User.Value.team_point + Find(33).CalculateTransferPrice();
			model.CommunicateToTransfer(new[] { 33 });
			Player.Settle();
			Assert.Equal(points, State.User.Value.team_point);
			Assert.Null(Find(33));
		}
	}
}
