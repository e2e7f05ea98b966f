/*
 * A named group of ranking rewards; copying the struct shares its rewardList.
 */
using System.Collections.Generic;

// ランキング報酬のリスト
public struct RankingRewardListData
{
	public			string						headerName;		// リストの項目名
	public	List<	RankingRewardItemData>		rewardList;		// リスト
}
