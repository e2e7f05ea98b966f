using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// 練習の説明
	[Serializable]
	public class PersonalTrainingData : DataBasis
	{
		// 自主練習ID（ローカル用あり）
		public readonly int personal_training_id;

		// 解放レベル
		public readonly int unlock_level;

		// 消費tp
		public readonly int training_point_cost;

		// 最少獲得経験値
		public readonly int min_user_exp;

		// 最大獲得経験値
		public readonly int max_user_exp;

		// 獲得tp ng
		public readonly int score_type_ng;

		// 獲得tp ok
		public readonly int score_type_ok;

		// 獲得tp good
		public readonly int score_type_good;

		// 獲得tp excellent
		public readonly int score_type_excellent;

		// 休憩回復時間単位
		public readonly int time;

		// 1日総選手回復最大値
		public readonly int max_num;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private PersonalTrainingData()
		{
		}

		// デシリアライズ用
		protected PersonalTrainingData( SerializationInfo info, StreamingContext context )
		{
			// Fills the readonly fields from the serialized values; every other data class here
			// restores its fields the same way.
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
