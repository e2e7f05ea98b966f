/*
 * Serializable quest group row used as a difficulty tier: its ID, name, unlock rule ID, logo ID
 * and difficulty value, rebuilt on deserialization by SerializeHelper.Constructor.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{

	// クエスト難易度
	[Serializable]
	public class QuestGroupsData : DataBasis
	{
		// クエストグループID
		public readonly int quest_group_id;

		// クエストグループ名
		public readonly string name;

		// 解禁ロジック
		public readonly int unlock_id;

		// アイコン
		public readonly string logo_id;

		// 難易度
		public readonly int difficulty;

	#region 生成関連

		// コンストラクタ
		// マスターファイルから生成する際に利用します
		private QuestGroupsData()
		{
		}

		// デシリアライズ用
		protected QuestGroupsData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.Constructor( this, info, context );
		}

	#endregion
	}
}
