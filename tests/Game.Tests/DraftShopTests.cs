using System.Linq;
using Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Drafting, the shop, the new player's tutorial, login bonuses and asset bundles (user 4 spends, user 1 draws the gacha with its tickets, user 6 is past the beginner's days, new players sign up).</summary>
	public class DraftShopTests : System.IDisposable
	{
		/// <summary>Each test leaves the game as back at the title, so the next start logs in anew.</summary>
		public void Dispose() { Game.ExitGame(); }

		static GameStateManager Game { get { return Singleton<GameStateManager>.Instance; } }

		static string StartAs(int userId)
		{
			Play.Start(userId);
			Game.ExitGame(); // back at the title the game logs in anew, as the user now on the device
			Play.Tap("SceneState", "OnClick");
			return Play.Tap("SceneState", "GameStart");
		}

		static void AtTop(int userId)
		{
			StartAs(userId);
			Assert.Equal("TopScene", Application.loadedLevelName);
		}

		/// <summary>A player waits a moment (fades run in the frame loop without being awaited).</summary>
		static void Wait(int frames)
		{
			for (int i = 0; i < frames; i++) PlayerLoop.Step();
			Player.Settle();
		}

		/// <summary>Signs a new player up on this device, as the registration reset does.</summary>
		static void SignUp(string name)
		{
			Play.Start(-1);
			Game.ExitGame();
			Play.Tap("SceneState", "GameStart");
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Play.Tap("nameInput", "OnInput", name);
			Play.Tap("SceneState", "OnInputNameChange");
			Play.Tap("SceneState", "OnDecision");
		}

		[Fact]
		public void ADraftFromTheTopScreenPaysTeamPointsForAPlayerOfTheDraft()
		{
			AtTop(4);
			string screen = Play.Tap("GrandMenuManager", "OnClickDraftButton");
			Assert.Equal("DraftScene", Application.loadedLevelName);
			Assert.Contains("m_TopTitle: DRAFT_TITLE_TOP", screen);
			int points = Game.User.Value.team_point;
			var draft = new MessageDraftPlay(m => true) { DraftGroupId = 1, PaymentType = 2, Price = 300, PlayCnt = 1 };
			Assert.Null(Play.Send(draft));
			Assert.Equal(points - 300, draft.User.team_point);
			Assert.Contains(draft.LeveledPlayers.Single().player_id, new[] { 1009, 1010, 1011, 1012, 1014, 1015 });
			Assert.Contains(draft.UserPlayers, p => p.player_id == draft.LeveledPlayers[0].player_id);
		}

		[Fact]
		public void ADrawIsRefusedWhenThePriceIsWrongOrThePlayerCannotPay()
		{
			AtTop(4);
			Assert.Equal(StatusCode.INVALID_REQUEST_PRICE, Play.Send(new MessageDraftPlay(m => true) { DraftGroupId = 1, PaymentType = 2, Price = 1, PlayCnt = 1 }));
			// Draft 2 takes an entry ticket (item 4), which the player does not have.
			Assert.Equal(StatusCode.NOT_ENOUGH_POINT, Play.Send(new MessageDraftPlay(m => true) { DraftGroupId = 2, PaymentType = 3, UseItemId = 4, Price = 1, PlayCnt = 1 }));
		}

		[Fact]
		public void TheGachaScreenDrawsWithTheTicketsItCountsAndGivesItsTargets()
		{
			AtTop(1);
			Game.GotoScene(GameScene.SpecialMatch);
			Play.Frames(60);
			// The gacha view is scene content: it is made here and handed the scene, as the detail view's gacha button opens it.
			var scene = Object.FindObjectOfType<SpecialMatchScene>();
			var view = new GameObject("GachaView").AddComponent<GachaView>();
			view.scene = scene;
			scene.SelectGroup = scene.Groups.First(g => g.gacha_group_id1 == 1);
			scene.Gacha1 = scene.Gachas.Single(g => g.gacha_group_id == 1);
			view.StartCoroutine(view.Setup());
			int tickets = scene.ItemStack.Single(i => i.item_id == 7).cnt;
			Assert.Contains("multiGachaCnt: " + tickets + "COMMON_TRIAL_NUMBER", Play.Frames(60));
			view.PlayMultiGacha();
			Player.Settle();
			Assert.Equal(0, scene.ItemStack.Where(i => i.item_id == 7).Sum(i => i.cnt));
			Assert.Equal(tickets, scene.UserGetTargets.Count);
			Assert.All(scene.UserGetTargets, t => Assert.True(t.player_id == 1016 || new[] { 1, 2, 3, 5 }.Contains(t.item_id)));
		}

		[Fact]
		public void TheShopSellsAnItemForTeamPointsButNeverTakesRealMoney()
		{
			AtTop(4);
			Play.Tap("GrandMenuManager", "OnClickShopButton");
			Assert.Equal("ShopScene", Application.loadedLevelName);
			var shop = new Shop.ShopApiManager();
			int points = Game.User.Value.team_point;
			int had = Game.UserItemStacks.Value.Where(i => i.item_id == 1).Sum(i => i.cnt);
			bool bought = false;
			shop.PurchaseShopItem(1, 200, iap => bought = true);
			Player.Settle();
			Assert.True(bought);
			Assert.Equal(points - 200, Game.User.Value.team_point);
			Assert.Equal(had + 1, Game.UserItemStacks.Value.Where(i => i.item_id == 1).Sum(i => i.cnt));

			// The store lists the server's offer, as the shop's point tab asks for it; buying it with real money ends unpaid.
			MessageShopGetInfoIap offers = null;
			shop.GetShopIapInfo(m => offers = m);
			Player.Settle();
			Assert.Equal("points_100", offers.ShopIapPoints.Single().product_id);
			int iap = Game.IapPoint;
			bool paid = false;
			shop.PurchaseIapPoint("100 points", "points_100", "0.99", 100, "", (p, payload) => paid = true);
			Player.Settle();
			Assert.False(paid);
			Assert.Equal(iap, Game.IapPoint);
			Assert.Contains("m_SimpleText: ANDROID_PURCHASE_RETRY_MESSAGE", Player.Screen());
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight"); // the player closes the failure notice
		}

		[Fact]
		public void ANewPlayersTutorialDraftsTheirTeamAndLeadsOnToTrainingThenCompletes()
		{
			SignUp("Learner");
			Assert.Equal("TutorialScene", Application.loadedLevelName);
			Assert.False(Game.IsFinishTutorial);
			// The opening saves the draft step as it ends; a start in that step goes on with the tutorial draft.
			int user = NetworkManager.Instance.UserId;
			Assert.Null(Play.Send(new MessageUserSetTutorialState(m => true) { TutorialState = (int)Tutorial.STATE.DRAFT }));
			string screen = StartAs(user);
			Assert.Equal("DraftScene", Application.loadedLevelName);
			Assert.Contains("PlayerNameLabel: ", screen);
			// The navi's first two pages (result, congratulations) are tapped through; the third leads on.
			Play.Tap("TutorialManager", "OnClickScreen");
			Assert.Contains("mNavigatorExplainLabel: MUST_TUTORIAL_TRANING_LETSPRACTICE", Play.Tap("TutorialManager", "OnClickScreen"));
			Play.Tap("TutorialManager", "OnClickScreen");
			Wait(60);
			Assert.Equal((int)Tutorial.STATE.TRAINING, Game.User.Value.tutorial_state);
			Assert.Equal("TrainingScene", Application.loadedLevelName);
			// Once the tutorial is complete, the next start goes to the top screen.
			Assert.Null(Play.Send(new MessageUserSetTutorialState(m => true) { Complete = true }));
			AtTop(user);
			Assert.True(Game.IsFinishTutorial);
		}

		[Fact]
		public void TheDaysFirstLoginGivesTheBeginnersBonusAtFirstAndLaterTheDailyOne()
		{
			SignUp("Newcomer");
			Assert.True(Game.BeginnerLoginBonusId > 0);
			var counts = new MessageGetCounts(m => true);
			Assert.Null(Play.Send(counts));
			Assert.True(counts.user_delivery_box_item_cnt + counts.user_delivery_box_player_cnt > 0);
			// User 6 is past the beginner's days: the daily bonus, into the delivery box the top screen counts.
			StartAs(6);
			Assert.True(Game.DailyLoginBonusId > 0);
			Assert.Contains("SceneState/deliveryCountParent/deliveryCount: 1", Player.Screen());
		}

		[Fact]
		public void AListedBundleComesFromTheServerAsABlankBundleWithPlaceholderArt()
		{
			AtTop(1);
			var loader = new GameObject("loader").AddComponent<AssetBundleLoader>();
			AssetBundle got = null;
			loader.StartCoroutine(loader.Load("2DAssets/Draft", b => got = b));
			Player.Settle();
			Assert.NotNull(got);
			Assert.True(loader.CheckFile("2DAssets/Draft"));
			Assert.False(loader.CheckFile("2DAssets/NoSuchBundle"));
		}
	}
}
