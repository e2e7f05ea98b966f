using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// 育成選手
	[Serializable]
	public class PlayerData : DataBasis
	{
		// 選手ID
		public readonly int player_id;

		// 同一選手ID
		public readonly int same_player_id;

		// 本来のチームID
		public readonly int original_team_id;

		// 背番号
		public readonly int uniform_number;

		// レアリティID
		public readonly int rarity_id;

		// 選手タイプID
		public readonly int player_type_id;

		// 守備ポジションID メイン
		public readonly int position_id_main;

		// 守備ポジションID サブ1
		public readonly int position_id_sub1;

		// 守備ポジションID サブ2
		public readonly int position_id_sub2;

		// 守備ポジションID サブ3
		public readonly int position_id_sub3;

		// 守備ポジションID サブ4
		public readonly int position_id_sub4;

		// 選手名
		public readonly string name;

		// インで撃つ
		public readonly int inside_shoot;

		// アウトで撃つ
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

		// 好戦性
		public readonly int aggressive;

		// ファールしやすさ
		public readonly int easy_to_foul;

		// 利き腕の方向
		public readonly int handedness;

		// シュートフォーム
		public readonly int shoot_pattern_id;

		// シーズンID
		public readonly string season;

		// スキルID
		public readonly int skill_id1;

		// スキルID
		public readonly int skill_id2;

		// スキルID
		public readonly int skill_id3;

		// F2Pガチャ売却不可フラグ
		public readonly int sell_flg;

		// F2Pガチャ売却価格
		public readonly int sell_price;

		// 選手の頭
		public readonly string head_id;

		// 選手の肌
		public readonly string skin_id;

		// デフォルトのランク [1:UR 2:SSR 3:SR 4:R]
		public readonly int rarity_type;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private PlayerData()
		{
		}

		// デシリアライズ用
		protected PlayerData( SerializationInfo info, StreamingContext context )
		{
			// Restores the readonly fields on deserialization, including the string fields such as
			// season and head_id.
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
