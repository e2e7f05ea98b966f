/*
 * Fills the league summary panel: the logo, the localized league name, monthly and weekly points
 * with a points suffix, and the user's rank out of the total.
 */
using UnityEngine;

public class QuestReagueInfo : MonoBehaviour {

	[HeaderAttribute("--- リーグ ---")]
	public UISprite m_ReagueLogo;
	public UILabel m_ReagueName;

	[HeaderAttribute("--- ポイント ---")]
	public UILabel m_MonthPoint;
	public UILabel m_WeekPoint;

	[HeaderAttribute("--- ランキング ---")]
	public UILabel m_Ranking;
	public UILabel m_RankingAll;
	public UILabel m_RankOut;

	/// <summary>
	/// 左上表示の列
	/// </summary>
	string[] m_LeagueName = new string[]{
		"Quest_01first",
		"Quest_02second",
		"Quest_03development"
	};

	/// <summary>
	/// 左上リーグ表示テキスト
	/// </summary>
	string[] m_LeagueKeyName = new string[]{
		"QUEST_LEAGUE_FIRST",
		"QUEST_LEAGUE_SECOND",
		"QUEST_LEAGUE_DEVELOPMENT",
	};

	/// <summary>
	/// Sets the reague info.
	/// </summary>
	/// <param name="_result">Result.</param>
	public void SetReagueInfo( Network.QuestUserResultData _result )
	{	
		// league_id is turned into an array index and clamped to 0 through 2; for example,
		// league_id 0 gives index 0 and 5 gives index 2.
		int index = _result.league_id - 1;

		if( index < 0 )
		{
			index = 0;
		}
		if( index > 2 )
		{
			index = 2;
		}

		// リーグの画像を変える
		m_ReagueLogo.spriteName = m_LeagueName[ index ];

		// リーグの名前をかえる
		m_ReagueName.text = DataBase.TextDataManagerBase < DataBase.TextResources > .Change( m_LeagueKeyName[ index ] );

		// 情報を表示する

		// 月間の点数
		m_MonthPoint.text = _result.monthly_score + DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "COMMON_POINTS_ENGLISH" );

		// 週間の点数
		m_WeekPoint.text = _result.weekly_score + DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "COMMON_POINTS_ENGLISH" );

		// ランキング
		if( _result.rank == 0 )
		{
			// A rank of 0 means unranked: the out-of-rank label is shown and both rank labels are
			// hidden. Otherwise, for example rank 12 of 340, the labels read 12 and /340, each
			// followed by the place text.
			m_RankOut.gameObject.SetActive( true );

			m_Ranking.gameObject.SetActive( false );

			m_RankingAll.gameObject.SetActive( false );
		}
		else
		{
			// 前の番号
			m_Ranking.text = _result.rank + DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "COMMON_PLACE" );
			
			// 後の番号
			m_RankingAll.text = "/" + _result.total + DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "COMMON_PLACE" );;
		}


	}
}
