/*
 * Serializable raid opponent team made of a base team ID, a tactics ID, five starter slots and
 * five bench slots. Unlike QuestTeamsData, the slots hold raid_player_id values with no level
 * fields, so level, rarity and skills sit in the matching RaidPlayerData entry instead of in this
 * row.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// レイドチーム
	[Serializable]
	public class RaidTeamData : DataBasis
	{
		// レイドチームID
		public readonly int raid_team_id;

		// ベースチームID
		public readonly int original_team_id;

		// 戦術ID
		public readonly int tactics_id;

		// 1選手ID
		public readonly int raid_player_id1;

		// 2選手ID
		public readonly int raid_player_id2;

		// 3選手ID
		public readonly int raid_player_id3;

		// 4選手ID
		public readonly int raid_player_id4;

		// 5選手ID
		public readonly int raid_player_id5;

		// ベンチ選手ID1
		public readonly int raid_player_id_bench1;

		// ベンチ選手ID2
		public readonly int raid_player_id_bench2;

		// ベンチ選手ID3
		public readonly int raid_player_id_bench3;

		// ベンチ選手ID4
		public readonly int raid_player_id_bench4;

		// ベンチ選手ID5
		public readonly int raid_player_id_bench5;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private RaidTeamData()
		{
		}

		// デシリアライズ用
		protected RaidTeamData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
