/*
 * Sets up the rank-reward tab. It shows the player's own rank row when a rank is known, waits for
 * the list adapter, then groups award records by rank range and lists the groups in ascending
 * order of rank start. IsBusy stays true until the list is arranged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using Network;

/// <summary>
/// ランキング画面（ランキング報酬）
/// </summary>
public class RaidRankingSubViewAward : RaidRankingSubView
{
	/// <summary>
	/// 自分の順位
	/// </summary>
	[SerializeField]
	private RaidRankingListItemRank m_myTeamInfo;

	/// <summary>
	/// ランキング一覧
	/// </summary>
	[SerializeField]
	private RaidRankingListAdapterAward m_ListAdapter;

	/// <summary>
	/// セットアップ
	/// </summary>
	public override IEnumerator Setup(int raidGroupId)
	{
		this.IsBusy = true;

		UserData userData = Singleton<GameStateManager>.Instance.User.Value;	// ユーザデータ

		// A negative last rank hides the own-rank row.
		if (m_parentView.m_lastMyRank < 0)
		{
			m_myTeamInfo.gameObject.SetActive(false);
		}
		else
		{
			m_myTeamInfo.gameObject.SetActive(true);
			m_myTeamInfo.Initilize(NetworkManager.Instance.UserId, userData.nickname, m_parentView.m_lastMyRaidPoint, m_parentView.m_lastMyRank, userData.original_team_id, userData.level, m_parentView);
		}

		// リストの初期化待ち
		while (!m_ListAdapter.IsInitialized)
		{
			yield return null;
		}

		// アイテムリスト
		var list = RaidRankingAwards.GetAwardsData(raidGroupId);

		// ランク別に分ける
		var tmpDic = new Dictionary<string, RaidRanking.RankAwardData>();
		foreach (var record in list)
		{
			// Records with the same start and end, such as key "2_10", are merged into one entry
			// holding all their awards.
			string key = string.Format("{0}_{1}", record.rank_start, record.rank_end);
			if (!tmpDic.ContainsKey(key))
			{
				tmpDic[key] = new RaidRanking.RankAwardData()
				{
					rank_start = record.rank_start,
					rank_end   = record.rank_end,
				};
			}

			RaidRanking.AwardData award = new RaidRanking.AwardData()
			{
				player_id = record.player_id,
				item_id   = record.item_id,
				count     = record.cnt,
			};

			tmpDic[key].awards.Add(award);
		}

		var mergedAwards = new List<RaidRanking.RankAwardData>(tmpDic.Values);
		mergedAwards.Sort((a, b) =>
		{
			// Sorts ascending by rank_start, so the top ranks come first.
			return a.rank_start - b.rank_start;
		});

		// Old rows are removed before the new ones are added and laid out.
		m_ListAdapter.DestroyList();
		foreach (var award in mergedAwards)
		{
			m_ListAdapter.AddAwardData(award);
		}

		m_ListAdapter.ArrangeListItems();

		this.IsBusy = false;

		yield break;
	}
}
