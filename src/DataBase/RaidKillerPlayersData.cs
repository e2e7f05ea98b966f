/*
 * Serializable row naming a killer player for a raid group: the group ID, the player ID and an
 * effect rate in percent; SerializeHelper.Constructor fills it on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// キラー選手
	[Serializable]
	public class RaidKillerPlayersData : DataBasis
	{
		// キラー選手ID
		public readonly int raid_killer_player_id;

		// レイドグループ
		public readonly int raid_group_id;

		// 選手ID
		public readonly int player_id;

		// 効果倍率(%)
		public readonly int effect_rate;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private RaidKillerPlayersData()
		{
		}

		// デシリアライズ用
		protected RaidKillerPlayersData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
