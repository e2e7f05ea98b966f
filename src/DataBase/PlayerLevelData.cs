/*
 * Serializable player level row holding a rarity value, a level and the cumulative experience
 * needed to reach it; deserialization hands field filling to SerializeHelper.Constructor.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// 選手レベル
	[Serializable]
	public class PlayerLevelData : DataBasis
	{
		// 選手レベルID
		public readonly int player_level_id;

		// レアリティ
		public readonly int rarity;

		// レベル
		public readonly int level;

		// 必要累計経験値
		public readonly int exp;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private PlayerLevelData()
		{
		}

		// デシリアライズ用
		protected PlayerLevelData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
