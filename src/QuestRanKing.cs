/*
 * Runs the quest ranking screen. InitRankingGroup places the left, right and rank-list panels one
 * view-width off screen, records the user's result, sets the league from league_id and requests
 * rankings. GetRankingInfoCallback stores every league's top-10 lists, border lists, border ranks
 * and user rankings, then builds the group summary rows for the current league and slides the side
 * panels in. The group, detail, back and league buttons change m_RankMenu (Top, Ranking, Owner)
 * and start tweens, and the MoveEnd methods read m_RankMenu and m_isMove to choose the next step.
 * All lists stay cached, so a league switch rebuilds rows without a new request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestRanKing : MonoBehaviour {

	[HeaderAttribute("--- ルート ---")]
	public GameObject m_QuestUiRoot;

	[HeaderAttribute("--- SceneState ---")]
	public QuestScene m_QuestScene;

	/// <summary>
	/// リーグタイプ
	/// </summary>
	public enum LeagueType
	{	
		/// <summary>
		/// Each value is league_id minus one: league 1 is NBA1st, 2 is NBA2st and 3 is Develop.
		/// InitRankingGroup casts this way, and InitRankGroupData compares this way.
		/// </summary>
		NBA1st,
		NBA2st,
		Develop
	}

	/// <summary>
	/// ランキンググループ
	/// </summary>
	public enum RankGroup
	{
		/// <summary>
		/// The indices match m_HeaderName and the int rankGroup written into each summary row.
		/// OnRankingButtonCallback casts a group item's index straight to this enum.
		/// </summary>
		Top10,
		ProBorder,
		DownBorder,
		MyTeam
	}

	/// <summary>
	/// ランキング表示タイプ
	/// </summary>
	enum RankMenu
	{
		/// <summary>
		/// Top shows the group summary, Ranking shows a full list and Owner shows one user's
		/// details. The MoveEnd methods and the back handlers branch on this value.
		/// </summary>
		Top,
		Ranking,
		Owner,
	}

	[SerializeField]
	[HeaderAttribute("--- 現在のランキング表示タイプ ---")]
	RankMenu m_RankMenu;

	[HeaderAttribute("--- 現在の選択リーグ ---")]
	public LeagueType m_LeagueType;

	[HeaderAttribute("--- 現在のランキンググループタイプ ---")]
	public RankGroup m_RankType;

	/// <summary>
	/// Set while a league switch is animating, so extra presses are ignored. MoveEndOutGroupList
	/// clears it once the refreshed group list has finished coming back.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("--- リーグボタンを押せるかどうか ---")]
	bool m_isLeague;

	/// <summary>
	/// True from a league press until the group rows are rebuilt. It tells MoveEndOutGroupList
	/// whether the list went out to be refilled or has just returned.
	/// </summary>
	[HeaderAttribute("--- グループリストの移動ステータス ---")]
	[SerializeField]
	bool m_isMove;

	[HeaderAttribute("--- リーグ情報 ---")]
	public UISprite m_LeagueIcon;
	public UILabel m_LeagueName;

	[HeaderAttribute("--- ボタン情報 ---")]
	public GameObject m_LeagueButton;
	public UISprite m_ButtonLeagueIcon;
	public UILabel m_ButtonLeagueName;

	[HeaderAttribute("--- ランキング左右のセット ---")]
	public TweenPosition m_LeftSet;
	public TweenPosition m_RightSet;
	public TweenPosition m_GroupList;
	public TweenPosition m_RankListSet;

	[HeaderAttribute("--- ランキングリスト関連 ---")]
	public UILabel m_HeadName;
	public CListPoolCreator m_RankGroupList;

	[HeaderAttribute("--- ランキングリスト ---")]
	public RankingList m_RankingList;

	[HeaderAttribute("--- オーナー情報関連 ---")]
	public GameObject m_OwnerRoot;
	public QuestRankingOwnerInfo m_OwnerInfo;

	//ランキング表示の列データ;
	string[] m_HeaderName = new string[]{
		"CHAMPIONSHIP_RANKING_TOP_TEN_LIST",
		"COMMON_BORDER_UPGRADING",
		"COMMON_BORDER_DOWNGRADING",
		"CHAMPIONSHIP_RANKING_MY_TEAM_LIST"
	};

	//--- ランキング情報 ---

	public List<QuestRankGroupData> m_RankGroupData = new List<QuestRankGroupData>();
	public List<QuestRankListData> m_RankListData = new List<QuestRankListData>();

	//--- ランキング取得前データ ---

	List< Network.QuestRankingData > m_League1Top10;
	List< Network.QuestRankingData > m_League2Top10;
	List< Network.QuestRankingData > m_League3Top10;

	/// <summary>
	/// A border list exists only where the league has that border: league 1 has a downgrade border,
	/// league 2 has both, and league 3 has an upgrade border.
	/// </summary>
	List< Network.QuestRankingData > m_League1Border;
	List< Network.QuestRankingData > m_League2BorderUp;
	List< Network.QuestRankingData > m_League2BorderDown;
	List< Network.QuestRankingData > m_League3Border;

	/// <summary>
	/// These border ranks become the rank shown on a border summary row through SetGroupData.
	/// </summary>
	public int m_League1BorderRank;
	public int m_League2BorderUpRank;
	public int m_League2BorderDownRank;
	public int m_League3BorderRank;

	List< Network.QuestRankingData > m_UserRankings;

	/// <summary>
	/// The single user at each border, shown as the face of that border's summary row.
	/// </summary>
	Network.QuestRankingData m_League1BorderUser;
	Network.QuestRankingData m_League2BorderUpUser;
	Network.QuestRankingData m_League2BorderDownUser;	
	Network.QuestRankingData m_League3BorderUser;

	Network.QuestUserResultData m_UesrResult;

	//--- 初期化 ---

	void Awake()
	{
	}
		

	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// グーループリスト作成
	/// </summary>
	public void InitRankingGroup( Network.QuestUserResultData _result )
	{
		gameObject.SetActive( true );
		// Using the root panel's width as the offset puts each panel exactly one screen outside.
		// For example, a width of 1136 puts the left set at x = -1136 and the right set at 1136.
		float outRange = m_QuestUiRoot.GetComponent< UIPanel >().GetViewSize().x;

		// 左右外に設定をしておく
		m_LeftSet.transform.localPosition = new Vector3( -outRange , 0 , 0 );
		// Recording the off-screen spot as the tween start makes the later PlayForward slide in
		// from there.
		m_LeftSet.SetStartToCurrentValue();

		m_RightSet.transform.localPosition = new Vector3( outRange , 0 , 0 );
		m_RightSet.SetStartToCurrentValue();

		// Only the end point is set here: PlayForward sends the group list off to the right, and
		// PlayReverse brings it back.
		m_GroupList.to = new Vector3(outRange , 0 , 0 );

		m_RankListSet.transform.localPosition = new Vector3 ( outRange , 0 , 0 );
		m_RankListSet.SetStartToCurrentValue();

		m_UesrResult = _result;

		// This must be set before the response is handled, because the callback builds rows for
		// m_LeagueType.
		m_LeagueType = (LeagueType)( _result.league_id - 1 );

		GetRankingInfo();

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

		// The button always shows the league that a press switches to, matching the cycle in
		// OnCleckLeagueButton: NBA1st offers Develop, NBA2st offers NBA1st and Develop offers
		// NBA2st. An enum value outside the three leaves all four strings empty.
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

		m_ButtonLeagueIcon.spriteName = strLeagueButtonIcon;

		m_ButtonLeagueName.text = strLeagueButtonName;

	}

	/// <summary>
	/// ランキングリストのシーケンス
	/// </summary>
	public void GetRankingInfo()
	{
		// Sends the ranking request; all display work waits for GetRankingInfoCallback.
		Network.MessageQuestGetRanking msg = new Network.MessageQuestGetRanking(GetRankingInfoCallback, null);
		msg.Send();
	}

	/// <summary>
	/// ランキングの情報を取得する
	/// </summary>
	/// <returns><c>true</c>, if ranking info callback was gotten, <c>false</c> otherwise.</returns>
	/// <param name="message">Message.</param>
	bool GetRankingInfoCallback(Network.Message message)
	{
		Network.MessageQuestGetRanking res = (Network.MessageQuestGetRanking)message;
		
		// Every league's data is stored at once, so later league switches and list openings read
		// these fields without new requests.
		m_League1Top10 = res.League1Top10;
		m_League2Top10 = res.League2Top10;
		m_League3Top10 = res.League3Top10;

		m_League1Border = res.League1DownBorderRankings;
		m_League2BorderUp = res.League2UpBorderRankings;
		m_League2BorderDown = res.League2DownBorderRankings;
		m_League3Border = res.League3UpBorderRankings;

		m_League1BorderRank = res.League1DownBorderRank;
		m_League2BorderUpRank = res.League2UpBorderRank;
		m_League2BorderDownRank = res.League2DownBorderRank;
		m_League3BorderRank = res.League3UpBorderRank;

		m_UserRankings = res.UserRankings;

		m_League1BorderUser = res.League1DownBorderUser;
		m_League2BorderUpUser = res.League2UpBorderUser;
		m_League2BorderDownUser = res.League2DownBorderUser;
		m_League3BorderUser = res.League3UpBorderUser;

		// Rows are built for the league set in InitRankingGroup, or for the league picked since.
		InitRankGroupData( m_LeagueType );

		m_RankGroupList.initTableView( new System.Collections.ArrayList(m_RankGroupData) );

		// Items are wired after initTableView so that each group item reports its index to
		// OnRankingButtonCallback.
		for( int i = 0; i < m_RankGroupList.ItemPool.Count; i++ )
		{
			QuestRankGroupListItem _groupListItem = m_RankGroupList.ItemPool[ i ].GetComponent< QuestRankGroupListItem >();

			_groupListItem.callBack = OnRankingButtonCallback;
		}

		// Both side panels slide in from the off-screen start recorded in InitRankingGroup.
		m_LeftSet.PlayForward();

		m_RightSet.PlayForward();
		return true;
	}

	/// <summary>
	/// リーグボタンを押したときの処理
	/// </summary>
	public void OnCleckLeagueButton()
	{
		//- 押したかどうかを判定する -
		if( m_isLeague )
			return;

		// Locks the button until MoveEndOutGroupList clears it. The switch then moves NBA1st to
		// Develop, Develop to NBA2st and NBA2st to NBA1st, so three presses return to the starting
		// league.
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
		m_ButtonLeagueIcon.GetComponent< TweenAlpha >().PlayForward();

		// 0 = "2ndLeague_ttl10 :: ボタンリーグ名"
		m_ButtonLeagueName.GetComponent< TweenAlpha >().PlayForward();

		// 0 = "QuestRanKingPage_GroupList :: グループリスト"
		m_GroupList.PlayForward();

		// The labels change in MoveEndLeagueAlpha after the fade-out, and the rows change in
		// MoveEndOutGroupList after the list leaves. This flag marks that the list exit is for a
		// refill.
		m_isMove = true;
	}

	/// <summary>
	/// ランキンググループボタンを押したときのコールバック
	/// </summary>
	public void OnRankingButtonCallback( int _index )
	{
		// Shrinks the league button away while a list is open; MoveEndRankList restores it.
		m_LeagueButton.GetComponent< TweenScale >().PlayForward();

		m_RankType = (RankGroup)_index;

		// Set before the group list leaves, so MoveEndOutGroupList takes its non-Top branch and
		// brings the rank list in.
		m_RankMenu = RankMenu.Ranking;

		// _index must be 0 to 3 to stay inside m_HeaderName.
		m_HeadName.text = DataBase.TextDataManagerBase < DataBase.TextResources > .Change( m_HeaderName[ _index ] );

		m_RankingList.callBack = OnDetaiButtonCallback;

		// The list is taken from the cached data for the current league and group.
		m_RankingList.SetRankingList( GetRankingListData( m_LeagueType , m_RankType ) );

		m_GroupList.PlayForward();
	}

	public void OnDetaiButtonCallback( int _userID )
	{
		// The Owner state makes MoveEndRightSet start the detail slide and keeps OnBackRankingList
		// from acting.
		m_RankMenu = RankMenu.Owner;

		m_OwnerRoot.SetActive( true );

		m_OwnerInfo.SendOwnerInfo( _userID );
	}

	/// <summary>
	/// Back to ranking list.
	/// 大元に戻るボタン
	/// </summary>
	public void OnBackRankingList()
	{
		// TOPに移動
		if( m_RankMenu == RankMenu.Ranking )
		{
			// Only the Ranking state goes back from here; in the Owner state, OwnerToRanking
			// handles the return. Once the rank list has left, MoveEndRankList sees Top and
			// restores the button and the group list.
			m_RankMenu = RankMenu.Top;

			m_RankListSet.PlayReverse();
		}
	}

	/// <summary>
	/// 現在のランキングTOP表示かどうかチェックする
	/// </summary>
	/// <returns><c>true</c>, if rank top was checked, <c>false</c> otherwise.</returns>
	public bool CheckRankingTop()
	{
		return m_RankMenu == RankMenu.Top;
	}

	/// <summary>
	/// Checks the owner info.
	/// 現在のオーナー情報の表示かどうか
	/// </summary>
	/// <returns><c>true</c>, if owner info was checked, <c>false</c> otherwise.</returns>
	public bool CheckOwnerInfo()
	{
		return m_RankMenu == RankMenu.Owner;
	}

	/// <summary>
	/// リーグタイトルの消失コールバック
	/// </summary>
	public void MoveEndLeagueAlpha()
	{
		//- リーグ情報を変更する -
		SetReagueInfo( m_LeagueType );
			
		//-- リーグ情報を表示していく --
			
		// 0 = "QuestRanKingPage_Icon :: リーグアイコン"
		m_LeagueIcon.GetComponent< TweenAlpha >().PlayReverse();

		// 0 = "2ndLeague_ttl10 :: リーグ名"
		m_LeagueName.GetComponent< TweenAlpha >().PlayReverse();

		// 0 = "QuestRanKingPage_Icon :: ボタンリーグアイコン"
		m_ButtonLeagueIcon.GetComponent< TweenAlpha >().PlayReverse();

		// 0 = "2ndLeague_ttl10 :: ボタンリーグ名"
		m_ButtonLeagueName.GetComponent< TweenAlpha >().PlayReverse();
	}

	/// <summary>
	/// グループリスト退場時のコールバック
	/// </summary>
	public void MoveEndOutGroupList()
	{
		// リストのアニメーションがアウトしたときにデータを入れ替える
		if( m_RankMenu == RankMenu.Top )
		{
			// 0 = "QuestRanKingPage_GroupList :: グループリスト"
			if( m_isMove )
			{
				// This runs only on the exit started by a league press: the rows are rebuilt for
				// the new league and rewired, and the list is brought back. The next call, with
				// m_isMove false, unlocks the league button.
				InitRankGroupData( m_LeagueType );

				m_RankGroupList.initTableView( new System.Collections.ArrayList(m_RankGroupData) );

				for( int i = 0; i < m_RankGroupList.ItemPool.Count; i++ )
				{
					QuestRankGroupListItem _groupListItem = m_RankGroupList.ItemPool[ i ].GetComponent< QuestRankGroupListItem >();

					_groupListItem.callBack = OnRankingButtonCallback;
				}

				m_GroupList.PlayReverse();

				m_isMove = false;
			}
			else
			{
				//- ボタンを押せるようにする -
				m_isLeague = false;
			}
		}
		else
		{
			// ランキングリストを呼び出す
			m_RankListSet.PlayForward();
		}
	}

	/// <summary>
	/// ランキングリスト退場時のコールバック
	/// </summary>
	public void MoveEndRankList()
	{
		// ランキングリスト
		if( m_RankMenu == RankMenu.Top )
		{
			// 0 = "QuestRanKingPage_Button :: リーグ下ヘッダボタン"
			m_LeagueButton.GetComponent< TweenScale >().PlayReverse();

			// 0 = "QuestRanKingPage_GroupList :: グループリスト"
			m_GroupList.PlayReverse();
		}
	}

	/// <summary>
	/// Opens the owner detail only when the right set ends in the Owner state; in every other state
	/// it does nothing.
	/// </summary>
	public void MoveEndRightSet()
	{
		if( m_RankMenu == RankMenu.Owner )
		{
			m_OwnerInfo.MoveStartOwnerInfo();
		}
	}

	/// <summary>
	/// 収束リストの初期化
	/// </summary>
	void InitRankGroupData( LeagueType _type  )
	{
		QuestRankGroupData _data;

		// One row object is filled and added for each row. The my-team row reuses it, so its
		// borderUp and borderDown keep the values from the last SetGroupData call.
		_data = new QuestRankGroupData();

		// ユーザー情報取得
		Network.UserData _user = GameStateManager.Instance.User.Value;

		// Clearing first keeps rows from an earlier league from piling up when the league is
		// switched.
		m_RankGroupData.Clear();

		// Row 0 is always the league's top team with group 0, so its rank is that team's own rank.
		SetGroupData( ref _data , GetTop10TopData( _type ) , m_HeaderName[ 0 ] , 0 );

		m_RankGroupData.Add( _data );

		switch( _type )
		{
		case LeagueType.NBA1st:
				
			// League 1 has only a downgrade row. Group 2 makes SetGroupData use
			// m_League1BorderRank as the rank, and the up border stays 0.
			SetGroupData( ref _data , GetChoiceBorderData( LeagueType.NBA1st ) , m_HeaderName[ 2 ] , 2 , m_League1BorderRank );

			m_RankGroupData.Add( _data );

			break;

		// League 2 gets both rows, each with the same two border ranks. Group 1 shows the upgrade
		// rank and group 2 the downgrade rank; for example, up 10 and down 40 give ranks 10 and
		// 40.
		case LeagueType.NBA2st:
			
			//- 昇格 -
			SetGroupData( ref _data , GetChoiceBorderData( LeagueType.NBA2st ) , m_HeaderName[ 1 ] , 1 , m_League2BorderDownRank , m_League2BorderUpRank );

			m_RankGroupData.Add( _data );

			//- 降格 -
			SetGroupData( ref _data , GetChoiceBorderData( LeagueType.NBA2st , true ) , m_HeaderName[ 2 ] , 2 , m_League2BorderDownRank , m_League2BorderUpRank );

			m_RankGroupData.Add( _data );
			break;

		case LeagueType.Develop:
			
			// League 3 has only an upgrade row. Passing 0 as the down border and
			// m_League3BorderRank as the up border puts that rank on the row.
			SetGroupData( ref _data , GetChoiceBorderData( LeagueType.Develop ) , m_HeaderName[ 1 ] , 1 , 0 , m_League3BorderRank );
			
			m_RankGroupData.Add( _data );

			break;
		}

		// もしクエストに参加していたら
		if(m_QuestScene.m_QuestData.UserQuestResult != null &&
		   	m_QuestScene.m_QuestData.UserQuestResult.league_id -1 == (int)_type ) {
			// 自分のチームを追加
			_data.header = 	DataBase.TextDataManagerBase < DataBase.TextResources > .Change( m_HeaderName[ 3 ]  );
			
			// The my-team row appears only when the scene's stored result is for the league being
			// shown. Its score and rank come from the result passed to InitRankingGroup.
			_data.rankGroup = 3;
			
			_data.name = _user.nickname;
			
			_data.lv = _user.level;
			
			_data.teamId = _user.original_team_id;
			
			_data.point = m_UesrResult.monthly_score;
			
			_data.rank =  m_UesrResult.rank;
			
			m_RankGroupData.Add( _data );
		}
	}

	/// <summary>
	/// ランキングリストの情報を取得
	/// </summary>
	/// <returns>The ranking list data.</returns>
	/// <param name="_type">Type.</param>
	/// <param name="_group">Group.</param>
	List< Network.QuestRankingData > GetRankingListData( LeagueType _type , RankGroup _group )
	{
		// The list starts empty and is returned empty only if the league or group matches no case.
		// Otherwise the cached list is returned as is, and it is null if the response held none.
		List< Network.QuestRankingData > _rankLiset = new List< Network.QuestRankingData >();

		switch( _type )
		{
		case LeagueType.NBA1st:
			
			switch( _group )
			{
			case RankGroup.Top10:
				
				_rankLiset = m_League1Top10;
				
				break;
				
			// League 1 has one border list, so both border groups open it.
			case RankGroup.ProBorder:
			case RankGroup.DownBorder:

				_rankLiset = m_League1Border;
				
				break;
				
			// The user rankings list is shared by all three leagues.
			case RankGroup.MyTeam:
				
				_rankLiset = m_UserRankings;
				
				break;
			}
			
			break;
			
		case LeagueType.NBA2st:
			
			switch( _group )
			{
			case RankGroup.Top10:

				_rankLiset = m_League2Top10;
				
				break;
				
			case RankGroup.ProBorder:
					
				_rankLiset = m_League2BorderUp;
				
				break;

			case RankGroup.DownBorder:
			
				_rankLiset = m_League2BorderDown;
				
				break;
				
			case RankGroup.MyTeam:
				
				_rankLiset = m_UserRankings;
				
				break;
			}
			
			break;

		case LeagueType.Develop:
			
			switch( _group )
			{
			case RankGroup.Top10:

				_rankLiset = m_League3Top10;
				
				break;
				
			// League 3 likewise has one border list for both border groups.
			case RankGroup.ProBorder:
			case RankGroup.DownBorder:

				_rankLiset = m_League3Border;
				
				break;
				
			case RankGroup.MyTeam:
				
				_rankLiset = m_UserRankings;
				
				break;
			}
			
			break;
		}

		return _rankLiset;
	}

	/// <summary>
	/// 共通情報のグループ情報を変更
	/// </summary>
	/// <param name="_data">Data.</param>
	/// <param name="_rankData">Rank data.</param>
	/// <param name="_header">Header.</param>
	/// <param name="_group">Group.</param>
	/// <param name="_borderDown">Border down.</param>
	/// <param name="_borderUp">Border up.</param>
	void SetGroupData( ref QuestRankGroupData _data , Network.QuestRankingData _rankData , string _header , int _group , int _borderDown = 0 , int _borderUp = 0 )
	{
		// The header key is translated here, so callers pass the raw key from m_HeaderName.
		_data.header =  DataBase.TextDataManagerBase < DataBase.TextResources > .Change( _header );

		_data.rankGroup = _group;

		_data.name = _rankData.nickname;

		_data.lv = _rankData.level;

		_data.teamId = _rankData.original_team_id;

		_data.point = _rankData.score;

		// Group 1 shows the upgrade border rank, group 2 the downgrade border rank, and any other
		// group the record's own rank. For example, group 2 with a down border of 40 gives rank 40
		// whatever _rankData.rank holds.
		if( _group == 1 )
		{
			_data.rank = _borderUp;
		}
		else if( _group == 2 )
		{
			_data.rank = _borderDown;
		}
		else
		{
			_data.rank = _rankData.rank;
		}

		_data.borderUp =  _borderUp;

		_data.borderDown = _borderDown;
	}

	/// <summary>
	/// リーグ一位のリスト情報を取得する
	/// </summary>
	Network.QuestRankingData GetTop10TopData( LeagueType _type )
	{
		// Starting from a new record means a null or empty top-10 list still yields a record.
		Network.QuestRankingData _data = new Network.QuestRankingData();

		switch( _type )
		{
		case LeagueType.NBA1st:
			
			if( m_League1Top10 != null &&
				m_League1Top10.Count > 0 )
			{
				_data = m_League1Top10[ 0 ];
			}
			
			break;

		case LeagueType.NBA2st:
			
			if( m_League2Top10 != null &&
				m_League2Top10.Count > 0 )
			{
				_data = m_League2Top10[ 0 ];
			}
			
			break;

		case LeagueType.Develop:
			
			if( m_League3Top10 != null &&
				m_League3Top10.Count > 0 )
			{
				_data = m_League3Top10[ 0 ];
			}
			
			break;
		}

		// A null nickname marks no usable entry. The record is then filled with placeholder values
		// so the summary row can still be drawn.
		if( _data.nickname == null )
		{
			// ない場合
			_data.nickname = "NULL";

			_data.level = 1;

			_data.original_team_id = 1;

			_data.rank = 0;

			_data.score = 0;

			_data.user_id = 1;
		}

		return _data;
	}

	/// <summary>
	/// リーグのボーダー情報あるいは最下位情報を取得する
	/// </summary>
	/// <returns>The choice border data.</returns>
	/// <param name="_type">Type.</param>
	/// <param name="_down">Down.</param>
	Network.QuestRankingData GetChoiceBorderData( LeagueType _type , bool _down = false )
	{
		Network.QuestRankingData _data = new Network.QuestRankingData();

		switch( _type )
		{
		case LeagueType.NBA1st:
			
			if( m_League1BorderUser != null )
			{
				_data = m_League1BorderUser;
			}
			
			break;

		case LeagueType.NBA2st:
			
			// Only league 2 has two border users; _down picks the downgrade one.
			if( !_down )
			{
				if( m_League2BorderUpUser != null )
				{
					_data = m_League2BorderUpUser;
				}
			}
			else
			{
				if( m_League2BorderDownUser != null )
				{
					_data = m_League2BorderDownUser;
				}
			}

			break;

		case LeagueType.Develop:
			
			if( m_League3BorderUser != null )
			{
				_data = m_League3BorderUser;
			}
			
			break;
		}

		// Here an original_team_id of 0, not a null nickname, marks a missing border user before
		// the same placeholders are applied.
		if( _data.original_team_id == 0 )
		{
			// ない場合
			_data.nickname = "NULL";

			_data.level = 1;
			
			_data.original_team_id = 1;
			
			_data.rank = 0;
			
			_data.score = 0;
			
			_data.user_id = 1;
		}

		return _data;
	}

	//----

	/// <summary>
	/// ランキング情報から大元へ
	/// </summary>
	public void OwnerToRanking()
	{
		// Setting Ranking first lets MoveEndOwnerInfo bring the side panels back once the owner
		// detail has slid out.
		m_RankMenu = RankMenu.Ranking;

		// The lights and logo go back to their list layout before the detail leaves.
		m_OwnerInfo.EndOwnerInfo();

		m_OwnerInfo.transform.gameObject.GetComponent< TweenPosition >().PlayReverse();
	}

	/// <summary>
	/// オーナー情報の退場時
	/// </summary>
	public void MoveEndOwnerInfo()
	{
		// In any other state, the ranking panels are left as they are.
		if( m_RankMenu == RankMenu.Ranking )
		{
			m_LeftSet.PlayForward();
		
			m_RightSet.PlayForward();
		
			// Clearing the detail and hiding its root prepare it for the next user that is opened.
			m_OwnerInfo.gameObject.GetComponent< OwnerDetail >().Reset();

			m_OwnerRoot.SetActive( false );
		}
	}
}
