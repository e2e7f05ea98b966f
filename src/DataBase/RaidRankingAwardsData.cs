/*
 * Serializable ranking reward row for a raid group: a rank range from rank_start to rank_end, a
 * kind code in player_id (-1 player, -2 item), the item ID and the count, filled on
 * deserialization by SerializeHelper.Constructor.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// レイド順位報酬
	[Serializable]
	public class RaidRankingAwardsData : DataBasis
	{
		// レイド順位報酬ID
		public readonly int raid_ranking_award_id;

		// レイドグループ
		public readonly int raid_group_id;

		// 対象順位始まり
		public readonly int rank_start;

		// 対象順位終わり
		public readonly int rank_end;

		// 取得アイテム種別ID [-1:選手,-2:アイテム]
		public readonly int player_id;

		// アイテムID
		public readonly int item_id;

		// 個数
		public readonly int cnt;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private RaidRankingAwardsData()
		{
		}

		// デシリアライズ用
		protected RaidRankingAwardsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
