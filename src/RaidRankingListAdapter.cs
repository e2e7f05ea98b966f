/*
 * Feeds raid ranking rows and point-award mission rows to the ListAdapter base. The Add methods
 * wrap the data in a ListItem with its list number. CreateListContent later turns each item into a
 * prefab instance under the given content object.
 */
using UnityEngine;

/// <summary>
/// レイドランキング一覧アダプタ
/// </summary>
public sealed class RaidRankingListAdapter : ListAdapter<RaidRankingListAdapter.ListItem>
{
	/// <summary>
	/// The Add methods set exactly one of ranking or pointAward. listNo is passed on only for
	/// mission rows.
	/// </summary>
	public class ListItem
	{
		public RaidRanking.RankData ranking;
		public RaidRanking.PointAwardData pointAward;
		public int listNo;
	}


	[SerializeField]
	private RaidRankingView parentView;

	[SerializeField, Header("--- リストの項目プレハブ ---")]
	private GameObject m_raidRankingItemPrefab;
	[SerializeField]
	private GameObject m_raidRankingMissionItemPrefab;


	//============================================================
	//
	// ランキングデータを追加する
	//
	//============================================================
	public bool AddRankingData( RaidRanking.RankData data, int _listNo )
	{
		ListItem listItem = new ListItem();
		listItem.ranking = data;
		listItem.listNo  = _listNo;
		// Returns the base class's AddListItem result unchanged.
		return AddListItem( listItem );
	}

	public bool AddMissionData(RaidRanking.PointAwardData data, int _listNo)
	{
		ListItem listItem = new ListItem();
		listItem.pointAward = data;
		listItem.listNo     = _listNo;
		return AddListItem( listItem );
	}


	/// <summary>
	/// ListItemからリスト項目のオブジェクトを作る
	/// </summary>
	public override GameObject CreateListContent( GameObject content, ListItem item )
	{
		GameObject listItemGameObject = null;
		// Ranking is checked first, so an item with both fields set renders as a ranking row.
		if( item.ranking != null )
		{
			listItemGameObject = CreateRaidRankingItemObject( item.ranking );
		}
		else if( item.pointAward != null )
		{
			listItemGameObject = CreateRaidRankingMissionItemObject( item.pointAward, item.listNo );
		}
		else
		{
			Debug.LogError( "CreateListContentに渡されたListItemが不正です" );
		}

		// Reparented with zero local position and unit scale so the instance sits at the content's
		// origin at its own size.
		listItemGameObject.transform.parent = content.transform;
		listItemGameObject.transform.localPosition = Vector3.zero;
		listItemGameObject.transform.localScale = Vector3.one;
		return listItemGameObject;
	}


	/// <summary>
	/// レイドランキングアイテム生成
	/// </summary>
	private GameObject CreateRaidRankingItemObject( RaidRanking.RankData rankingData )
	{
		GameObject obj = Instantiate(m_raidRankingItemPrefab) as GameObject;
		obj.SetActive(true);	

		// ランキング情報設定
		var raidRankItem = obj.GetComponent<RaidRankingListItemRank>();
		raidRankItem.Initilize( rankingData.user_id,
		                          rankingData.nickName,
		                          rankingData.raidPoint,
		                          rankingData.rank,
		                          rankingData.original_team_id,
		                          rankingData.level,
		                          parentView
		                        );
		
		return obj;
	}


	/// <summary>
	/// レイドミッションアイテム生成
	/// </summary>
	private GameObject CreateRaidRankingMissionItemObject(RaidRanking.PointAwardData pointAwardData, int listNo)
	{
		GameObject obj = Instantiate(m_raidRankingMissionItemPrefab) as GameObject;
		obj.SetActive(true);	
		
		// ミッション情報設定
		var raidRankItemMission = obj.GetComponent<RaidRankingListItemMission>();
		// The mission row receives the parent view's m_lastMyRaidPoint as it is at creation time.
		raidRankItemMission.Intiialize( pointAwardData,
		                                  parentView.m_lastMyRaidPoint,
		                                  listNo
		                                );

		return obj;
	}
}
