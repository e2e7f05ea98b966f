/*
 * Fills one ranking card from a RankingInfoData: title, player details, rank shown as a sprite or
 * a label, team logo and background light. When the data has no original team ID, the card takes
 * an empty look instead. OnClickCircleButton forwards a tap to the Callback delegate when one is
 * set.
 */
using UnityEngine;

public class RankingInfoSet : MonoBehaviour
{
	[SerializeField]
	UILabel m_Title;

	[SerializeField]
	UILabel m_NickName;

	[SerializeField]
	UILabel m_Level;

	[SerializeField]
	UILabel m_History;

	[SerializeField]
	UILabel m_RankLabel;

	[SerializeField]
	UISprite m_Logo;

	[SerializeField]
	UISprite m_RankSprite;

	[SerializeField]
	UISprite m_Bg;

	[SerializeField]
	UISprite m_BgLight;

	[SerializeField]
	GameObject m_RankingButton;

	[SerializeField]
	UILabel m_PlaceLabel;

	[SerializeField]
	UILabel m_EmptyLabel;

	public delegate void ButtonCallback();

	public ButtonCallback Callback;


	/// <summary>
	/// ランキング情報セット用<サークルボタン用コールバック
	/// </summary>
	public void OnClickCircleButton()
	{
		if ( Callback != null )
		{
			Callback();
		}
	}

	/// <summary>
	/// ランキング情報セット用<情報登録
	/// </summary>
	/// <param name="_data"></param>
	public void SetRankingInfo( RankingInfoData _data, bool _isButton, bool _isBorder = false )
	{
		m_Title.text = _data.title;

		//体裁名をランキングカード情報に格納するのはおかしいと思われるかもしれないが
		//元チームIDが0ならば情報がないものとし空欄を書く
		if( _data.originalTeamId != 0 )
		{
			// An original team ID of 0 marks a card with no entry, which the else branch handles.
			m_NickName.gameObject.SetActive( true );
			m_Level.gameObject.SetActive( true );
			m_History.gameObject.SetActive( true );
			m_Logo.gameObject.SetActive( true );
			m_NickName.text = _data.nickName;
			
			m_Level.text = DataBase.TextDataManagerBase< DataBase.TextResources >.Change("COMMON_LV") + _data.level;
			
			m_History.text = PlayerDataUtility.GetRecordText( _data.win, _data.lose ) + " / " + PlayerDataUtility.GetWinningPercentageText( _data.win, _data.lose ) + " / " + PlayerDataUtility.GetPointDiffText( _data.goalDiff );
			m_EmptyLabel.gameObject.SetActive(false);
			// Ranks 1 to 3 use a sprite named from the rank, so rank 2 gives number_count_2; for
			// rankType 0 the sprite keeps the name it already has.
			if( _data.ranking > 0 && _data.ranking < 4 ) //ランク下限上限内ならば
			{
				m_RankLabel.gameObject.SetActive( false );
				m_RankSprite.gameObject.SetActive( true );
				m_PlaceLabel.gameObject.SetActive( true );
				if( _data.rankType != 0 ) //AS以外ならば
				{
					m_RankSprite.spriteName = "number_count_" + _data.ranking;
				}
			}
			else //ランク下限上限以外ならば
			{
				m_RankSprite.gameObject.SetActive( false );
				m_RankLabel.gameObject.SetActive( true );
				// A rank of 0 or below is outside the ranking: border cards get a single space
				// instead of the out-of-rank text, and the place label is hidden. Ranks of 4 and
				// up are written as a number with the place label shown.
				if( _data.ranking <= 0 ) //ランク外ならば
				{
					//ボーダーラインはスペースで
					if(_isBorder)
					{
						m_RankLabel.text = " ";
					}
					else
					{
						m_RankLabel.text = DataBase.TextDataManagerBase< DataBase.TextResources >.Change( "CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE" );
					}
					m_PlaceLabel.gameObject.SetActive( false );
				}
				else
				{
					m_RankLabel.text = _data.ranking.ToString();
					m_PlaceLabel.gameObject.SetActive( true );
				}
			}
			
			m_Logo.spriteName = DataBase.OriginalTeams.Get( _data.originalTeamId ).team_logo_id;
			
			// ボタンを使用しないスタイルが指定された場合
			if( ! _isButton )
			{
				// A false _isButton only hides the button; a true value leaves the button in
				// whatever state it already has.
				m_RankingButton.SetActive( false );
			}
		}
		else//情報がない場合空欄にする
		{
			m_NickName.gameObject.SetActive( false );
			m_Level.gameObject.SetActive( false );
			m_History.gameObject.SetActive( false );

			m_RankLabel.gameObject.SetActive( false );
			// For rankType 0, the rank sprite and place label are left as they are on an empty
			// card.
			if( _data.rankType != 0 )
			{
				m_RankSprite.gameObject.SetActive( false );
			}
			if( _data.rankType != 0 )
			{
				m_PlaceLabel.gameObject.SetActive( false );
			}
			m_Logo.gameObject.SetActive( false );
			m_RankingButton.SetActive( false );

			m_EmptyLabel.gameObject.SetActive(true);
		}

		//ランクによって背景ライトを変更する
		m_BgLight.spriteName = _data.bglightName;
		// The light sprite and colour come from the data in both branches, including empty cards.
		m_BgLight.color = _data.lightColor;
	}
}
