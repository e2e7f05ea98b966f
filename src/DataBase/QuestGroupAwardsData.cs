/*
 * Serializable first-win award row for a quest group: the group ID, a kind code in player_id (-1
 * player, -2 item), the item ID and the count; SerializeHelper.Constructor fills it on
 * deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// クエストグループの初勝利報酬
	[Serializable]
	public class QuestGroupAwardsData : DataBasis
	{
		// クエストグループ初回報酬ID
		public readonly int quest_group_award_id;

		// クエストグループID
		public readonly int quest_group_id;

		// 取得アイテム種別ID [-1:選手,-2:アイテム]
		public readonly int player_id;

		// アイテムID
		public readonly int item_id;

		// 個数
		public readonly int cnt;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private QuestGroupAwardsData()
		{
		}

		// デシリアライズ用
		protected QuestGroupAwardsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
