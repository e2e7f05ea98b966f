/*
 * Fills a pooled row of the match-history list from a ChampionshipMatchData, hiding category,
 * rank, result and score when the data has none, and alternating the background by item index.
 * Update runs the visibility check only when moveCheck reports movement.
 */
using UnityEngine;
using DataBase;
using Network;

public class ScheduleMatchListItem : CListBaseObj {

	[SerializeField]
	private UILabel m_No;

	[SerializeField]
	private UILabel m_OwnerName;

	[SerializeField]
	private UILabel m_OwnerLv;

	[SerializeField]
	private UILabel m_Category;

	[SerializeField]
	private UILabel m_Rank;

	[SerializeField]
	private UILabel m_Result;

	[SerializeField]
	private UILabel m_Point;

	[SerializeField]
	private UISprite m_Logo;

	[SerializeField]
	private UISprite[] m_Bgs;

	void Start(){
		init ();
	}

	void Update(){
		if (moveCheck ()) {
			checkVisibilty();
		}
	}
	
	void OnDestroy(){
		kill ();
	}

	/// <summary>
	/// リストのデータをセットします。
	/// </summary>
	/// <param name="in_listOneData">In_list one data.</param>
	public override void setUpListData (object in_listOneData) 
	{
		if (in_listOneData == null) {
			Debug.Log("リストデータなし");
			return;
		}

		var data = in_listOneData as ChampionshipMatchData;

		// Shown number is 1-based: index 0 shows "1".
		m_No.text =  (itemDataIndex + 1).ToString();
		// All optional labels are re-enabled first, since a reused row may have hidden them for
		// earlier data.
		m_Category.gameObject.SetActive(true);
		m_Rank.gameObject.SetActive(true);
		m_Result.gameObject.SetActive(true);
		m_Point.gameObject.SetActive(true);

		m_OwnerName.text = data.nickname;
		m_OwnerLv.text = TextDataManagerBase<TextResources>.Change("COMMON_LV") + data.level.ToString();
		m_Logo.spriteName = ManagerBase<OriginalTeams, OriginalTeamData>.Get(data.original_team_id).team_logo_id;
		// Category is shown only when greater than zero, and rank only when non-zero.
		if (data.category > 0) {
			m_Category.text = CategoryUtility.GetName(data.category, false);
			m_Category.color = CategoryUtility.GetCategoryColor(data.category);
		} else {
			m_Category.gameObject.SetActive(false);
		}
        if (data.rank != 0) {
            m_Rank.text = data.rank.ToString() + TextDataManagerBase<TextResources>.Change("COMMON_PLACE");
		} else {
			m_Rank.gameObject.SetActive(false);
		}
		// Score text puts the opponent first, e.g. owner 3 and opponent 1 gives WIN with "1-3"; a
		// tie hides both result and score.
		if (data.owner_score > data.opponent_score) {
			m_Result.text = "WIN";
			m_Result.color = new Color32(219,0,57,255);
			m_Point.text = data.opponent_score.ToString() + "-" + data.owner_score.ToString();
		} else if (data.owner_score < data.opponent_score) {
			m_Result.text = "LOSE";
			m_Result.color = new Color32(58,169,178,255);
			m_Point.text = data.opponent_score.ToString() + "-" + data.owner_score.ToString();
		} else {
			m_Result.gameObject.SetActive(false);
			m_Point.gameObject.SetActive(false);
		}

		// Even indexes get Table_bg01 and odd ones Table_bg02 on every background sprite.
		if (itemDataIndex % 2 == 0) {
			foreach(UISprite bg in m_Bgs) {
				bg.spriteName = "Table_bg01";
			}
		} else {
			foreach(UISprite s in m_Bgs) {
				s.spriteName = "Table_bg02";
			}
		}
	}
}
