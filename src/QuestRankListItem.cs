/*
 * Fills one player row of a quest ranking from QuestRankingData, including the name, level, score,
 * team logo, rank display and striped background. On click it reports the row's user id through
 * RankingList.ButtonCallBack.
 */
using UnityEngine;
using Network;

public class QuestRankListItem : MonoBehaviour {

	[Header ( "--- ユーザーID ---" )][SerializeField]int m_UserId;

	public int m_Id;
	public UILabel m_OwnerName;
	public UILabel m_Lv;
	public UILabel m_Point;
	public UISprite m_TeamLogo;
	public UISprite m_Bg;
	public UISprite m_BgLight;
	//ランク用
	[Header ( "--- ランク値 ---" )]
	public UISprite m_RankSprite;
	public UILabel m_RankLabel;
	public UILabel m_RankLabelValue;

	public RankingList.ButtonCallBack callBack;

	void Start () {

	}

	void Update () {

	}

	/// <summary>
	/// リストデータの反映をして更新
	/// </summary>
	public void SetUpListData( QuestRankingData _data )
	{
		m_UserId = _data.user_id;
		m_OwnerName.text = _data.nickname;
		m_Lv.text = DataBase.TextResources.Change( "COMMON_LV" ) + _data.level;
		m_Point.text = _data.score.ToString();
		m_TeamLogo.spriteName = DataBase.OriginalTeams.Get( _data.original_team_id ).team_logo_id;
		m_RankSprite.gameObject.SetActive(true);
		m_RankLabelValue.gameObject.SetActive(true);
		// The highlight is hidden for any rank other than 1 and is never turned back on here, so a
		// rank-1 row relies on its prefab state.
		if(_data.rank !=1)
		{
			m_BgLight.gameObject.SetActive(false);
		}

		// Ranks 1 to 3 use the number_count sprites. Rank 0 or below shows the out-of-rank text
		// without the caption, and any other rank shows its number, so 7 shows "7".
		if( _data.rank > 0 && _data.rank < 4 )
		{
			m_RankLabelValue.gameObject.SetActive(false);
			m_RankSprite.spriteName = "number_count_" + _data.rank;
		}
		else
		{
			m_RankSprite.gameObject.SetActive(false);
			if( _data.rank <= 0 )
			{
				m_RankLabelValue.text = DataBase.TextResources.Change( "CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE" );
				m_RankLabel.gameObject.SetActive( false );
			}
			else
			{
				m_RankLabelValue.text = _data.rank.ToString();
			}
		}

		// The stripe follows m_Id, a public field not assigned in this class, rather than the
		// rank.
		if( m_Id % 2 == 0 )
		{
			m_Bg.spriteName = "Table_bg01";
		}
		else
		{
			m_Bg.spriteName = "Table_bg02";
		}
	}
	
	/// <summary>
	/// クリックイベントメソッド
	/// </summary>
	public void OnListButton()
	{
		// Reports the user id stored by SetUpListData, not the row index.
		if( callBack != null )
		{
			callBack( m_UserId );
		}
	}
}
