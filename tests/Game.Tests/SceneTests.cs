/*
 * End-to-end tests drive the game by tapping named objects and their methods through Play, then
 * check the loaded level, the screen text that Play returns and the game state. The flows start
 * from Play.Start with a user id, then tap the title's OnClick and GameStart. The assembly
 * attribute turns off xUnit's parallel runs because the tests share the singletons and the loaded
 * scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class SceneTests
	{
		[Fact]
		public void EveryLabelledGameSceneIsASceneThatLoads()
		{
			// Every GameScene value that has a label must match the name of a MonoBehaviour type
			// in the assembly that declares GameScene.
			var game = typeof(GameScene).Assembly;
			foreach (GameScene scene in Enum.GetValues(typeof(GameScene)))
			{
				string label = scene.GetLabel();
				// Unlabelled values are skipped, and MenuKind is checked after the loop as one of
				// them.
				if (label == null) continue;
				// The label is the failure message, so a failing run names the scene.
				Assert.True(game.GetTypes().Any(t => t.Name == label && typeof(MonoBehaviour).IsAssignableFrom(t)), label);
			}
			Assert.Null(GameScene.MenuKind.GetLabel());
		}

		[Fact]
		public void AReturningPlayersStartTapReachesTheTopScreen()
		{
			Play.Start(1);
			Play.Tap("SceneState", "OnClick");
			string screen = Play.Tap("SceneState", "GameStart");
			Assert.Equal("TopScene", Application.loadedLevelName);
			// These are the level and the formatted amount from user 1's data as they appear on
			// the top screen.
			Assert.Contains("GrandMenuManager/m_LevelParent/m_Level: 3", screen);
			Assert.Contains(": 5,000", screen);
			Play.NoPartMissing();
		}

		[Fact]
		public void TheBackButtonClosesTheShortcutMenuAndStaysOnTheScreen()
		{
			Play.Start(1);
			Play.Tap("SceneState", "OnClick");
			Play.Tap("SceneState", "GameStart");
			// Blank parts start shown, where the scene starts with the menus hidden.
			Play.Tap("GrandMenuManager", "HideAllMenu");
			Play.Tap("GrandMenuManager", "OnClickMenuButton");
			Assert.True(GrandMenuManager.Instance.IsShortcutMenuActive);
			Play.Tap("GrandMenuManager", "OnClickBackButton");
			Assert.False(GrandMenuManager.Instance.IsShortcutMenuActive);
			Assert.Equal("TopScene", Application.loadedLevelName);
		}

		[Fact]
		public void ANewPlayerAgreesSignsUpAndIsLoggedIn()
		{
			// With -1 the game starts without a user, so GameStart opens the agreement dialog
			// first.
			Play.Start(-1);
			string screen = Play.Tap("SceneState", "GameStart");
			Assert.Contains("m_SimpleText: " + DataBase.TextResources.Change("TITLE_AGREE"), screen);
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Assert.Equal("SignUpScene", Application.loadedLevelName);
			Play.Tap("nameInput", "OnInput", "Rookie");
			Play.Tap("SceneState", "OnInputNameChange");
			Play.Tap("SceneState", "OnDecision");
			// A positive id shows that sign-up assigned one.
			Assert.True(NetworkManager.Instance.UserId > 0);
			Assert.Equal("Rookie", Singleton<GameStateManager>.Instance.User.Value.nickname);
		}
	}
}
