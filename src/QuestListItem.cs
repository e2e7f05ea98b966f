/*
 * QuestListData carries one quest's row values. QuestListItem writes the name, cost, level, time,
 * logo, New and clear markers, and a striped background into a row, and on click reports the row
 * index through callBack.
 */
using UnityEngine;

public class QuestListData
{
	public int groupId;
	public int questId;
	public string logoId;
	public int questTeamId;
	public string name;
	public int buttleLv;
	public int time;
	public int first;
	public int complete;
	public bool special;
}

public class QuestListItem : MonoBehaviour
{

	[Header ("--- クエスト名 ---")]
	public UILabel m_QuestName;

	[Header ("--- チームロゴ ---")]
	public UISprite m_TeamLogo;

	[Header("--- Newアイコン ---")]
	public UISprite m_NewIcon;

	[Header("--- クリアラベル ---")]
	public UILabel m_ClearLabel;

	[Header ("--- バトルレベル ---")]
	public UILabel m_BattleLv;

	[Header ("--- コストラベル ---")]
	public UILabel m_Cost;

	[Header ("--- 残り時間 ---")]
	public UILabel m_Time;

	[Header ("--- BG ---")]
	public UISprite m_Bg;

	public delegate void ButtonCallBack( int _index );

	int m_Index;
	public ButtonCallBack callBack;

	void Start ()
	{}

	void Update ()
	{}

	public void setUpListData( QuestListData _data, int _index )
	{
		m_Index = _index;
		// The special flag picks the special quest tables for both the name and the cost. The cost
		// label is the cost text followed by match_point_cost, so a cost of 10 ends in "10".
		if( _data.special )
		{
			m_QuestName.text = DataBase.SpecialQuestNames.Change( _data.questId );
			m_Cost.text = DataBase.TextResources.Change("QUEST_CONSUME_GAME_COST") + DataBase.SpecialQuests.Get(_data.questId).match_point_cost.ToString();
		}
		else	
		{
			m_QuestName.text = DataBase.QuestNames.Change( _data.questId );
			m_Cost.text = DataBase.TextResources.Change("QUEST_CONSUME_GAME_COST") + DataBase.Quests.Get(_data.questId).match_point_cost.ToString();
		}
		m_BattleLv.text = _data.buttleLv.ToString();
		// Time is always shown with the hours format, and 0 gives a blank label.
		if( _data.time != 0 ){
			m_Time.text = string.Format( DataBase.TextResources.Change( "DELIVERYBOX_COUNT_HOURS" ), _data.time );
		}else{
			m_Time.text = " ";
		}
		m_TeamLogo.spriteName = _data.logoId;

		// Both markers are only switched on here, and values other than 1 leave them as the prefab
		// set them.
		if( _data.first == 1 )
		{
			m_NewIcon.gameObject.SetActive( true );
		}

		//重複ギフトProject用
		if( _data.complete == 1 )
		{
			m_ClearLabel.gameObject.SetActive( true );
		}

		// Even indexes use bg01 and odd indexes bg02, for both the sprite and the button's normal
		// state.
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
	}

	public void OnListButton()
	{
		if( callBack != null )
		{
			callBack( m_Index );
		}
	}
}
