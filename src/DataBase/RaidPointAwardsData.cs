/*
 * Serializable score reward row for a raid group: the raid point value, held as a long, then a
 * kind code in player_id (-1 player, -2 item), the item ID and the count.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// レイドスコア報酬
	[Serializable]
	public class RaidPointAwardsData : DataBasis
	{
		// レイドスコア報酬ID
		public readonly int raid_point_award_id;

		// レイドグループ
		public readonly int raid_group_id;

		// レイドポイント
		public readonly long raid_point;

		// 取得アイテム種別ID [-1:選手,-2:アイテム]
		public readonly int player_id;

		// アイテムID
		public readonly int item_id;

		// 個数
		public readonly int cnt;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private RaidPointAwardsData()
		{
		}

		// デシリアライズ用
		protected RaidPointAwardsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
