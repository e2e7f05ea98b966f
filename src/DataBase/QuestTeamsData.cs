/*
 * Serializable definition of an opponent team for a quest: its base team and tactics, then five
 * starters and five bench players, each given as a player ID paired with a level. The pairs are
 * flat fields rather than an array, so code reading a roster must address player_idN with
 * player_idN_level, or player_id_benchN with player_id_benchN_level, by name. Being readonly,
 * every field can only be set during construction, so the two constructors are the only way values
 * get in.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// クエストのチーム
	[Serializable]
	public class QuestTeamsData : DataBasis
	{
		// クエストチームID
		public readonly int quest_team_id;

		// ベースチームID
		public readonly int original_team_id;

		// 戦術ID
		public readonly int tactics_id;

		// 1選手ID
		public readonly int player_id1;

		// 1選手レベル
		public readonly int player_id1_level;

		// 2選手ID
		public readonly int player_id2;

		// 2選手レベル
		public readonly int player_id2_level;

		// 3選手ID
		public readonly int player_id3;

		// 3選手レベル
		public readonly int player_id3_level;

		// 4選手ID
		public readonly int player_id4;

		// 4選手レベル
		public readonly int player_id4_level;

		// 5選手ID
		public readonly int player_id5;

		// 5選手レベル
		public readonly int player_id5_level;

		// ベンチ選手ID1
		public readonly int player_id_bench1;

		// ベンチ選手レベル1
		public readonly int player_id_bench1_level;

		// ベンチ選手ID2
		public readonly int player_id_bench2;

		// ベンチ選手レベル2
		public readonly int player_id_bench2_level;

		// ベンチ選手ID3
		public readonly int player_id_bench3;

		// ベンチ選手レベル3
		public readonly int player_id_bench3_level;

		// ベンチ選手ID4
		public readonly int player_id_bench4;

		// ベンチ選手レベル4
		public readonly int player_id_bench4_level;

		// ベンチ選手ID5
		public readonly int player_id_bench5;

		// ベンチ選手レベル5
		public readonly int player_id_bench5_level;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private QuestTeamsData()
		{
		}

		// デシリアライズ用
		protected QuestTeamsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
