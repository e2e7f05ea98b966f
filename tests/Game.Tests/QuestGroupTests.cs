using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Quest groups open as the client reads them: by the completion of the group their unlock_id names (user 7 has won Match 1 of the Rookie League only).</summary>
	public class QuestGroupTests : System.IDisposable
	{
		public void Dispose() { Game.ExitGame(); }

		static GameStateManager Game { get { return Singleton<GameStateManager>.Instance; } }

		[Fact]
		public void TheNextLeagueStaysClosedUntilTheWholeGroupBeforeItIsComplete()
		{
			Play.Start(7);
			Game.ExitGame();
			Play.Tap("SceneState", "OnClick");
			Play.Tap("SceneState", "GameStart");
			string screen = Play.Tap("GrandMenuManager", "OnClickQuestButton");
			Assert.Equal("QuestScene", Application.loadedLevelName);
			Assert.Contains("m_GroupName: Rookie League", screen);
			Assert.DoesNotContain("Pro League", screen);
			var data = Object.FindObjectOfType<QuestScene>().m_QuestData;
			Assert.Equal(new[] { 1 }, data.UserQuestGroups.Select(g => g.quest_group_id));
			Assert.Contains(data.UserQuests, q => q.quest_id == 2 && q.complete_flg == 0);
		}
	}
}
