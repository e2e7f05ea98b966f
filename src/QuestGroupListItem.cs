/*
 * QuestGroupListData carries one quest group's row values. QuestGroupListItem writes those values
 * into a row's labels and sprites, and on click reports the row index and group id through
 * callBack. The special flag switches every lookup to the special quest tables: the group name,
 * the time label and the first award shown. A completed group shows a clear label instead of its
 * reward.
 */
using UnityEngine;
using DataBase;

public class QuestGroupListData
{
	/// <summary>
	/// Picks the unit of the remaining-time label. Only special groups use it, and it defaults to
	/// Minutes.
	/// </summary>
	public enum TimeType
	{
		Days = 0,
		Hours,
		Minutes,
	}

	public int id;
	public string logoId;
	public string name;
	public int buttleLv;
	public int time;
	public TimeType timeType = TimeType.Minutes;
	/// <summary>
	/// first and complete act as flags: only the value 1 turns on the New icon or the clear state.
	/// </summary>
	public int first;
	public int complete;
	public bool special;
}

public class QuestGroupListItem : MonoBehaviour
{

	[Header ("--- クエスト名 ---")]
	public UILabel m_GroupName;
	[SerializeField]
	[Header ("--- グループID ---")]
	int m_GroupId;

	[Header ("--- 褒賞テクスチャ ---")]
	public UITexture m_BonusTex;

	[Header ("--- チームロゴ ---")]
	public UISprite m_TeamLogo;

	[Header ("--- 褒賞アイコン ---")]
	public UITexture m_RewordIcon;

	[Header ("--- バトルレベル ---")]
	public UILabel m_BattleLv;

	[Header ("--- 残り時間 ---")]
	public UILabel m_Time;

	[Header ("--- BG ---")]
	public UISprite m_Bg;

	[Header("--- NewIcon ---")]
	public UISprite m_NewIcon;

	[Header("--- ClearLabel ---")]
	public UILabel m_ClearLabel;

	[Header("--- BounsTextureSprite ---")]
	public UISprite m_BounsTextureSprite;

	/// <summary>
	/// Receives the row index and the group id stored on the row.
	/// </summary>
	public delegate void ButtonCallBack( int _index, int _groupId );

	int m_Index;
	public ButtonCallBack callBack;

	void Start ()
	{}

	void Update ()
	{}

	/// <summary>
	/// リストデータの反映をして更新
	/// </summary>
	public void setUpListData( QuestGroupListData _data, int _index )
	{
		m_Index = _index;
		m_GroupId = _data.id;
		if( _data.special )
		{
			m_GroupName.text = SpecialQuestGroupNames.Change( _data.id );
		}
		else
		{
			m_GroupName.text = QuestGroupNames.Change( _data.id );
		}
		m_BattleLv.text = _data.buttleLv.ToString();

		//スペシャルクエストのみの処理
		if(_data.special)
		{
			// Only special groups show a time, and normal groups get a single space. For example,
			// Hours with a time of 5 formats the hours text with 5.
			switch(_data.timeType)
			{
				case QuestGroupListData.TimeType.Days:
					m_Time.text = string.Format( TextResources.Change( "DELIVERYBOX_COUNT_DAYS" ), _data.time );
					break;

				case QuestGroupListData.TimeType.Hours:
					m_Time.text = string.Format( TextResources.Change( "DELIVERYBOX_COUNT_HOURS" ), _data.time );
					break;

				case QuestGroupListData.TimeType.Minutes:
					m_Time.text = string.Format( TextResources.Change( "COMMON_COUNT_MINUTE" ), _data.time);
					break;

				default:
					break;
			}
		}
		else
		{
			m_Time.text = " ";
		}

		m_TeamLogo.spriteName = _data.logoId;

		// The New icon is only ever switched on here. Any value other than 1 leaves it as the
		// prefab set it.
		if( _data.first == 1 )
		{
			m_NewIcon.gameObject.SetActive( true );
		}

		// Even rows use bg01 and odd rows bg02. The button's normalSprite is set to match, so the
		// stripe is kept after the button changes state.
		if( m_Index % 2 == 0 )
		{
			m_Bg.spriteName = "Table_bg01";
			GetComponent<UIButton>().normalSprite = "Table_bg01";
		}
		else
		{
			m_Bg.spriteName = "Table_bg02";
			GetComponent<UIButton>().normalSprite = "Table_bg02";
		}

		//重複ギフトProject用
		if( _data.complete == 1 )
		{
			m_ClearLabel.gameObject.SetActive( true );
			m_BounsTextureSprite.enabled = false;
			m_RewordIcon.enabled = false;
			return;
		}
		else
		{
			m_BounsTextureSprite.enabled = true;
			m_RewordIcon.enabled = true;
		}

		// The row shows the group's first award. A player takes priority and is drawn with the
		// player's own original team id, and otherwise an item icon is used. A missing award
		// leaves the reward visuals as the prefab had them.
		if( _data.special )
		{
			SpecialQuestGroupAwardsData _specialQuestGroupData = SpecialQuestGroupAwards.GetFirstAwardData(_data.id);

			if(_specialQuestGroupData != null)
			{
				if( _specialQuestGroupData.player_id != 0 )
				{
					m_BonusTex.mainTexture = TextureManager.GetFaceTexture( _specialQuestGroupData.player_id, Players.Get( _specialQuestGroupData.player_id ).original_team_id, true, false, false, true, 256, 256, null, TextureManager.TextureType.Face );
				}
				else if( _specialQuestGroupData.item_id != 0 )
				{
					Debug.Log( Items.Get( _specialQuestGroupData.item_id ).icon );
					ItemUtility.UpdateItemIcon(m_RewordIcon, Items.Get( _specialQuestGroupData.item_id ).icon );
				}
			}
		}
		else
		{
			QuestGroupAwardsData _questGroupData = QuestGroupAwards.GetFirstAwardData(_data.id);

			if(_questGroupData != null)
			{
				if( _questGroupData.player_id != 0 )
				{
					m_BonusTex.mainTexture = TextureManager.GetFaceTexture( _questGroupData.player_id, Players.Get( _questGroupData.player_id ).original_team_id, true, false, false, true, 256, 256, null, TextureManager.TextureType.Face );
					Debug.Log( "MakingFaceTexture:" + Players.Get( _questGroupData.player_id ).name );
				}
				else if( _questGroupData.item_id != 0 )
				{
					Debug.Log( "MakingFaceTexture:" + Items.Get( _questGroupData.item_id ).icon );
					ItemUtility.UpdateItemIcon(m_RewordIcon, Items.Get( _questGroupData.item_id ).icon );
				}
			}
		}

	}

	/// <summary>
	/// クリックイベントメソッド
	/// </summary>
	public void OnListButton()
	{
		// With no callback assigned, a click does nothing.
		if( callBack != null )
		{
			callBack( m_Index, m_GroupId );
		}
	}
}
