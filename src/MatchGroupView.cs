/*
 * Builds the group list screen from the scene's groups and gachas. Each group is paired with its
 * gachas, filtered by unlock and by date window, and shown through a pool of MatchGroup tiles that
 * grows and hides surplus tiles rather than destroying them. It then sets the scene's raid effect
 * flag, lays out the grid and shows any pending ranking popup once. Back closes that popup if it
 * is open, and otherwise goes to the top scene.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

public class MatchGroupView : MatchViewBase
{
	/// <summary>
	/// MatchGroup.
	/// </summary>
	[SerializeField]
	private GameObject groupPrefab;
	/// <summary>
	/// UIScrollView.
	/// </summary>	
	[SerializeField]
	private UIScrollView scrollView;
	/// <summary>
	/// UIGrid.
	/// </summary>
	[SerializeField]
	private UIGrid grid;
	/// <summary>
	/// レイドランキング結果ポップアップ
	/// </summary>	
	[SerializeField]
	private RaidRankingPopup mRaidRankingPopup;
	/// <summary>
	/// グループリスト
	/// </summary>
	private List<MatchGroup> groupItems;
	/// <summary>
	/// Setup this instance.
	/// </summary>
	public override IEnumerator Setup()
	{
		if (groupItems == null)
		{
			groupItems = new List<MatchGroup>();
		}
		
		var groups = scene.Groups;
		var gachas = scene.Gachas;
		// Captured once so that every window check below compares against the same instant.
		var now = DateTime.Now;

		var container = groups.Select(group => new
			{
				group = group,
				gacha1 = gachas.FirstOrDefault(gacha => gacha.gacha_group_id == group.gacha_group_id1),
			    gacha2 = gachas.FirstOrDefault(gacha => gacha.gacha_group_id == group.gacha_group_id2),
			})
			.Where(n =>
			{
				// A raid group appears only if the user has a result row for that group. A special
				// group needs either an unlock id of 0 or a completed user group matching that id.
				if (n.group is RaidGroupData)
				{
					return scene.UserRaidGroupResults.Any(result => result.raid_group_id == n.group.group_id);
				}
				else
				{
					var specialMatchGroup = n.group as SpecialMatchGroupData;
					return (specialMatchGroup.unlock_id == 0 || scene.UserGroups.Any(user => (user.special_match_group_id == specialMatchGroup.unlock_id) && (user.complete_flg == 1)));
				}
			})
			.Where(n => 
			{
				// Drops an entry only when the group and both gachas are all outside their
				// windows, with a missing gacha counting as outside. For example, a group that
				// ended yesterday stays listed if gacha1 runs until tomorrow.
				return !(
					(n.group.start_at_time > now || n.group.end_at_time < now)
					&& (n.gacha1 == null || n.gacha1.start_at_time > now || n.gacha1.end_at_time < now)
					&& (n.gacha2 == null || n.gacha2.start_at_time > now || n.gacha2.end_at_time < now)
				);
			})
			.ToArray();
		// Runs up to the larger of the result count and the pool count. Surplus tiles are hidden,
		// missing tiles are instantiated under the grid, and each active tile is renamed to its
		// index and set up.
		for (int i = 0; i < container.Length || i < groupItems.Count; ++i)
		{
			if (container.Length <= i)
			{
				groupItems[i].gameObject.SetActive(false);
				continue;
			}
			else if (groupItems.Count <= i)
			{
				var obj = Instantiate(groupPrefab) as GameObject;
				Utility.SetParent(obj, this.grid);
				var group = obj.GetComponent<MatchGroup>();
				groupItems.Add(group);
			}
			
			var data = container[i];
			groupItems[i].gameObject.name = i.ToString();
			groupItems[i].gameObject.SetActive(true);
			groupItems[i].Setup(scene, data.group, data.gacha1, data.gacha2);
		}

		// True when any raid group is inside its window and the user holds a boss of that group
		// whose expiry is still ahead.
		scene.ShowRaidEffect = scene.Groups
			.Where(n => null != n as RaidGroupData)
			.Where(n => n.start_at_time <= now && n.end_at_time >= now)
			.Any(n => scene.UserRaidBosses.Any(m => m.raid_group_id == n.group_id && m.expires_at > now));

		// Hooked before Reposition so the scroll view resets after the grid has laid the tiles
		// out.
		grid.onReposition = scrollView.ResetPosition;
		grid.Reposition();

		// ランキング結果ポップアップに表示するデータが残っていたら表示する
		SetupRankingAwardPopup();
		
		yield return true;
	}

	/// <summary>
	/// レイドランキング結果ポップアップのセットアップ
	/// </summary>
	private void SetupRankingAwardPopup()
	{
		if(scene.PreviousUserRaidGroupResult != null &&
           scene.PreviousUserRaidGroupResult.ranking_award != null &&
           scene.PreviousUserRaidGroupResult.ranking_award.Count > 0)
		{
			mRaidRankingPopup.Initial(scene.PreviousUserRaidGroupResult);
			// Cleared after showing so the popup appears only once per stored result.
			scene.PreviousUserRaidGroupResult = null;
		}
	}

	/// <summary>
	/// Back this instance.
	/// </summary>
	public override void Back()
	{
		if(mRaidRankingPopup.IsOnPopUp())
		{
			mRaidRankingPopup.ClosePopUp();
			return;
		}

		Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top);
	}
}
