/*
 * Serializable award row for a quest: the owning quest ID, a kind code in player_id (-1 player, -2
 * item), the item ID and count, and two drop rates, one for normal play and one used on clear.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// ルーレット報酬
	[Serializable]
	public class QuestAwardsData : DataBasis
	{
		// ルーレット報酬ID
		public readonly int quest_award_id;

		// クエストID
		public readonly int quest_id;

		// 取得アイテム種別ID [-1:選手,-2:アイテム]
		public readonly int player_id;

		// アイテムID
		public readonly int item_id;

		// 所持アイテム数
		public readonly int cnt;

		// ドロップ率
		public readonly int drop_rate;

		// クリア時ドロップ率
		public readonly int clear_drop_rate;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private QuestAwardsData()
		{
		}

		// デシリアライズ用
		protected QuestAwardsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
