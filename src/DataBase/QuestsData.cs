/*
 * Serializable quest definition that links a quest to its group, unlock rule, next quest and
 * opponent team. It holds the stamina cost, player and user experience for a win and a loss before
 * multipliers, loyalty for a win and for a first win or loss, and presentation settings: logo,
 * difficulty, stadium with its side-swap, uniform-swap and scroll settings, ball, final-match
 * scene and a skill on/off flag.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// クエストの詳細
	[Serializable]
	public class QuestsData : DataBasis
	{
		// クエストID
		public readonly int quest_id;

		// クエスト名
		public readonly string name;

		// クエストグループID
		public readonly int quest_group_id;

		// 解禁ロジックid
		public readonly int unlock_id;

		// 次のクエストID
		public readonly int next_quest_id;

		// クエストチームID
		public readonly int quest_team_id;

		// 体力消費
		public readonly int match_point_cost;

		// 勝利選手Exp獲得可能数（倍率前）
		public readonly int win_player_exp;

		// 敗北選手Exp獲得可能数（倍率前）
		public readonly int lose_player_exp;

		// 勝利ユーザーExp獲得可能数（倍率前）
		public readonly int win_user_exp;

		// 敗北ユーザーExp獲得可能数（倍率前）
		public readonly int lose_user_exp;

		// 勝利ロイヤルティ
		public readonly int win_team_point;

		// 初勝利時ロイヤルティ
		public readonly int win;

		// 初敗北時ロイヤルティ
		public readonly int lose;

		// クエスト毎のロゴID
		public readonly string logo_id;

		// 難易度
		public readonly int difficulty;

		// ステージID
		public readonly int stadium_id;

		// コート左右反転フラグ
		public readonly int stadium_home_and_away_flg;

		// コート左右ユニフォーム入替フラグ
		public readonly int uniform_home_and_away_flg;

		// ステージスクロール
		public readonly int stadium_scroll_id;

		// ボール
		public readonly int ball_id;

		// 決勝戦時フラグ
		public readonly int event_scene_id;

		// ゲ－ムスキルオン・オフフラグ
		public readonly int skill_flg;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private QuestsData()
		{
		}

		// デシリアライズ用
		protected QuestsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
