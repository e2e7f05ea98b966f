/*
 * These tests cover the team screens: the recommended lineup and its save, the owner profile with
 * nickname and team changes, the option toggles, the terms page under the Other menu, and the
 * picture book. They start as user 1 through Top. A test that changes server data puts it back in
 * finally and then waits with Player.Settle. The team is restored by sending a copy taken
 * beforehand, and the owner by Restore's fixed nickname and team.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The team screens: team organisation, owner, options, other pages, picture book.</summary>
	public class TeamTests
	{
		/// <summary>
		/// Returns the top screen text, which the owner tests read.
		/// </summary>
		static string Top()
		{
			Play.Start(1);
			Play.Tap("SceneState", "OnClick");
			return Play.Tap("SceneState", "GameStart");
		}

		/// <summary>
		/// Starts again from the title and returns the first team GameStateManager holds
		/// afterwards. This lets the save be checked against the team as read back, not the team
		/// screen's working copy.
		/// </summary>
		static Network.UserTeamData SavedTeam()
		{
			Top();
			return Singleton<GameStateManager>.Instance.UserTeams.Value[0];
		}

		[Fact]
		public void TheTeamScreensRecommendationFillsEachPositionWithItsStrongerPlayerAndIsSaved()
		{
			Top();
			Play.Tap("GrandMenuManager", "OnClickTeamButton");
			Play.Tap("GrandMenuManager", "OnTeamMenusButton", "0");
			Assert.Equal("TeamScene", Application.loadedLevelName);
			var before = new Network.UserTeamData();
			// The team is copied into a new object so the original lineup can be resent in
			// finally.
			before.CopyFrom(Singleton<GameStateManager>.Instance.UserTeams.Value[0]);
			try
			{
				Play.Tap("SceneState", "OnRecommendationWindowDraw");
				Play.Tap("RecommendWindowObject", "OnClickChange");
				// These are the five starters after the recommendation was applied on the team
				// screen.
				int[] five = Five(TeamUtility._UserTeamData);
				int tactics = TeamUtility._UserTeamData.tactics_id;
				// One player for each main position, and the N point guard (user player 1) gives
				// way to the SR one (user player 6).
				Assert.Equal(new[] { 1, 2, 3, 4, 5 }, five.Select(Position).OrderBy(p => p));
				Assert.Contains(6, five);
				Assert.DoesNotContain(1, five);
				// Saving asks for confirmation before leaving the screen.
				string screen = Play.Tap("SceneState/RightButtonParent/RightButton", "OnClick");
				Assert.Contains("m_SimpleText: TEAM_DATA_SAVE_MOVE_MESSAGE", screen);
				// Confirming saves the team and moves to the top screen.
				Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
				Assert.Equal("TopScene", Application.loadedLevelName);
				Assert.Equal(five, Five(SavedTeam()));
				// The next visit reads the saved team back, tactics included.
				Play.Tap("GrandMenuManager", "OnClickTeamButton");
				screen = Play.Tap("GrandMenuManager", "OnTeamMenusButton", "0");
				// The trailing newline makes the label match the whole tactics name, not just a
				// prefix of it.
				Assert.Contains("SelectTacticsLabel: " + DataBase.TextDataManagerBase<DataBase.TacticsNames>.Change(tactics) + "\n", screen);
			}
			finally
			{
				// This resends the copied team so other tests see user 1's original lineup.
				new Network.MessageTeamSaveUserTeam(m => true) { UserTeam = before }.Send();
				Player.Settle();
			}
		}

		/// <summary>
		/// Returns the starters' user player ids in slot order, 1 to 5.
		/// </summary>
		static int[] Five(Network.UserTeamData t)
		{
			return new[] { t.user_player_id1, t.user_player_id2, t.user_player_id3, t.user_player_id4, t.user_player_id5 };
		}

		/// <summary>
		/// Maps an owned player to the main position of its master data. First throws if the id is
		/// not one of the user's players.
		/// </summary>
		static int Position(int userPlayerId)
		{
			var p = Singleton<GameStateManager>.Instance.UserPlayers.Value.First(u => u.user_player_id == userPlayerId);
			return DataBase.Players.Get(p.player_id).position_id_main;
		}

		[Fact]
		public void TheOwnerScreenShowsTheProfileAndChangesTheNickname()
		{
			Top();
			// Menu button 17 opens the owner screen.
			string screen = Play.Tap("GrandMenuManager", "OnMenusButton", "17");
			Assert.Equal("OwnerScene", Application.loadedLevelName);
			Assert.Contains("SceneState/ownerNameValueParent/ownerNameValue: Coach", screen);
			Assert.Contains("SceneState/teamNameValueParent/teamNameValue: Harbor Hawks", screen);
			// The friend limit and what is left to the next level (its experience less the experience held) come from the team level.
			var user = Singleton<GameStateManager>.Instance.User.Value;
			var level = DataBase.TeamLevels.Get(user.level);
			// The friend count is matched with \d+ because other tests can change it, while the
			// limit must equal the level's max_friend_cnt.
			Assert.Matches(@"SceneState/friendCountValueParent/friendCountValue: Friends : \d+/" + level.max_friend_cnt + "\n", screen);
			// The newline ends the match, so for example 40 cannot pass as the start of 400.
			Assert.Contains("SceneState/nextLevelValueParent/nextLevelValue: " + (level.exp - user.exp) + "\n", screen);
			try
			{
				Play.Tap("SceneState", "OnNameChange");
				Assert.Equal(GameScene.NameChange, Singleton<GameStateManager>.Instance.Scene);
				Play.Tap("nameInput", "OnInput", "Jr");
				Play.Tap("SceneState", "OnInputNameChange");
				screen = Play.Tap("SceneState", "OnDecision");
				Assert.Equal("OwnerScene", Application.loadedLevelName);
				Assert.Contains("SceneState/ownerNameValueParent/ownerNameValue: CoachJr", screen);
				// A fresh start shows the new nickname was kept, not only drawn on the owner
				// screen.
				Top();
				Assert.Equal("CoachJr", Singleton<GameStateManager>.Instance.User.Value.nickname);
			}
			finally { Restore(); }
		}

		[Fact]
		public void TheOwnerChangesTheTeamFromTheOtherConference()
		{
			Top();
			Play.Tap("GrandMenuManager", "OnMenusButton", "17");
			try
			{
				Play.Tap("SceneState", "OnTeamChange");
				Assert.Equal(GameScene.TeamChange, Singleton<GameStateManager>.Instance.Scene);
				// Switching to the western list makes Mountain Bears (team 2) the team that can be
				// picked.
				Play.Tap("selectTeam", "OnWesternClick");
				string screen = Play.Tap("selectTeam", "OnNameButton");
				Assert.Contains("SceneState/teamNameLabelParent/teamNameLabel: Mountain Bears", screen);
				screen = Play.Tap("SceneState", "OnDecision");
				Assert.Contains("SceneState/teamNameValueParent/teamNameValue: Mountain Bears", screen);
				// The logo sprite follows the new team id: team 2 shows team_logo_2.
				Assert.Contains("SceneState/teamSpriteParent/teamSprite [team_logo_2]", screen);
				Assert.Equal(2, Singleton<GameStateManager>.Instance.User.Value.original_team_id);
			}
			finally { Restore(); }
		}

		static void Restore()
		{
			// This resets the nickname to Coach and the team to 1, the values the owner tests
			// expect when they start.
			new Network.MessageUserSet(m => true) { Nickname = "Coach", OriginalTeamId = 1 }.Send();
			Player.Settle();
		}

		[Fact]
		public void OptionTogglesAreSavedOnTheDevice()
		{
			Top();
			// Menu button 18 opens the options.
			Play.Tap("GrandMenuManager", "OnMenusButton", "18");
			Assert.Equal("OptionScene", Application.loadedLevelName);
			try
			{
				Play.Tap("optionSetting", "OnClickBgmDisabled");
				Play.Tap("optionSetting", "OnClickNotificationDisabled");
				Assert.False(SoundManager.Instance.EnableBgm);
				// Reloading from storage makes the next checks see what was saved on the device,
				// not the values in memory.
				SaveDataManager.Instance.Load();
				Assert.False(SaveDataManager.Data.soundBgmEnable);
				Assert.False(SaveDataManager.Data.notificationEnable);
				Assert.Equal(0, PlayerPrefs.GetInt("notification"));
			}
			finally
			{
				// Turning both back on in finally leaves sound and notifications enabled for later
				// tests.
				Play.Tap("optionSetting", "OnClickBgmEnabled");
				Play.Tap("optionSetting", "OnClickNotificationEnabled");
			}
			// After restoring, the saved data must show BGM enabled again.
			Assert.True(SaveDataManager.Data.soundBgmEnable);
		}

		[Fact]
		public void TheOtherMenuOpensTheTermsPageAndBackClosesIt()
		{
			Top();
			// Menu button 21 opens the Other screen.
			Play.Tap("GrandMenuManager", "OnMenusButton", "21");
			Assert.Equal("OtherScene", Application.loadedLevelName);
			Play.Tap("SceneState", "OnClickTermsButton");
			Assert.True(CTWebView.Instance.Visible);
			// The page was opened with back=no, so the back button closes the viewer.
			Play.Tap("CTWebView", "OnBackButton");
			Assert.False(CTWebView.Instance.Visible);
		}

		[Fact]
		public void ThePictureBookListsEveryPlayerShowsOneAndSortsByRarity()
		{
			Top();
			// The test goes to the picture book by scene directly, then waits for it to settle.
			Singleton<GameStateManager>.Instance.GotoScene(GameScene.PictorialBook);
			Player.Settle();
			string screen = Player.Screen();
			Assert.Equal("PictorialBookScene", Application.loadedLevelName);
			Assert.Contains("m_labelName: Ace Haw", screen);
			Assert.Contains("m_labelName: Uma Fox", screen);
			// Tapping icon #2 opens Blake Haw's detail.
			screen = Play.Tap("m_playerIcon(Clone)#2", "OnClickButton");
			Assert.Contains("m_playerDetail/NameGroupParent/NameGroup/PlayerNameLabelParent/PlayerNameLabel: Blake Haw", screen);
			screen = Play.Tap("SceneState", "OnRaritySort");
			// Highest rarity first, by name within it: Cody Haw is the first SR.
			string first = screen.Split('\n').First(l => l.Contains("m_labelName: "));
			Assert.EndsWith("m_labelName: Cody Haw", first);
		}
	}
}
