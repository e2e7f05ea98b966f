using UnityEngine;
/// <summary>
/// ランキングで表示するユーザー情報
/// </summary>
public struct RankingInfoData
{
	/// <summary>
	/// rankType says which ranking this row belongs to.
	/// </summary>
	public	int			rankType;			// どのランキング情報か
	public	string		title;				// ユーザーの称号
	public	string		nickName;			// ユーザーの表示名
	public	int			level;				// メンバーリストの最高レベル
	public	int			win;				// 勝利数
	public	int			lose;				// 敗北数
	public	int			goalDiff;			// 得失点差
	public 	int			ranking;			// 順位
	public	int			originalTeamId;		// チームID
	public	string		bglightName;		// 背景エフェクト
	/// <summary>
	/// lightColor is a Color32, so each channel runs from 0 to 255.
	/// </summary>
	public	Color32		lightColor;			// エフェクトの文字色
}
