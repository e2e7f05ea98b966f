/*
 * Rebuilds a ranking list under a PlayOffUiGrid from either championship opponent data or quest
 * ranking data. Old rows are cleared first, then one list item is instantiated per entry with a
 * running index. A single border row can be inserted before the first entry ranked past the
 * border, and the grid then stacks the children in creation order. Championship borders come from
 * the RankingManager's border number; quest borders depend on the quest ranking's rank type and
 * league.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingList : MonoBehaviour
{
	[HeaderAttribute("ランキングメイン")]
	[SerializeField]
	private RankingManager m_Ranking;

	[HeaderAttribute("クエストランキングメイン")]
	[SerializeField]
	private QuestRanKing m_QuestRaking;

	[SerializeField]
	[HeaderAttribute("リストアイテムのオリジナル")]
	private GameObject m_ListItemOrigin;

	[SerializeField]
	[HeaderAttribute("ボーダーラインのオリジナル")]
	private GameObject m_BorderOrigin;

	[SerializeField]
	[HeaderAttribute("リスト格納用Grid")]
	private PlayOffUiGrid m_Grid;

	public ButtonCallBack callBack;//ボタン押下時のコールバック

	private bool m_isSetBorder = false;//ボーダーセット済みかのフラグ

	/// <summary>
	/// ランキングリストに情報を登録
	/// </summary>
	/// <param name="_data">格納予定のデータリスト</param>
	public void SetRankingList( List< Network.OpponentUserData > _data )
	{
		// The counter is passed by ref and only list items advance it, so item IDs run 0, 1, 2
		// even when a border row sits between them.
		int counter = 0;//管理用カウンター
		this.gameObject.SetActive( true );
		
		//渡された情報にチャイルド情報が存在するならば
		if( m_Grid.transform.childCount > 0 )
		{
			//子供を初期化
			m_Grid.ClearChild();
		}
		
		//順位情報分リストアイテムを作成
		foreach ( Network.OpponentUserData data in _data )
		{
			CreateRankingList( data, ref counter );
		}

		// The flag is reset after building so the next call can place a border again. The grid
		// layout must come after all rows exist, because it positions the children in order.
		m_isSetBorder = false;
		m_Grid.SetChildPisition();
	}

	/// <summary>
	/// クエストランキング情報登録
	/// </summary>
	/// <param name="_data"></param>
	public void SetRankingList( List< Network.QuestRankingData > _data )
	{
		int counter = 0;
		this.gameObject.SetActive( true );

		//渡された情報にチャイルド情報が存在するならば
		if( m_Grid.transform.childCount > 0 )
		{
			//子供を初期化
			m_Grid.ClearChild();
		}
		
		//順位情報分リストアイテムを作成
		foreach ( Network.QuestRankingData data in _data )
		{
			CreateRankingList( data, ref counter );
		}

		m_isSetBorder = false;
		m_Grid.SetChildPisition();
	}

	/// <summary>
	/// ランキングリストアイテム作成
	/// </summary>
	/// <param name="_data">作成データ</param>
	/// <param name="_index">インデックス</param>
	private void CreateRankingList( Network.OpponentUserData _data, ref int _index )
	{
		if( m_Ranking.RankListType == RankingManager.RankingInitType.Border )//ボーダーラインならば
		{
			if( !m_isSetBorder )//ボーダーが作成されておらず
			{
				if( m_Ranking.BorderNum != 0 )//ボーダーが初期化されていたら
				{
					// Borders apply only in Border mode with a non-zero BorderNum; with BorderNum
					// 10 and ranks 1 to 15, the border goes in once, just before the rank 11 item.
					if( _data.rank > m_Ranking.BorderNum )//この順位ならば
					{
						//ボーダーラインを作成する
						GameObject setBorder = (GameObject)GameObject.Instantiate( m_BorderOrigin );
						setBorder.transform.parent = m_Grid.gameObject.transform;
						setBorder.transform.localPosition = Vector3.zero;
						setBorder.transform.localScale = Vector3.one;
						
						m_isSetBorder = true;
					}
				}
			}
		}
		
		GameObject listItem = (GameObject)GameObject.Instantiate( m_ListItemOrigin );
		listItem.transform.parent = m_Grid.gameObject.transform;
		listItem.transform.localPosition = Vector3.zero;
		listItem.transform.localScale = Vector3.one;
		// Every item gets the same callback; what value it reports is up to the item.
		listItem.GetComponent< RankingListItem >().Id = _index;
		listItem.GetComponent< RankingListItem >().callBack = callBack;

		//情報登録
		listItem.GetComponent< RankingListItem >().SetListData( _data );

		++_index;

	}

	private void CreateRankingList( Network.QuestRankingData _data, ref int _index )
	{
		//現在の順位数がボーダーライン以降ならば
		if(m_QuestRaking != null)
		{
			if(!m_isSetBorder)//作成済みフラグが折れているなら
			{
				bool setBorder = false;
				// Only the two border rank types place a border. League types not handled in the
				// switch never get one, and no border is placed without a quest ranking object.
				if(m_QuestRaking.m_RankType == QuestRanKing.RankGroup.ProBorder || m_QuestRaking.m_RankType == QuestRanKing.RankGroup.DownBorder)//ボーダー表示ならば
				{
					Debug.Log("ボーダーライン");
					//リーグごとの順位にボーダーを当てはめる
					switch(m_QuestRaking.m_LeagueType)
					{
					case QuestRanKing.LeagueType.NBA1st:
						if( _data.rank > m_QuestRaking.m_League1BorderRank )
						{
							setBorder = true;
						}
						break;
					// The second league has separate up and down thresholds, picked by the rank
					// type.
					case QuestRanKing.LeagueType.NBA2st:
						if( m_QuestRaking.m_RankType == QuestRanKing.RankGroup.ProBorder )
						{
							if( _data.rank > m_QuestRaking.m_League2BorderUpRank )
							{
								setBorder = true;
							}
						}
						if( m_QuestRaking.m_RankType == QuestRanKing.RankGroup.DownBorder )
						{
							if( _data.rank > m_QuestRaking.m_League2BorderDownRank )
							{
								setBorder = true;
							}                    
						}
						break;
					case QuestRanKing.LeagueType.Develop:
						if( _data.rank > m_QuestRaking.m_League3BorderRank )
						{
							setBorder = true;
						}
						break;
					}
				}
				
				if( setBorder ) //ボーダーの順位になったら
				{
					GameObject border = (GameObject)GameObject.Instantiate( m_BorderOrigin );
					border.transform.parent = m_Grid.gameObject.transform;
					border.transform.localPosition = Vector3.zero;
					border.transform.localScale = Vector3.one;
					m_isSetBorder = true;
				}
			}
		}

		//リストアイテムを生成
		GameObject listItem = (GameObject)GameObject.Instantiate( m_ListItemOrigin );
		listItem.transform.parent = m_Grid.gameObject.transform;
		listItem.transform.localPosition = Vector3.zero;
		listItem.transform.localScale = Vector3.one;
		// The layout steps match the championship overload, but the item component here is
		// QuestRankListItem.
		listItem.GetComponent< QuestRankListItem >().m_Id = _index;
		listItem.GetComponent< QuestRankListItem >().callBack = callBack;

		//情報登録
		listItem.GetComponent< QuestRankListItem >().SetUpListData( _data );

		++_index;
	}

	public delegate void ButtonCallBack( int _index );
}
