/*
 * Builds the reward rows under a PlayOffUiGrid from a list of RewardListData. A row uses the
 * double prefab when any award carries a player and the single prefab otherwise, and the grid lays
 * the rows out afterwards. ChampionshipRankReward treats a grid with no children as a list that
 * has not been loaded yet.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 報賞リストクラス
/// </summary>
public class RewardList : MonoBehaviour
{
	#region SerializeField
	/// <summary>
	/// ダブルリストアイテムのオリジナル
	/// </summary>
	[SerializeField, Header( "---------------リストアイテムのオリジナル---------------" )]
	private GameObject m_RewardDoubleOrigin;
	/// <summary>
	/// シングルリストアイテムのオリジナル
	/// </summary>
	[SerializeField]
	private GameObject m_RewardSingleOrigin;

	/// <summary>
	/// リストを整列させるグリッド
	/// </summary>
	[SerializeField, Header( "---------------リストを整列させるグリッド---------------" )]
	private PlayOffUiGrid m_Grid;
	#endregion

	#region プロパティ
	#region Grid
	/// <summary>
	/// リストを整列させるグリッドのプロパティ
	/// </summary>
	public PlayOffUiGrid Grid
	{
		get { return m_Grid; }
	}
	#endregion
	#endregion


	#region メソッド
	/// <summary>
	/// 子供オブジェクト消して表示しなおす処理やるやつ
	/// </summary>
	/// <param name="_rewardList"></param>
	public void InitRewardList( List<RewardListData> _rewardList )
	{
		// Old rows are removed first, so a call with an empty list leaves the grid empty.
		if( m_Grid.transform.childCount > 0 )
		{
			m_Grid.ClearChild();
		}

		foreach( var rank in _rewardList )
		{
			CreateRewardListItem( rank );
		}

		// Runs after all rows exist, so the layout covers the full list.
		m_Grid.SetChildPisition();
	}

	/// <summary>
	/// リストを整列させるグリッドのプロパティの子供オブジェクト作る
	/// </summary>
	/// <param name="_data"></param>
	private void CreateRewardListItem( RewardListData _data )
	{
		//報酬にプレイヤーがいるかどうか
		if( CheckRewardPlayer( _data ) )
		{
			GameObject obj = Instantiate( m_RewardDoubleOrigin ) as GameObject;
			// Zero position and unit scale reset the instance under the grid before SetRewad fills
			// it.
			obj.transform.parent = m_Grid.gameObject.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			obj.GetComponent<RankingRewardDouble>().SetRewad( _data );
		}
		else
		{
			GameObject obj = Instantiate( m_RewardSingleOrigin ) as GameObject;
			obj.transform.parent = m_Grid.gameObject.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			obj.GetComponent<RankingRewardSingle>().SetRewad( _data );
		}
	}

	private bool CheckRewardPlayer( RewardListData _data )
	{
		foreach( var d in _data.awards )
		{
			// 報酬プレイヤーがあるか確認
			if( d.player_id != 0 )
			{
				// One award with a non-zero player_id is enough to choose the double prefab.
				return true;
			}
		}
		return false;
	}
	#endregion
}
