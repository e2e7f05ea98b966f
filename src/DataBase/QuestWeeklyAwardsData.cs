/*
 * Serializable reward row for weekly point tiers: the weekly schedule ID, a score band from
 * score_and_over up to below score_and_less, a kind code in player_id (-1 player, -2 item), the
 * item ID and the count.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// 精錬報酬
	[Serializable]
	public class QuestWeeklyAwardsData : DataBasis
	{
		// 精錬報酬ID
		public readonly int quest_weekly_award_id;

		// 週間対戦ID
		public readonly int quest_weekly_schedule_id;

		// 獲得ポイント以上
		public readonly int score_and_over;

		// 獲得ポイント未満
		public readonly int score_and_less;

		// 取得アイテム種別ID [-1:選手,-2:アイテム]
		public readonly int player_id;

		// アイテムID
		public readonly int item_id;

		// 個数
		public readonly int cnt;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private QuestWeeklyAwardsData()
		{
		}

		// デシリアライズ用
		protected QuestWeeklyAwardsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
