/*
 * Shows the ranking reward screen for a quest league. InitRankingAward asks m_RightMoveObj to
 * bring this object in and m_TopMoveObj to swap in the award top set. SetRankingAward, run as the
 * move's callback, stores both schedules, turns league_id into LeagueType, writes the period label
 * and loads the reward list. isWeekly chooses which schedule supplies the dates and rewards, so
 * the matching schedule must be given. The league button cycles leagues like the ranking screen
 * and redraws after another move of this object.
 */
using UnityEngine;

public class QuestRankingAward : MonoBehaviour {

	/// <summary>
	/// リーグタイプ
	/// </summary>
	enum LeagueType{	
		/// <summary>
		/// Each value is league_id minus one, as used in SetRankingAward and in the monthly award
		/// lookup.
		/// </summary>
		NBA1st,
		NBA2st,
		Develop
	}

	[SerializeField]
	[HeaderAttribute("--- 現在の選択リーグ ---")]
	LeagueType m_LeagueType;

	/// <summary>
	/// Locks the league button from a press until the move started by that press runs its callback.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("--- リーグボタンを押せるかどうか ---")]
	bool m_isLeague;

	[HeaderAttribute("--- 移動OBJ ---")]
	public QuestMoveUi m_RightMoveObj;
	public QuestMoveUi m_TopMoveObj;

	[HeaderAttribute("--- ランキング褒賞のTop表示Set ---")]
	public GameObject m_AwardTopSet;

	[HeaderAttribute("--- リーグ情報 ---")]
	public UILabel m_LeagueName;
	public UISprite m_LeagueIcon;

	[HeaderAttribute("--- リーグボタン ---")]
	public GameObject m_LeagueButton;
	public UILabel m_LeagueButtonName;
	public UISprite m_LeagueButtonIcon;

	[HeaderAttribute("--- 日時 ---")]
	public UILabel m_DayTime;

	[SerializeField]
	RewardList rewardList;

	Network.QuestMonthlyScheduleData monthlyData;

	Network.QuestWeeklyScheduleData weeklydata;
	/// <summary>
	/// 週間か月間か
	/// </summary>
	public bool isWeekly { get; set; }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// ランキング報酬決定の画面を設定
	/// </summary>
	public void InitRankingAward( Network.QuestMonthlyScheduleData _monthlyData , Network.QuestWeeklyScheduleData _weeklyData , int _league_id  )
	{
		// SetRankingAward is handed to the move as a callback instead of running right away.
		m_RightMoveObj.Change( this.gameObject, ()=>{
			SetRankingAward( _monthlyData , _weeklyData , _league_id );
		});

		m_TopMoveObj.Change( m_AwardTopSet );
	}

	/// <summary>
	/// ランキング報酬決定の画面を設定
	/// </summary>
	void SetRankingAward( Network.QuestMonthlyScheduleData _monthlyData , Network.QuestWeeklyScheduleData _weeklyData , int _league_id )
	{
		this.gameObject.SetActive( true );
		
		monthlyData = _monthlyData;

		weeklydata = _weeklyData;

		// league_id 1 gives NBA1st, 2 gives NBA2st and 3 gives Develop.
		m_LeagueType = (LeagueType)( _league_id - 1 );

		SetDate();
		
		InitRankingAwardData();

		SetReagueInfo( m_LeagueType );
	}

	/// <summary>
	/// リーグ情報を設定
	/// </summary>
	void SetReagueInfo( LeagueType _type )
	{
		string strLeagueIcon = string.Empty;
		string strLeagueName = string.Empty;
		string strLeagueButtonIcon = string.Empty;
		string strLeagueButtonName = string.Empty;
		
		// As on the ranking screen, the button shows the league that a press switches to: NBA1st
		// offers Develop, NBA2st offers NBA1st and Develop offers NBA2st.
		switch(_type)
		{
			// 一軍なら1ボタン二軍なら2ボタン
		case LeagueType.NBA1st:
			
			// 0 = "Quest_01first :: クエスト_1軍
			strLeagueIcon = "Quest_01first";
			
			// 0 = "QUEST_LEAGUE_FIRST :: 1軍ランキング";
			strLeagueName = 		DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "QUEST_LEAGUE_FIRST" );
			
			// 0 = "Quest_03development :: クエスト_育成リーグ";
			strLeagueButtonIcon = "Quest_03development";
			
			// 0 = "QUEST_LEAGUE_DEVELOPMENT :: 育成リーグランキング"
			strLeagueButtonName =  DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "QUEST_LEAGUE_DEVELOPMENT" );
			break;
			
		case LeagueType.NBA2st:
			
			// 0 = "Quest_02second :: クエスト_2軍
			strLeagueIcon = "Quest_02second";
			
			// 0 = "QUEST_LEAGUE_SECOND :: 2軍ランキング";
			strLeagueName = DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "QUEST_LEAGUE_SECOND" );
			
			// 0 = "Quest_01first :: クエスト_1軍"
			strLeagueButtonIcon = "Quest_01first";
			
			// 1 = "QUEST_LEAGUE_FIRST :: 1軍ランキング_"
			strLeagueButtonName = DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "QUEST_LEAGUE_FIRST" );
			break;
			
		case LeagueType.Develop:
			
			// 0 = "Quest_03development :: クエスト_育成リーグ"
			strLeagueIcon = "Quest_03development";
			
			// 0 = "QUEST_LEAGUE_DEVELOPMENT :: 育成リーグランキング"
			strLeagueName = DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "QUEST_LEAGUE_DEVELOPMENT" );
			
			// 0 = "Quest_02second :: クエスト_2軍
			strLeagueButtonIcon = "Quest_02second";
			
			// 0 = "QUEST_LEAGUE_SECOND :: 2軍ランキング";
			strLeagueButtonName = DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "QUEST_LEAGUE_SECOND" );
			break;
		}
		
		m_LeagueIcon.spriteName = strLeagueIcon;
		
		m_LeagueName.text = strLeagueName;
		
		m_LeagueButtonIcon.spriteName = strLeagueButtonIcon;
		
		m_LeagueButtonName.text = strLeagueButtonName;
	}

	/// <summary>
	/// 内省するデータを取得し格納
	/// </summary>
	void InitRankingAwardData()
	{
		SetDate();
		
		// Weekly rewards are looked up by schedule id only, so a league switch changes only the
		// labels. Monthly rewards also take the league, converted back to league_id; for example,
		// Develop (2) becomes 3.
		if(isWeekly) {
			rewardList.InitRewardList( DataBase.QuestWeeklyAwards.GetRewardListData( weeklydata.quest_weekly_schedule_id ));
		} else {
			rewardList.InitRewardList( DataBase.QuestMonthlyAwards.GetRewardListData( monthlyData.quest_monthly_schedule_id , (int)m_LeagueType + 1 ) );
		}
	}
	void SetDate() {
		System.DateTime startTime;
		System.DateTime endTime;

		// 時間を変更
		if( isWeekly ) {
			// The schedule's start_at and end_at are turned into DateTime values by
			// Utility.ToDateTime.
			startTime = Utility.ToDateTime(weeklydata.start_at);
			endTime = Utility.ToDateTime(weeklydata.end_at);
		} else {
			startTime = Utility.ToDateTime(monthlyData.start_at);
			endTime = Utility.ToDateTime(monthlyData.end_at);
		}
		
		// The label is the period text followed by the start and end dates, each formatted with
		// the localized date pattern and joined by a tilde.
		m_DayTime.text = DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "COMMON_PERIOD_COVERED" )
			 + startTime.ToString( DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "COMMON_DATE_INDICATION"  )) + " ~ " + endTime.ToString( DataBase.TextDataManagerBase < DataBase.TextResources > .Change( "COMMON_DATE_INDICATION" ) );
	}
	/// <summary>
	/// リーグボタンを押したときの処理
	/// </summary>
	public void OnCleckLeagueButton()
	{
		//- 押したかどうかを判定する -
		if( m_isLeague )
			return;
		
		// Uses the same order as the ranking screen: NBA1st to Develop, Develop to NBA2st and
		// NBA2st to NBA1st.
		m_isLeague = true;
		
		//- 現在のリーグから見て次のリーグを決める -
		switch( m_LeagueType )
		{
		case LeagueType.NBA1st:
			
			m_LeagueType = LeagueType.Develop;
			break;
			
		case LeagueType.NBA2st:
			
			m_LeagueType = LeagueType.NBA1st;
			break;
			
		case LeagueType.Develop:
			
			m_LeagueType = LeagueType.NBA2st;
			break;
		}
		
		
		//-- リーグ情報を消していく --
		
		// 0 = "QuestRanKingPage_Icon :: リーグアイコン"
		m_LeagueIcon.GetComponent< TweenAlpha >().PlayForward();
		
		// 0 = "2ndLeague_ttl10 :: リーグ名"
		m_LeagueName.GetComponent< TweenAlpha >().PlayForward();
		
		// 0 = "QuestRanKingPage_Icon :: ボタンリーグアイコン"
		m_LeagueButtonIcon.GetComponent< TweenAlpha >().PlayForward();
		
		// 0 = "2ndLeague_ttl10 :: ボタンリーグ名"
		m_LeagueButtonName.GetComponent< TweenAlpha >().PlayForward();

		// The labels fade out first. The move's callback then applies the new league's labels and
		// rewards, fades them back in, and only then unlocks the button.
		m_RightMoveObj.Change( this.gameObject, ()=>{
			
			//- リーグ情報を変更する -
			SetReagueInfo( m_LeagueType );
			
			InitRankingAwardData();
			//-- リーグ情報を表示していく --
			
			// 0 = "QuestRanKingPage_Icon :: リーグアイコン"
			m_LeagueIcon.GetComponent< TweenAlpha >().PlayReverse();
			
			// 0 = "2ndLeague_ttl10 :: リーグ名"
			m_LeagueName.GetComponent< TweenAlpha >().PlayReverse();
			
			// 0 = "QuestRanKingPage_Icon :: ボタンリーグアイコン"
			m_LeagueButtonIcon.GetComponent< TweenAlpha >().PlayReverse();
			
			// 0 = "2ndLeague_ttl10 :: ボタンリーグ名"
			m_LeagueButtonName.GetComponent< TweenAlpha >().PlayReverse();
			
			
			m_isLeague = false;

		});
	}

	/// <summary>
	/// Sends the right area to _questGroup and the top area to _topSet. _callback, if given, runs
	/// from the right-area move's callback.
	/// </summary>
	public void AwardToQuestTop( GameObject _questGroup , GameObject _topSet , System.Action _callback = null )
	{
		m_RightMoveObj.Change( _questGroup ,()=>{

			if( _callback != null )
				_callback();

		} );

		m_TopMoveObj.Change( _topSet );
	}
}
