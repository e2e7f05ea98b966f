using GameDecisions;
using RENLEZA.Championship;
using RENLEZA.Championship.Views;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The championship as user 7 joins it: entry, the opponent, a match and the result the server keeps.</summary>
	public class ChampionshipTests : System.IDisposable
	{
		public void Dispose() { GameDecision.Clear(); Game.ExitGame(); }

		static GameStateManager Game { get { return Singleton<GameStateManager>.Instance; } }

		/// <summary>What the championship's scene file holds: a ChampionshipScene over the loaded PlayOffScene, with the competition top view inside it. Its view switching stays off, as its views are only in the scene file.</summary>
		static CompetitionTop Top()
		{
			var scene = new GameObject("Championship").AddComponent<ChampionshipScene>();
			scene.enabled = false;
			var state = Object.FindObjectOfType<PlayOffScene>().transform;
			state.parent = scene.transform;
			var view = new GameObject("CompetitionTop");
			view.transform.parent = state;
			return view.AddComponent<CompetitionTop>();
		}

		[Fact]
		public void AnEntrantMeetsTheOpponentPlaysTheMatchAndTheServerKeepsTheResult()
		{
			Play.Start(7);
			Game.ExitGame();
			Play.Tap("SceneState", "OnClick");
			Play.Tap("SceneState", "GameStart");
			Play.Tap("SceneState", "GotoPlayOffScene");
			Assert.Equal("PlayOffScene", Application.loadedLevelName);

			// The competition top: the list, then the detail of the open one; entry with the first team.
			var playOff = Top().SceneState;
			playOff.Scene.CommunicateToGetList(playOff.Scene.CallbackGetListSucceeded);
			Player.Settle();
			playOff.Scene.CommunicateToGetDetail(playOff.Scene.Competitions[0].OpenNumber);
			Player.Settle();
			Assert.Equal(Network.EntryStatus.NoEntry, Game.CurrentChampionship.entry_status);
			playOff.EntryChampionship(Game.CurrentPhase.championship_schedule_id);
			Player.Settle();
			Assert.Equal(Network.EntryStatus.Entried, Game.CurrentChampionship.entry_status);

			// The opponent comes with their team; the match starts from the team screen and is skipped to its end.
			playOff.GetMatchOpponent();
			Play.Frames(60);
			Assert.Equal("Coach", Game.OpponentUser.nickname);
			Assert.Equal(8, Game.OpponentPlayers.Count); // Coach's starters and bench
			playOff.OnClickMatchStart();
			Play.Frames(60);
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Play.Tap("SceneState", "OnAllSkip");
			Play.Frames(60);
			Assert.Equal("PlayOffScene", Application.loadedLevelName);
			Assert.NotEqual(Game.UserScore, Game.OpponentScore);

			// Back at the championship its top view sets the scene up, which saves the match; the detail shows the result the server keeps.
			bool won = Game.UserScore > Game.OpponentScore;
			int diff = Game.UserScore - Game.OpponentScore;
			var top = Top();
			top.Initialize();
			Play.Frames(60);
			Assert.True(top.HasInitialized);
			var result = Game.CurrentPhase.user_result;
			Assert.Equal(new[] { won ? 1 : 0, won ? 0 : 1, diff }, new[] { result.win, result.lose, result.goal_diff });
			Assert.Equal(won ? 1 : 0, Game.UserResult.win);
			Play.NoPartMissing();
		}
	}
}
