/*
 * One row of the championship ranking list. SetListData writes the opponent's name, level, record,
 * rank and team logo, and picks a striped background from the row index. OnListButton passes the
 * stored user ID to the callback.
 */
using UnityEngine;

public class RankingListItem : MonoBehaviour
{
	[HeaderAttribute("--- インデックス ---")]
	[SerializeField]
	private int m_Id;

	[HeaderAttribute("--- ユーザーID ---")]
	[SerializeField]
	private int m_UserId;

	[SerializeField]
	[HeaderAttribute("--- ラベル ---")]
	private UILabel m_OwnerName;

	[SerializeField]
	private UILabel m_Level;

	[SerializeField]
	private UILabel m_History;

	[SerializeField]
	private UILabel m_RankLabel;

	[HeaderAttribute("--- スプライト ---")]
	[SerializeField]
	private UISprite m_Logo;

	[SerializeField]
	private UISprite m_RankSprite;

	[SerializeField]
	private UISprite m_Bg;

	[SerializeField]
	private UISprite m_BgLight;

	public RankingList.ButtonCallBack callBack;//ボタン押下時のコールバック

	public int Id
	{
		get { return m_Id; }
		set { m_Id = value; }
	}

	/// <summary>
	/// リストアイテムに情報をセット
	/// </summary>
	/// <param name="_data">循環情報</param>
	public void SetListData( Network.OpponentUserData _data )
	{
		Network.OpponentUserData p = _data;

		//表示を戻しておく
		m_RankLabel.gameObject.SetActive( true );
		// The rank label and sprite are both switched on first, so hiding one of them below never
		// carries over from an earlier call.
		m_RankSprite.gameObject.SetActive( true );

		//ユーザーIDと名前を登録
		m_UserId = p.user_id;
		m_OwnerName.text = p.nickname;

		//レベルを登録
		m_Level.text = DataBase.TextDataManagerBase< DataBase.TextResources >.Change("COMMON_LV") + p.level;

		//戦歴と得失点
		m_History.text = PlayerDataUtility.GetRecordText( p.win, p.lose ) + " / " + PlayerDataUtility.GetWinningPercentageText( p.win, p.lose ) + " / " + PlayerDataUtility.GetPointDiffText( p.goal_diff );

		if( p.rank != 1 )//1位でないなら
		{
			// Only rank 1 keeps the background light; this method never switches it back on.
			m_BgLight.gameObject.SetActive( false );//ライトを消す
		}

		if( p.rank > 0 && p.rank < 4 ) //ランク下限上限内ならば
		{
			//順位バナーを表示
			m_RankLabel.gameObject.SetActive( false );
			m_RankSprite.spriteName = "number_count_" + p.rank;
			
		}
		else //ランク下限上限以外ならば
		{
			m_RankSprite.gameObject.SetActive( false );
			//順位を戻す
			if( p.rank <= 0 ) //ランク外ならば
			{
				m_RankLabel.text = DataBase.TextDataManagerBase< DataBase.TextResources >.Change( "CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE" );
			}
			else
			{
				m_RankLabel.text = p.rank.ToString();
			}
		}
		
		//背景の格納
		if( m_Id % 2 == 0 )
		{
			// Rows alternate by index, so Id must be set before this call: Id 0 gives Table_bg01
			// and Id 1 gives Table_bg02.
			m_Bg.spriteName = "Table_bg01";
		}
		else
		{
			m_Bg.spriteName = "Table_bg02";
		}
		//ロゴを登録
		m_Logo.spriteName = DataBase.OriginalTeams.Get( p.original_team_id ).team_logo_id;
	}

	/// <summary>
	/// リストアイテムのボタン押下時
	/// </summary>
	public void OnListButton()
	{
		if( callBack != null )
		{
			// The callback receives the user ID, not the row index held in Id.
			callBack( m_UserId );
		}
	}
}
