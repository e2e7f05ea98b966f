namespace DataBase
{
	public enum MissionCategory
	{
		/// <summary>
		/// Starts at 1, so 0 is not a valid category.
		/// </summary>
		ChampionshipWin = 1,	// ペナント
		QuestClear,				// クエスト
		FriendlyMatchWin,		// 親善試合

		/// <summary>
		/// Count categories follow on from 4.
		/// </summary>
		FriendCount,			// フレンド数
		UserPlayerCount,		// ユーザープレイヤー数
		SpecifiedQuestClear,	// 指定クエストクリア
		SpecifiedPlayerGet,		// 指定プレイヤー所有
		SpecifiedRarityGet,		// 指定レアリティ所有
		SpecifiedSkillGet,		// 指定スキル所有
		LimitBreakCount,		// 限界突破回数
		SpecialTrainingCount,	// 特訓回数
		TrainingCount,			// トレーニング回数
		SpecialTrainingCombo,	// 特訓成功連続
		FirstChampionshipEntry,	// ペナント初回エントリー
		FirstChangeMember,		// スタメン、ベンチチェンジ初回
		FirstDraft,				// ドラフト初回
		SpecialLevelPlayer,		// 選手により、指定レベル到達
		SpecialLevelOwner,		// オーナーの指定レベル到達
		QuestGroupComplete,		// 指定クエストグループ名のクエストを全部クリアする
	}
}
