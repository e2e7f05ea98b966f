/*
 * Sets up the point-reward tab. It shows the player's points, waits for the list adapter, and
 * merges award records that share a required point value into one entry. The entries are then
 * listed from lowest to highest requirement, each with its position index. IsBusy covers the whole
 * setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

/// <summary>
/// ランキング画面（ランキングストーリー）
/// </summary>
public class RaidRankingSubViewMission : RaidRankingSubView
{
	/// <summary>
	/// ミッション一覧
	/// </summary>
	[SerializeField]
	private RaidRankingListAdapter m_listAdapter;

	/// <summary>
	/// 必要ポイント表示ラベル
	/// </summary>
	[SerializeField]
	private UILabel m_labelPoint;

	private void Start()
	{
		// NOTE : 絶対にEnableしたときに戻りたいので
		m_listAdapter.SetScrollViewResetOnReposition(true);
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public override IEnumerator Setup(int raidGroupId)
	{
		this.IsBusy = true;

		m_labelPoint.text = m_parentView.m_lastMyRaidPoint + " "  + TextDataManager.Change("COMMON_POINTS_ENGLISH");

		// リストの初期化待ち
		while (!m_listAdapter.IsInitialized)
		{
			yield return null;
		}

		// アイテムリスト
		var list = RaidPointAwards.GetAwardsData(raidGroupId);

		// 同じ必要ポイントの報酬記録をマージ
		var tmpDic = new Dictionary<long, RaidRanking.PointAwardData>();
		foreach (var record in list)
		{
			// Records with the same required points share one key, and so one entry.
			long key = (int)record.raid_point;
			if (!tmpDic.ContainsKey(key))
			{
				tmpDic[key] = new RaidRanking.PointAwardData()
				{
					raid_point = record.raid_point,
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

		var mergedAwards = new List<RaidRanking.PointAwardData>(tmpDic.Values);
		mergedAwards.Sort((a, b) =>
		{
			// Returns only the sign of the difference, giving ascending order.
			if (a.raid_point - b.raid_point > 0)
			{
				return 1;
			}
			else if (a.raid_point - b.raid_point < 0)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		});

		m_listAdapter.DestroyList();
		for(int ii = 0; ii < mergedAwards.Count; ii++)
		{
			// ii is the entry's position in the sorted order.
			m_listAdapter.AddMissionData(mergedAwards[ii], ii);
		}

		m_listAdapter.ArrangeListItems();

		this.IsBusy = false;

		yield break;
	}
}
