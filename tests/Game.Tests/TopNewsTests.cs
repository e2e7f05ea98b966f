using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>What the top screen announces from the operation data: the marquee, a banner and the login bonus popup (user 8 logs in for the first time).</summary>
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

			// The login bonus popup opens; once its opening tween ends (wired in the scene) it shows the special bonus and the daily one, which wait in the delivery box.
			Assert.Contains("SceneState/deliveryCountParent/deliveryCount: 2", screen);
			screen = Play.Tap("loginBonusView", "OnTweenCompleted");
			Assert.Contains("specialLoginBonus/titleParent/title: Season Opening Bonus", screen);
			Assert.Contains("specialLoginBonus/itemNameParent/itemName: [ff9900]Training Manual×1[-]", screen);
			Assert.Contains("loginBonusView/dailyTitleParent/dailyTitle: Login day 10", screen);

			// The banner is named after the scene it jumps to, and carries its draft.
			Play.Tap("SceneState", "OnClickBanner", "DraftScene");
			Assert.Equal("DraftScene", Application.loadedLevelName);
			Assert.Equal(1, Game.initDraftId);
		}
	}
}
