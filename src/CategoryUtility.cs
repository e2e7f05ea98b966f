/*
 * Maps 1-based category and league numbers to colours, localized names and sprite names, clamping
 * out-of-range numbers to the first or last entry. It also builds phase captions from the current
 * championship schedule held by GameStateManager.
 */
using UnityEngine;
using Network;
using DataBase;

public class CategoryUtility
{
	// カテゴリ数
	private const int MAX_CATEGORY_NUM = 7;
	private const int MAX_REAGUE_NUM = 3;

	// カテゴリーごとの色
	private static int[,] m_Colors = new int[,]
	{
		{ 144, 0, 190 },				// Category1
		{ 219, 0, 57 },					// Category2
		{ 234, 110, 0 },				// Category3
		{ 231, 174, 0 },				// Category4
		{ 91, 145, 42 },				// Category5
		{ 58, 169, 178 },				// Category6
		{ 19, 71, 202 }					// Category7
	};

	// カテゴリーコード
	private static readonly string[] m_CategoryCharacters = new string[] {
		"S", "A", "B", "C", "D", "E", "F"
	};

	// カテゴリー差し替え用アトラス名
	private static readonly string[] m_CategorySpriteNames = new string[] {
		"Category_1_S", "Category_2_A", "Category_3_B", "Category_4_C",
		"Category_5_D", "Category_6_E", "Category_7_F",
	};

	/// <summary>
	/// Localization keys for the three leagues, indexed by league number minus one in
	/// GetReagueName.
	/// </summary>
	private static string[] m_LeagueKeyName = new string[]
	{
		"QUEST_LEAGUE_FIRST", "QUEST_LEAGUE_SECOND", "QUEST_LEAGUE_DEVELOPMENT"
	};

	// カテゴリー1～7に対する色を取得
	public static Color32 GetCategoryColor(int _category)
	{
		// Shifts to a zero-based row and clamps it to 0..6, so category 0 or below gets category
		// 1's colour and 9 gets category 7's; alpha is always opaque.
		int id = _category - 1;
		if (id < 0)
		{
			id = 0;
		}
		if (id >= MAX_CATEGORY_NUM)
		{
			id = MAX_CATEGORY_NUM - 1;
		}
		return new Color32((byte)m_Colors[id, 0], (byte)m_Colors[id, 1], (byte)m_Colors[id, 2], 255);
	}

	// カテゴリーコード: SABCDEFを取得
	public static string GetName(int _category, bool _isResult = false)
	{
		int id = _category - 1;
		if (id < 0)
		{
			id = 0;
		}
		if (id >= MAX_CATEGORY_NUM)
		{
			id = MAX_CATEGORY_NUM - 1;
		}

		Debug.Log("<color=red>カテゴリー名取得</color> category: " + _category + ", id: " + id);

		// With _isResult, the formatted category text is inserted once more into the ranking
		// message format; otherwise only the category format is applied.
		return _isResult ?
			string.Format(TextDataManagerBase<TextResources>.Change("QUEST_ANNOUNCEMENT_RANKING_MESSAGE"), string.Format(TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_USER_CATEGORY"), m_CategoryCharacters[id])) :
			string.Format(TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_USER_CATEGORY"), m_CategoryCharacters[id]);
	}

	// カテゴリアトラススプライト名を取得する
	public static string GetCategorySpriteName(int _category)
	{
		int id = _category - 1;
		if (id < 0)
		{
			id = 0;
		}
		if (id >= MAX_CATEGORY_NUM)
		{
			id = MAX_CATEGORY_NUM - 1;
		}
		return m_CategorySpriteNames[id];
	}

	public static string GetPhaseName(int curPhaseNumber)
	{
		// When there is no current championship, every caller gets an empty phase name.
		ChampionshipCurrentScheduleData schedule = Singleton<GameStateManager>.Instance.CurrentChampionship;
		if (schedule == null)
		{
			return string.Empty;
		}

		string phaseName = string.Format(TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_USER_PHASE"), curPhaseNumber);

		//  総フェイズ数を求める
		int phaseMaxCnt = schedule.phase_schedules.Count;

		// A single-phase schedule keeps the numbered name and never uses the last-phase text.
		if (phaseMaxCnt == 1) // フェイズ1のみの場合
		{
			return phaseName;
		}

		// 最終フェイズの判定
		if (phaseMaxCnt == curPhaseNumber)
		{
			// The final phase replaces the numbered name: with three phases, phase 3 gets the
			// last-phase text while phases 1 and 2 keep their numbers.
			phaseName = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_USER_LASTPHASE");
		}

		return phaseName;
	}

	public static string GetPhaseCategoryName(int _phase, int _category)
	{
		return GetPhaseName(_phase) + " " + GetName(_category);
	}

	public static string GetReagueName(int _reagueId, bool _isResult = false)
	{
		// League numbers clamp to 1..3 in the same way that categories clamp to 1..7.
		int id = _reagueId - 1;
		if (id < 0)
		{
			id = 0;
		}
		if (id >= MAX_REAGUE_NUM)
		{
			id = MAX_REAGUE_NUM - 1;
		}
		return _isResult ? string.Format(TextDataManagerBase<TextResources>.Change("QUEST_ANNOUNCEMENT_RANKING_MESSAGE"), TextDataManagerBase<TextResources>.Change(m_LeagueKeyName[id])) : TextDataManagerBase<TextResources>.Change(m_LeagueKeyName[id]);
	}
}
