/*
 * Serializable set play definition that belongs to a tactic. It describes up to three offence and
 * defence matchups plus a rebound matchup, storing position IDs, movement logic parameter IDs and
 * skill set group IDs separately for each side; the rebound matchup has no parameter IDs. SetPlays
 * reads these fields by matchup number 1 to 4 and treats a position ID of 0 as an unused matchup
 * when counting and checking them. The row also names a game scene and sub-scene, the combo points
 * earnable in play and a shoot type, and rows with tactic ID 0 form the pool GetSelfishData picks
 * from.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// セットプレー
	[Serializable]
	public class SetPlayData : DataBasis
	{
		// セットプレーID
		public readonly int set_play_id;

		// 戦術ID
		public readonly int tactics_id;

		// セットプレー名
		public readonly string name;

		// 説明文
		public readonly string description;

		// ポジション1（攻）
		public readonly int of1_position_id;

		// ポジション1（守）
		public readonly int df1_position_id;

		// 動作ロジックパラメータID（攻）
		public readonly int of1_param_id;

		// 動作ロジックパラメータID（守）
		public readonly int df1_param_id;

		// スキルセットグループID（攻）
		public readonly int of1_skill_set_group_id;

		// スキルセットグループID（守）
		public readonly int df1_skill_set_group_id;

		// ポジション2（攻）
		public readonly int of2_position_id;

		// ポジション2（守）
		public readonly int df2_position_id;

		// 動作ロジックパラメータID（攻）
		public readonly int of2_param_id;

		// 動作ロジックパラメータID（守）
		public readonly int df2_param_id;

		// スキルセットグループID（攻）
		public readonly int of2_skill_set_group_id;

		// スキルセットグループID（守）
		public readonly int df2_skill_set_group_id;

		// ポジション3（攻）
		public readonly int of3_position_id;

		// ポジション3（守）
		public readonly int df3_position_id;

		// 動作ロジックパラメータID（攻）
		public readonly int of3_param_id;

		// 動作ロジックパラメータID（守）
		public readonly int df3_param_id;

		// スキルセットグループID（攻）
		public readonly int of3_skill_set_group_id;

		// スキルセットグループID（守）
		public readonly int df3_skill_set_group_id;

		// リバウンドポジションID（攻）
		public readonly int of_rebound_position_id;

		// リバウンドポジションID（守）
		public readonly int df_rebound_position_id;

		// スキルセットグループID（攻）
		public readonly int of_rebound_skill_set_group_id;

		// スキルセットグループID（守）
		public readonly int df_rebound_skill_set_group_id;

		// ゲームシーンID
		public readonly int game_scene_id;

		// ゲームシーンサブID
		public readonly int game_scene_subId;

		// ゲ－ム中に、取得できるcombo pointを記載
		public readonly int point;

		// シュートの種類
		public readonly int shoot_type_id;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private SetPlayData()
		{
		}

		// デシリアライズ用
		protected SetPlayData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
