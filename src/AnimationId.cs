/// <summary>
/// Motion category numbers (the keys of AnimationControll's trigger list) under the names the game
/// uses them by.
/// </summary>
public static class AnimationId
{
	public static class ID
	{
		/// <summary>ガチャ : ボールを手にした選手の決めポーズ (ポーズのカテゴリ)</summary>
		public const int GACHA_ATTACK = CutSceneDefine.PLAYER_MOTION_CATEGORY_POSE;
	}
}
