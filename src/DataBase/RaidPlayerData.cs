/*
 * Serializable raid player entry that pairs a base player ID with a fixed level, a rarity ID and
 * three skill IDs; RaidTeamData refers to these entries through its raid_player_id fields.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// レイド選手
	[Serializable]
	public class RaidPlayerData : DataBasis
	{
		// レイド選手ID
		public readonly int raid_player_id;

		// 選手ID
		public readonly int player_id;

		// レベル
		public readonly int level;

		// レアリティID
		public readonly int rarity_id;

		// スキルID 1
		public readonly int skill_id1;

		// スキルID 2
		public readonly int skill_id2;

		// スキルID 3
		public readonly int skill_id3;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private RaidPlayerData()
		{
		}

		// デシリアライズ用
		protected RaidPlayerData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
