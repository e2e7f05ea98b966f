/*
 * Fills one row of the ranking group list, built on CListBaseObj, which provides m_baseLabel and
 * itemDataIndex. Update rechecks visibility only when the panel has moved, and the other overrides
 * just call the base class. setUpListData takes a QuestRankGroupData. A name of "NULL" marks a
 * placeholder row with no player, which shows the empty marker or a border value instead. Ranks 1
 * to 3 are drawn as sprites and others as a label. m_GroupType decides the highlight colour and is
 * what a click reports.
 */
using UnityEngine;

public class QuestRankGroupListItem : CListBaseObj 
{
	public delegate void ButtonCallBack( int _index );

	/// <summary>
	/// Holds data.rankGroup. It is compared with 0 and with the QuestRankingModel.WindowListType
	/// values.
	/// </summary>
	int m_GroupType;

	public UILabel m_Header;
	public UILabel m_Lv;
	public UILabel m_Point;
	public UISprite m_TeamLogo;
	public UISprite m_Bg;
	public UISprite m_BgLight;
	public GameObject m_RankingButton;
	public GameObject m_Empty;
	//ランク用
	[Header ( "--- ランク値 ---" )]
	public UISprite m_RankSprite;
	public UILabel m_RankLabel;
	public UILabel m_RankLabelValue;

	public ButtonCallBack callBack;

	protected override void init()
	{
		base.init();
	}

	/// <summary>
	/// init runs in Start, before the first Update checks whether the panel moved.
	/// </summary>
	void Start () {
		init();
	}

	void Update () 
	{
		if( moveCheck() )
		{
			checkVisibilty();
		}
	}

	/// <summary>
	/// 画面外にいるかどうか
	/// </summary>
	protected override void checkVisibilty()
	{
		base.checkVisibilty();
	}

	/// <summary>
	/// 消す処理
	/// </summary>
	protected override void kill()
	{
		base.kill();
	}

	/// <summary>
	/// Destroying the row calls kill, which defers to the base class.
	/// </summary>
	void OnDestroy()
	{
		kill();
	}

	
	/// <summary>
	/// 画面内にあるかどうか
	/// </summary>
	public override bool verifyVisibility()
	{
		return base.verifyVisibility();
	}
	
	/// <summary>
	/// Panelが移動したか
	/// </summary>
	protected override bool moveCheck()
	{
		return base.moveCheck();
	}

	/// <summary>
	/// リストデータの反映をして更新
	/// </summary>
	public override void setUpListData( object in_listOneData )
	{
		// Null data returns at once and leaves the row as it was.
		if( in_listOneData == null )
		{
			return;
		}

		QuestRankGroupData data = (QuestRankGroupData)in_listOneData;

		m_Header.text = data.header;
		m_GroupType = data.rankGroup;
		m_Empty.SetActive( false );
		// The literal string "NULL" marks a rank slot with no player.
		if( data.name != "NULL" )
		{
			m_baseLabel.text = data.name;
			m_Lv.text = DataBase.TextResources.Change( "COMMON_LV" ) + data.lv;
			m_Point.text = data.point.ToString();
			m_TeamLogo.spriteName = DataBase.OriginalTeams.Get( data.teamId ).team_logo_id;
			SetDrowActive(true);
			SetRankingDraw( data );
		}
		else
		{
			SetDrowActive(false);
			// Group 0 shows only the empty marker. Upside and Downside show their border value
			// with the caption, or a blank value without the caption when the border is 0, plus
			// the empty marker. Other groups hide the value label.
			if(m_GroupType != 0)
			{
				m_RankSprite.gameObject.SetActive(false);
			}
			//ランクになければemptyの表示
			if(m_GroupType == 0)
			{
				m_Empty.SetActive( true );
			}
			else if(m_GroupType == (int)QuestRankingModel.WindowListType.Upside)
			{
				if(data.borderUp != 0)
				{
					m_RankLabelValue.gameObject.SetActive(true);
					m_RankLabel.gameObject.SetActive(true);
					m_RankLabelValue.text = data.borderUp.ToString();
				}
				else
				{
					m_RankLabelValue.gameObject.SetActive(true);
					m_RankLabel.gameObject.SetActive(false);
					m_RankLabelValue.text = " ";
				}
				m_Empty.SetActive(true);
				       
			}
			else if(m_GroupType == (int)QuestRankingModel.WindowListType.Downside)
			{
				if(data.borderDown != 0)
				{
					m_RankLabelValue.gameObject.SetActive(true);
					m_RankLabel.gameObject.SetActive(true);
					m_RankLabelValue.text = data.borderDown.ToString();
				}
				else
				{
					m_RankLabelValue.gameObject.SetActive(true);
					m_RankLabel.gameObject.SetActive(false);
					m_RankLabelValue.text = " ";
				}
				m_Empty.SetActive(true);
			}
			else
			{
				m_RankLabelValue.gameObject.SetActive(false);
				if(m_GroupType != 0)
				{
					m_RankLabel.gameObject.SetActive(false);
				}
			}
		}

		// itemDataIndex comes from the base class: even indexes use bg01 and odd indexes bg02.
		if( itemDataIndex % 2 == 0 )
		{
			m_Bg.spriteName = "Table_bg01";
		}
		else
		{
			m_Bg.spriteName = "Table_bg02";
		}

		// TopPlayer is gold, Upside and Downside are red, and OnMyself is blue. Any other group
		// type keeps the current colour.
		switch ((QuestRankingModel.WindowListType)m_GroupType)
		{
		case QuestRankingModel.WindowListType.TopPlayer:
			m_BgLight.color = new Color32(255,200,0,255);
			break;
		case QuestRankingModel.WindowListType.Upside:
		case QuestRankingModel.WindowListType.Downside:
			m_BgLight.color = new Color32(255,0,0,255);
			break;
		case QuestRankingModel.WindowListType.OnMyself:
			m_BgLight.color = new Color32(0,0,255,255);
			break;
		}
	}

	/// <summary>
	/// クリックイベントメソッド
	/// </summary>
	public void OnListButton()
	{
		if( callBack != null )
		{
			callBack( m_GroupType );
		}
	}

	/// <summary>
	/// ランキングを描画
	/// </summary>
	void SetRankingDraw( QuestRankGroupData _data )
	{			
		// The rank sprite and caption are turned on first, and the branches below turn off
		// whatever does not apply.
		m_RankSprite.gameObject.SetActive(true);
		m_RankLabel.gameObject.SetActive(true);

		// Ranks 1 to 3 use the sprites number_count_1 to number_count_3. For group 0 the sprite
		// stays active but its name is not changed.
		if( _data.rank > 0 && _data.rank < 4 )
		{
			m_RankLabelValue.gameObject.SetActive(false);
			if( m_GroupType != 0 )
			{
				m_RankSprite.spriteName = "number_count_"+ _data.rank;
			}
		}
		else
		{
			m_RankSprite.gameObject.SetActive(false);
			m_RankLabelValue.gameObject.SetActive(true);

			// With rank 0 or below, Upside and Downside rows show their border value and switch to
			// the empty layout, hiding the player widgets. Other rows show the out-of-rank text
			// and hide the caption and the ranking button.
			if( _data.rank <= 0 )
			{
				if( m_GroupType == (int)QuestRankingModel.WindowListType.Upside || m_GroupType == (int)QuestRankingModel.WindowListType.Downside )
				{
					if(m_GroupType == (int)QuestRankingModel.WindowListType.Upside)
					{
						m_RankLabelValue.text = _data.borderUp.ToString();
					}
					else if(m_GroupType == (int)QuestRankingModel.WindowListType.Downside)
					{
						m_RankLabelValue.text = _data.borderDown.ToString();
					}

					SetDrowActive(false);
					m_Empty.SetActive( true );
				}
				else
				{
					m_RankLabelValue.text = DataBase.TextResources.Change( "CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE" );
					m_RankLabel.gameObject.SetActive(false);
					m_RankingButton.SetActive(false);
				}
			}
			else
			{
				// Every branch shows the plain number, so rank 12 shows "12".
				if( m_GroupType == (int)QuestRankingModel.WindowListType.Upside )
				{
					m_RankLabelValue.text = _data.rank.ToString();
				}
				else if( m_GroupType == (int)QuestRankingModel.WindowListType.Downside )
				{
					m_RankLabelValue.text = _data.rank.ToString();
				}
				else
				{
					m_RankLabelValue.text = _data.rank.ToString();
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides the player name, team logo, level, points and ranking button together.
	/// </summary>
	private void SetDrowActive( bool _active)
	{
		m_baseLabel.gameObject.SetActive(_active);
		m_TeamLogo.gameObject.SetActive(_active);
		m_Lv.gameObject.SetActive(_active);
		m_Point.gameObject.SetActive(_active);
		m_TeamLogo.gameObject.SetActive(_active);
		m_RankingButton.SetActive(_active);
	}
}
