using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>What the top screen announces from the operation data: the marquee, a banner and the special login bonus (user 8 logs in for the first time).</summary>
	public class TopNewsTests : System.IDisposable
	{
		public void Dispose() { Game.ExitGame(); }

		static GameStateManager Game { get { return Singleton<GameStateManager>.Instance; } }

		[Fact]
		public void TheTopScreenRunsTheMarqueeGivesTheSpecialLoginBonusAndItsBannerOpensTheDraft()
		{
			Play.Start(8);
			Game.ExitGame();
			Play.Tap("SceneState", "OnClick");
			string screen = Play.Tap("SceneState", "GameStart");
			Assert.Equal("TopScene", Application.loadedLevelName);
			Assert.Contains("m_MainText: Welcome to the league! Draft new players from the top screen.", screen);

			// The login names the special bonus, whose contents the top screen reads from the list; it waits in the delivery box with the daily one.
			Assert.Equal(1, Game.SpecialLoginBonusId);
			var bonus = Object.FindObjectOfType<TopScene>().GetSpecialLoginBonusData()[0];
			Assert.Equal(new[] { 5, 0, 1 }, new[] { bonus.itemId, bonus.playeId, bonus.count });
			Assert.Contains("SceneState/deliveryCountParent/deliveryCount: 2", screen);

			// The banner is named after the scene it jumps to, and carries its draft.
			Play.Tap("SceneState", "OnClickBanner", "DraftScene");
			Assert.Equal("DraftScene", Application.loadedLevelName);
			Assert.Equal(1, Game.initDraftId);
		}
	}
}
