/*
 * Turns rank award data into rows for the ranking result popup. AddAwardData wraps each award in a
 * ListItem. CreateListContent then instantiates the award prefab, initializes it and places it
 * under the content object.
 */
using UnityEngine;

/// <summary>
///  レイドランキング結果ポップアップ用リストアダプタ
/// </summary>
public sealed class RaidRankingListAdapterAward : ListAdapterByTable<RaidRankingListAdapterAward.ListItem>
{
	public class ListItem
	{
		public RaidRanking.RankAwardData rankAward;
	}

	[SerializeField, Header("--- リストの項目プレハブ ---")]
	private GameObject m_raidRankingAwardItemPrefab;


	//============================================================
	//
	// ランキング報酬データの追加
	//
	//============================================================
	public bool AddAwardData( RaidRanking.RankAwardData data )
	{
		ListItem listItem = new ListItem();
		listItem.rankAward = data;
		return AddListItem( listItem );
	}


	/// <summary>
	/// ListItemからリスト項目のオブジェクトを作る
	/// </summary>
	public override GameObject CreateListContent( GameObject content, ListItem item )
	{
		GameObject obj = Instantiate(m_raidRankingAwardItemPrefab) as GameObject;
		obj.SetActive(true );

		// ランキング報酬情報設定
		var raidRankItem = obj.GetComponent<RaidRankingListItemAward>();
		raidRankItem.Initialize( item.rankAward );
	
		// Zero local position and unit scale keep the row at the content origin, whatever the
		// prefab's own transform was.
		obj.transform.parent = content.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}
}
