/*
 * Fills one item-only reward row, used by RewardList when no award in the row has a player. The
 * heading rules match RankingRewardDouble: a range with a place or points suffix, a single-rank
 * text, or a fixed stats label.
 */
using UnityEngine;
using DataBase;
/// <summary>
/// ランキングの褒賞報酬アイテムのプレハブクラス
/// アイテムのみの報酬だとこっち
/// </summary>
public class RankingRewardSingle : MonoBehaviour
{
	#region SerializeField
	#region ヘッダー
	[SerializeField, Header( "--- ヘッダー ---" )]
	private UILabel m_Heading;
	#endregion

	#region アイテム褒賞関連
	[Header("--- アイテム褒賞関連 ---"), SerializeField]
	private GameObject[] m_Items;
	[SerializeField]
	private UITexture[] m_ItemsSprite;
	[SerializeField]
	private UILabel[] m_ItemValue;
	#endregion
	#endregion

	#region メソッド
	/// <summary>
	/// ListをInstantiateする時にデータを入れるメソッド
	/// </summary>
	/// <param name="_data"></param>
	public void SetRewad( RewardListData _data )
	{
		// For example, rank_start 1 and rank_end 3 give 1~3 plus the suffix, while rank_end 0
		// gives an open-ended range.
		if( _data.rank_start != _data.rank_end )
		{
			string strOption = string.Empty;
			string str = string.Empty;
			switch( _data.list_type )
			{
				case RewardListData.ListType.Ranking:
					strOption = TextDataManagerBase<TextResources>.Change( "COMMON_PLACE" );
					break;
				case RewardListData.ListType.Point:
					strOption = TextDataManagerBase<TextResources>.Change( "COMMON_POINTS_ENGLISH" );
					break;
			}

			if( _data.rank_end != 0 )
			{
				str = _data.rank_start + "~" + _data.rank_end + strOption;
			}
			else
			{
				str = _data.rank_start + strOption + "~";
			}
			m_Heading.text = str;
		}
		else
		{
			// Stats rows come with rank 0 to 0 and take this branch, where the switch replaces the
			// heading.
			if( _data.list_type < RewardListData.ListType.StatsMvp )
			{
				m_Heading.text = string.Format( TextDataManagerBase<TextResources>.Change( "NX_CHAMPIONSHIP_AWARD_RANK" ), _data.rank_start );
			}

			switch( _data.list_type )
			{
				case RewardListData.ListType.StatsMvp:
					m_Heading.text = TextDataManagerBase<TextResources>.Change( "CHAMPIONSHIP_AWARD_STATS_MVP" );
					break;
				case RewardListData.ListType.StatsPlayer:
					m_Heading.text = TextDataManagerBase<TextResources>.Change( "CHAMPIONSHIP_AWARD_STATS_SAME" );
					break;
			}
		}

		// Every slot is hidden before refilling.
		for( int i = 0; i < m_Items.Length; i++ )
		{
			m_Items[i].SetActive( false );
		}

		int cnt = 0;
		// Awards with no item are skipped, so the shown slots stay packed from index 0.
		foreach( var awaerd in _data.awards )
		{
			if( awaerd.item_id != 0 )
			{
				m_Items[cnt].SetActive( true );
				Debug.Log( "itemID = " + awaerd.item_id );
				ItemUtility.UpdateItemIcon( m_ItemsSprite[cnt], ManagerBase<Items, ItemData>.Get( awaerd.item_id ).icon );

				m_ItemValue[cnt].text = "×" + awaerd.cnt.ToString();
				cnt++;
			}
		}
	}
	#endregion
}
