/*
 * Serializable stat row for a player type, with one int per ability (inside and outside shooting,
 * dribble, pass, rebound, block, steal, pass cut, stamina), the same abilities PlayerData holds
 * per player; SerializeHelper.Constructor fills it on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// 選手タイプ
	[Serializable]
	public class PlayerTypeData : DataBasis
	{
		// 選手タイプID
		public readonly int player_type_id;

		// インで打つ
		public readonly int inside_shoot;

		// アウトで打つ
		public readonly int outside_shoot;

		// ドリブル
		public readonly int dribble;

		// パス
		public readonly int pass;

		// リバウンド
		public readonly int rebound;

		// ブロック
		public readonly int block;

		// スチール
		public readonly int steal;

		// パスカット
		public readonly int passcut;

		// 疲れにくさ
		public readonly int stamina;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private PlayerTypeData()
		{
		}

		// デシリアライズ用
		protected PlayerTypeData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
