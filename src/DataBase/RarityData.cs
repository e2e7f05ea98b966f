/*
 * Serializable rarity row holding a name, the rarity value at max, a cost, a breakthrough step,
 * the level cap for that step, team points and the next rarity ID. PlayerLevels.Get matches its
 * rarity field, not rarity_id, against level rows.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// レアリティ
	[Serializable]
	public class RarityData : DataBasis
	{
		// レアリティID
		public readonly int rarity_id;

		// レアリティ名
		public readonly string name;

		// レアリティMAX時のレアリティ
		public readonly int rarity;

		// コスト
		public readonly int cost;

		// 突破ステップ
		public readonly int breakthrough_step;

		// 突破最大レベル
		public readonly int max_level;

		// チームポイント
		public readonly int team_point;

		// 次のレアリティID
		public readonly int next_rarity_id;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private RarityData()
		{
		}

		// デシリアライズ用
		protected RarityData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
