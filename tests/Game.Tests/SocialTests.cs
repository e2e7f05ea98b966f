/*
 * Tests of the social features start as user 1 on the top screen and walk through friends,
 * greetings, friendly and unfriendly match setup, missions and the delivery box. They check the
 * screen text returned by Play taps and frames and the state held in GameStateManager. Dialogs are
 * answered with the right button of SimpleDialogManager(Clone). A test that changes a static
 * setting restores it in finally, so later tests see the default.
 */
using System.Linq;
using RENLEZA.DeliveryBox;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Friends, greetings, friendly matches, the delivery box and missions, reached from the top screen as user 1.</summary>
	public class SocialTests
	{
		static GameStateManager State => Singleton<GameStateManager>.Instance;

		/// <summary>
		/// These are the same three steps the other test classes use to reach the top screen.
		/// </summary>
		static void Top()
		{
			Play.Start(1);
			Play.Tap("SceneState", "OnClick");
			Play.Tap("SceneState", "GameStart");
		}

		// Fades and dialog animations run in Update and keep nothing pending: let them play out.

		// Confirms a two-button dialog once it has opened, and returns the screen with the result dialog.
		static string Confirm()
		{
			// Waiting first makes sure the dialog is open before its button is tapped. Waiting
			// again lets the result dialog appear in the returned text.
			Play.Frames();
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			return Play.Frames();
		}

		[Fact]
		public void AFriendRequestIsAcceptedFromTheRequestsTab()
		{
			Top();
			Assert.Contains("NameLabel: Bears Boss", Play.Tap("SceneState", "GotoFriendScene"));
			// Tab 1 is the requests list, where Shark Tank is waiting.
			Assert.Contains("NameLabel: Shark Tank", Play.Tap("SceneState", "OnChangeListData", "1"));
			// The argument is a user id: 3 opens Shark Tank's owner detail, and 99 further down
			// matches no user.
			Assert.Contains("OwnerName: Shark Tank", Play.Tap("SceneState", "OnClickListItem", "3"));
			// On a pending request the centre button accepts it.
			Play.Tap("OwnerDetailPrefab(Clone)", "OnCenterClick");
			Assert.Contains("m_SimpleText: You are now friends.", Confirm());
			// This closes the result dialog so the list and its count redraw.
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Assert.Contains("FriendCountLabel: Friends : 2/", Play.Frames());
			Assert.Equal(2, State.FriendCnt);
		}

		[Fact]
		public void ARequestSentCanBeWithdrawnAndAnUnknownUserIsReported()
		{
			Top();
			Play.Tap("SceneState", "GotoFriendScene");
			Assert.Contains("OwnerName: Fox Den", Play.Tap("SceneState", "OnClickListItem", "4"));
			// For a user who is not a friend, the left button sends a request.
			Play.Tap("OwnerDetailPrefab(Clone)", "OnLeftClick");
			Assert.Contains("m_SimpleText: Friend request sent.", Confirm());
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Play.Frames();
			// Tab 2 lists the requests sent, and it now includes Fox Den.
			Assert.Contains("NameLabel: Fox Den", Play.Tap("SceneState", "OnChangeListData", "2"));

			Play.Tap("SceneState", "OnClickListItem", "4");
			// The same left button on a pending request withdraws it.
			Play.Tap("OwnerDetailPrefab(Clone)", "OnLeftClick");
			Assert.Contains("m_SimpleText: Friend request withdrawn.", Confirm());
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Assert.DoesNotContain("Fox Den", Play.Frames());

			Assert.Contains("m_SimpleText: FRIEND_SEARCH_MESSAGE_USER_ID_UNKNOWN", Play.Tap("SceneState", "OnClickListItem", "99"));
			// This closes the error dialog so no dialog is left open.
			Confirm();
		}

		[Fact]
		public void AGreetingIsChosenFromTheListAndSentToAFriend()
		{
			Top();
			Play.Tap("SceneState", "GotoFriendScene");
			Play.Tap("SceneState", "OnClickListItem", "2");
			// The right button opens the greeting picker with its first pattern shown.
			Assert.Contains("PopupListLabel: Nice to meet you!", Play.Tap("OwnerDetailPrefab(Clone)", "OnRightClick"));
			Play.Tap("GreetingPatternPrefab(Clone)", "OnGreetingSend");
			Assert.Contains("m_SimpleText: Greeting sent.", Play.Frames());
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Assert.DoesNotContain("Greeting sent.", Play.Frames());
		}

		[Fact]
		public void AFriendlyMatchOpponentIsPickedAndTheTeamIsSetUpAgainstThem()
		{
			Top();
			Play.Tap("GrandMenuManager", "OnMenusButton", "2");
			Play.Frames();
			// Index 0 picks the first opponent in the list.
			Play.Tap("SceneState", "OnMatchPreparation", "0");
			Play.Frames();
			Assert.Equal("TeamScene", Application.loadedLevelName);
			Assert.Equal(GameDecisions.StateTypes.MatchType.FriendlyMatch, TeamUtility._MatchType);
			// Either friend is allowed, because the test does not fix which one the list puts
			// first.
			Assert.Contains(State.OpponentUser.nickname, new[] { "Bears Boss", "Shark Tank" });
			Assert.NotEmpty(State.OpponentPlayers);
		}

		[Fact]
		public void AnUnfriendlyMatchShowsTheMatchesLeftAndIsPlayedAgainstANonFriend()
		{
			Top();
			Play.Tap("GrandMenuManager", "OnMenusButton", "3");
			Assert.Contains("MatchCountLabel: Matches left: 5", Play.Frames());
			Play.Tap("SceneState", "OnMatchPreparation", "0");
			Play.Frames();
			Assert.Equal("TeamScene", Application.loadedLevelName);
			// The opponent is neither the player (Coach) nor a friend.
			Assert.DoesNotContain(State.OpponentUser.nickname, new[] { "Coach", "Bears Boss" });
			Assert.NotEmpty(State.OpponentPlayers);
		}

		[Fact]
		public void AMissionMetIsAchievedAndItsRewardWaitsInTheDeliveryBox()
		{
			Top();
			string seen = Play.Tap("SceneState", "GotoMissionScene");
			// Every close tap and its frames are appended to seen, since the mission texts may
			// appear on any of these screens.
			for (int i = 0; i < 5; i++)
			{
				Play.Tap("missionItemLayout", "OnClickClose");
				seen += Play.Frames();
			}
			Assert.Contains("titleLabel: Have 5 players", seen);
			Assert.Contains("countLabel: Missions cleared: ", seen);
			// Mission 5 ("Have 5 players") now counts as achieved.
			Assert.Contains(5, State.CompleteMissionIds);

			GrandMenuManager.Instance.BackCallback();
			Player.Settle();
			// The mission reward waits in the delivery box rather than going straight to the
			// items.
			Assert.Contains("m_nameLabel: Ice Pack x1", Play.Tap("SceneState", "GotoDeliveryBoxScene"));
		}

		[Fact]
		public void AnItemIsReceivedFromTheDeliveryBox()
		{
			Top();
			string screen = Play.Tap("SceneState", "GotoDeliveryBoxScene");
			// Each line ending with the Receive button is one row that can still be received.
			int rows = screen.Split('\n').Count(l => l.EndsWith("m_acquireButton: Receive"));
			Assert.True(rows > 0, screen);
			var row = GameObject.Find("m_listItemPrefab(Clone)").GetComponent<DeliveryListItem>();
			// The row name ends with x and its count, so "Ice Pack x1" splits to "1" and gives 1.
			int count = int.Parse(row.Name.Split('x').Last());
			// Held items are summed over all stacks, so the check holds whichever stack the item
			// joins.
			int before = State.UserItemStacks.Value.Sum(s => s.cnt);
			screen = Play.Tap("m_listItemPrefab(Clone)", "OnClickAcquire");
			Assert.Equal(before + count, State.UserItemStacks.Value.Sum(s => s.cnt));
			Assert.Equal(rows - 1, screen.Split('\n').Count(l => l.EndsWith("m_acquireButton: Receive")));
		}

		[Fact]
		public void APlayerIsReceivedFromThePlayersTab()
		{
			Top();
			// The tab is a static setting read when the scene opens, so it must be set before the
			// scene is entered.
			DeliveryBoxScene.InitialTabType = TabType.Players;
			try
			{
				Assert.Contains("m_windowTitleLabel: Players to receive", Play.Tap("SceneState", "GotoDeliveryBoxScene"));
				int before = State.UserPlayers.Value.Count;
				Play.Tap("m_listPlayerPrefab(Clone)", "OnClickAcquire");
				Assert.Equal(before + 1, State.UserPlayers.Value.Count);
			}
			finally
			{
				// This puts back the default so later delivery box tests open on items.
				DeliveryBoxScene.InitialTabType = TabType.Items;
			}
		}
	}
}
