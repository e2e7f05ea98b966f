/*
 * Serializable reward row for monthly quest rankings: a schedule ID and a league ID, a rank range
 * from rank_start to rank_end, a kind code in player_id (-1 player, -2 item), the item ID and the
 * count.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// 研鑽報酬
	[Serializable]
	public class QuestMonthlyAwardsData : DataBasis
	{
		// 研鑽報酬ID
		public readonly int quest_monthly_award_id;

		// 月間対戦ID
		public readonly int quest_monthly_schedule_id;

		// リーグID
		public readonly int league_id;

		// 対象順位始め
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
		private QuestMonthlyAwardsData()
		{
		}

		// デシリアライズ用
		protected QuestMonthlyAwardsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
