/*
 * Builds the mission screen after the scene has loaded and the game has started. A chain of
 * network callbacks fetches the user, then the completed quests, then checks every master mission
 * against the user's progress. Missions already recorded as complete count as cleared. Newly met
 * missions are sent to the server as achievements and shown one by one in a reward popup before
 * the list slides in. CreateMissionList and ShowPopup share missionItems and itemIndex. The debug
 * flag marks every mission as cleared and skips the achievement request.
 */
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionScene : MonoBehaviour
{
	#region Fields

	// リスト生成クラス
	[SerializeField]
	private CListPoolCreator listCreator;

	// ミッション達成数
	[SerializeField]
	private UILabel countLabel;

	// ミッションリストレイアウト
	[SerializeField]
	private MissionListLayout missionListLayout;

	// ミッションアイテムレイアウト
	[SerializeField]
	private MissionItemLayout missionItemLayout;

	/// <summary>
	/// When set, CheckMissionClear reports every mission as met, and CreateMissionList shows the
	/// popups without sending the achievement request.
	/// </summary>
	[SerializeField]
	private bool isDebugMode;

	//ミッションでよく使うデータ
	private List<QuestUserData> userQuests;
	private List<QuestUserGroupData> userQuestGroups;
	/// <summary>
	/// Holds only the missions newly cleared on this visit, in master order; ShowPopup walks
	/// through them using itemIndex.
	/// </summary>
	private List<MissionListItem.Info> missionItems;

	private int itemIndex;					// ミッション達成アイテムインデックス

	/// <summary>
	/// Set by ShowPopup once every reward popup has been shown and the list is back on screen.
	/// </summary>
	private bool isAllCompleted;				// 全てのミッションが完了ししているか

	#endregion

	#region Methods

	/// <summary>
	/// Fades out at once, then waits frame by frame for the scene load to finish. It then starts
	/// the game with Initialize as the callback.
	/// </summary>
	IEnumerator Start ()
	{
		// 幕を離す
		FadeManager.Instance.FadeOut(0, null, false);

		// 初期化処理待機
		while (GameStateManager.Instance.IsFinishSceneLoad == false)
		{
			yield return null;
		}

		GameStateManager.Instance.StartGame( () => StartCoroutine( Initialize() ) );
		GrandMenuManager.CreateInstance();
		DebugManager.GetInstance();
	}

	// 初期化
	IEnumerator Initialize ()
	{
		// Both layouts start hidden; the list only appears when the data chain ends.
		missionListLayout.Hide();
		missionItemLayout.Hide();

		GetUserData();

		while (isAllCompleted == true)
		{
			yield return null;
		}
	}

	void OnDestroy ()
	{
		StopAllCoroutines();
	}

	//ヘルプボタン押下
	public void OnClickHelpButton()
	{
		CTWebView.Instance.LoadUrl(NetworkDefine.UrlHelpMission);
		CTWebView.Instance.Show();
	}

	//ユーザー系データ通信
	void GetUserData ()
	{
		// Stores user, stats and friend count on the shared game state before requesting quests,
		// because CheckMissionClear reads these values later.
		var message = new MessageUserGet(
			delegate(Network.Message result) {
				var messageResult = result as MessageUserGet;
				GameStateManager.Instance.User.UpdateData(messageResult.User);
				GameStateManager.Instance.UserStats.UpdateData(messageResult.UserStats);
				GameStateManager.Instance.FriendCnt = messageResult.FriendCnt;

				GetQuestComplete();
				return true;
			}
		);
		message.Send();
	}

	//完了クエスト情報取得通信
	void GetQuestComplete()
	{
		// The quest and quest group lists saved here are what the quest-based categories in
		// CheckMissionClear count over.
		var message = new MessageQuestGetComplete(
			delegate(Network.Message result) {
				var messageResult = result as MessageQuestGetComplete;
				userQuests = messageResult.UserQuests;
				userQuestGroups = messageResult.UserQuestGroups;
				CreateMissionList();

				return true;
			}
		);
		message.Send();
	}

	//ミッションリスト作成
	void CreateMissionList()
	{
		// Missions are read by keys 1 to Count, so array slot i holds the mission with key i+1.
		int missionCnt = (int)DataBase.Missions.Count;
		var missionItemInfos = new MissionListItem.Info[missionCnt];
		var clearMissionIds = GameStateManager.Instance.CompleteMissionIds;
		var newClearMissionIds = new List<int>();
		int num = 0;

		missionItems = new List<MissionListItem.Info>();
		itemIndex = 0;

		for (var i = 0; i < missionCnt; i++)
		{
			DataBase.MissionData missionData = DataBase.Missions.Get(i + 1);

			missionItemInfos[i] = new MissionListItem.Info();
			missionItemInfos[i].mission_id = missionData.mission_id;
			missionItemInfos[i].title = DataBase.MissionTitles.Change(missionData.mission_id);
			missionItemInfos[i].icon = DataBase.Items.Get(missionData.item_id).icon;
			missionItemInfos[i].item_cnt = missionData.item_cnt;

			// A mission already in CompleteMissionIds is taken as cleared without a recheck.
			// Otherwise it is checked now, and if met it goes both to newClearMissionIds for the
			// server and to missionItems for the popups. num counts both kinds: with 3 old and 2
			// new clears out of 20, MISSION_CLEAR_NUM is formatted with 5 and 20.
			if (clearMissionIds != null && clearMissionIds.Contains(missionData.mission_id))
			{
				missionItemInfos[i].is_clear = true;
				num++;
			}
			else
			{
				if (CheckMissionClear(missionData.category_id, missionData.subject_id, missionData.cnt) == true)
				{
					newClearMissionIds.Add(missionData.mission_id);
					missionItems.Add(missionItemInfos[i]);
					missionItemInfos[i].is_clear = true;
					num++;
				}
				else
				{
					missionItemInfos[i].is_clear = false;
				}
			}
		}

		// Rows are passed in master order, which is what lets each MissionListItem find its
		// mission again by its index.
		listCreator.initTableView(new ArrayList(missionItemInfos));

		countLabel.text = string.Format(DataBase.TextResources.Change("MISSION_CLEAR_NUM"), num, missionCnt);

		// With new clears, the back action and the list display wait for ShowPopup. Without any,
		// back returns to the previous scene and the list slides in after a half-second fade.
		if (newClearMissionIds.Count > 0)
		{
			if (isDebugMode == true)
			{
				StartCoroutine(ShowPopup());
			}
			else
			{
				var message = new MessageMissionAchieve(
					delegate(Network.Message result) {
						var messageReuslt = result as MessageMissionAchieve;
						// The id list the server returns replaces the stored complete list, so on
						// the next visit these missions take the already-cleared path.
						GameStateManager.Instance.CompleteMissionIds = messageReuslt.MissionIds;

						StartCoroutine(ShowPopup());

						return true;
					}
				) { MissionIds = newClearMissionIds };
				message.Send();
			}
		}
		else
		{
			GrandMenuManager.Instance.BackCallback = delegate {
				GameStateManager.Instance.GotoScene(GameStateManager.Instance.PrevScene);
			};

			FadeManager.Instance.FadeIn(0.5f, () => missionListLayout.Show(), false);
		}
	}

	//ミッション毎の達成判定
	bool CheckMissionClear(int category_id, int subject_id, int cnt)
	{
		if (isDebugMode == true)
		{
			return true;
		}

		// category_id is cast to the category enum. Count categories compare a total against cnt,
		// while Specified categories look for subject_id among quests or players. Unknown
		// categories return false.
		switch((DataBase.MissionCategory)category_id)
		{
		case DataBase.MissionCategory.ChampionshipWin:
			return GameStateManager.Instance.UserStats.Value.championship_win >= cnt;
			
		case DataBase.MissionCategory.QuestClear:
			int clearCount =0;
			foreach (var userQuest in userQuests)
			{
				if (userQuest.complete_flg != 0) { clearCount++; }
			}
			return clearCount >= cnt;
			
		case DataBase.MissionCategory.FriendlyMatchWin:
			return GameStateManager.Instance.UserStats.Value.friendly_match_win >= cnt;
			
		case DataBase.MissionCategory.FriendCount:
			return GameStateManager.Instance.FriendCnt >= cnt;
			
		case DataBase.MissionCategory.UserPlayerCount:
			return GameStateManager.Instance.UserPlayers.Value.Count >= cnt;
			
		// Only the first quest with this id decides: an uncompleted match returns false without
		// scanning further.
		case DataBase.MissionCategory.SpecifiedQuestClear:
			foreach (var userQuest in userQuests)
			{
				if (userQuest.quest_id == subject_id)
				{
					return userQuest.complete_flg != 0;
				}
			}
			return false;
			
		case DataBase.MissionCategory.SpecifiedPlayerGet:
			foreach (var userPlayer in GameStateManager.Instance.UserPlayers.Value)
			{
				if (subject_id == userPlayer.player_id)
				{
					return true;
				}
			}
			return false;
			
			case DataBase.MissionCategory.SpecifiedRarityGet:
			foreach (var userPlayer in GameStateManager.Instance.UserPlayers.Value)
			{
				// subject_id is compared with the rarity value from the rarity table, not with
				// rarity_id; one matching player is enough.
				if (subject_id == DataBase.Rarities.Get(userPlayer.rarity_id).rarity)
				{
					return true;
				}
			}
			return false;
			
		case DataBase.MissionCategory.SpecifiedSkillGet:
			foreach (var userPlayer in GameStateManager.Instance.UserPlayers.Value)
			{
				
				if (subject_id == userPlayer.skill_id1 || subject_id == userPlayer.skill_id2 || subject_id == userPlayer.skill_id3)
				{
					return true;
				}
			}
			return false;
			
			// Any player whose rarity row has a breakthrough_step of 1 or more clears this; cnt
			// and subject_id are not used.
			case DataBase.MissionCategory.LimitBreakCount:
			foreach (var userPlayer in GameStateManager.Instance.UserPlayers.Value)
			{
				if (DataBase.Rarities.Get(userPlayer.rarity_id).breakthrough_step >= 1)
				{
					return true;
				}
			}
			return false;
			
		case DataBase.MissionCategory.SpecialTrainingCount:
			return GameStateManager.Instance.UserStats.Value.personal_training_cnt >= cnt;
			
		case DataBase.MissionCategory.TrainingCount:
			return GameStateManager.Instance.UserStats.Value.auto_training_cnt >= cnt;
			
		case DataBase.MissionCategory.SpecialTrainingCombo:
			return SaveDataManager.Data.trainingCombo >= cnt;
			
		case DataBase.MissionCategory.FirstChampionshipEntry:
			return SaveDataManager.Data.championshipEntryCount >= cnt;
			
		case DataBase.MissionCategory.FirstChangeMember:
			return SaveDataManager.Data.memberChangeCount >= cnt;
			
		case DataBase.MissionCategory.FirstDraft:
			return SaveDataManager.Data.draftCount >= cnt;
			
		// subject_id is the level threshold and cnt is the number of players needed. For example,
		// subject 10 with cnt 3 needs three players at level 10 or higher.
		case DataBase.MissionCategory.SpecialLevelPlayer:
			int playerCount = 0;
			foreach (var userPlayer in GameStateManager.Instance.UserPlayers.Value)
			{
				if (userPlayer.level >= subject_id)
				{
					playerCount++;
				}
			}
			return playerCount >= cnt;
			
		// Here subject_id is the required owner level, and cnt is not used.
		case DataBase.MissionCategory.SpecialLevelOwner:
			return GameStateManager.Instance.User.Value.level >= subject_id;
			
		case DataBase.MissionCategory.QuestGroupComplete:
			int questGroupClearCount = 0;
			foreach (var userQuestGroup in userQuestGroups)
			{
				if (userQuestGroup.complete_flg != 0) { questGroupClearCount ++; }
			}
			return questGroupClearCount >= cnt;
			
		default:
			return false;
		}
	}

	//ポップアップ表示
	IEnumerator ShowPopup()
	{
		// Fades the screen in and waits one frame before the first popup.
		FadeManager.Instance.FadeIn(0.5f, () => {}, false);

		yield return 0;

		// While popups are running, the back button only closes the open popup instead of leaving
		// the scene.
		GrandMenuManager.Instance.BackCallback = delegate {
			if (missionItemLayout.isShowed == true)
			{
				missionItemLayout.Hide();
			}
		};

		// Shows one popup per new clear and waits until the player closes it, then pauses half a
		// second before the next one.
		while (itemIndex < missionItems.Count)
		{
			MissionListItem.Info missionInfo = missionItems[itemIndex];
			missionItemLayout.Show(missionInfo.title, missionInfo.icon, missionInfo.item_cnt);

			while (missionItemLayout.isShowed == true)
			{
				yield return 0;
			}

			itemIndex++;

			yield return new WaitForSeconds(0.5f);
		}

		// After the last popup, back leaves for the previous scene again, and the list appears
		// after another half second.
		GrandMenuManager.Instance.BackCallback = delegate {
			GameStateManager.Instance.GotoScene(GameStateManager.Instance.PrevScene);
		};

		yield return new WaitForSeconds(0.5f);
		missionListLayout.Show();
		isAllCompleted = true;
	}

	#endregion
}
