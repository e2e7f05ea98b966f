/*
 * Drives the championship ranking screen. It requests the ranking for the current phase's
 * schedule, stores the top-ten, border and owner lists, and fills three summary cards whose
 * buttons open a full list. m_MenuState records which of five views is shown; OnBackButton,
 * OnClickUpdateButton and OnClickStatsRankingButton branch on it to step back, refresh, or move
 * into the stats views held by StatsRanking. Views are swapped by sliding m_RankingDrawSet out,
 * returning the panel it carries to m_RankingSet, reparenting the next panel under it and sliding
 * it back in. m_isOnButton blocks a second request or list build while a refresh is pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using DataBase;
using Network;

public class RankingManager : MonoBehaviour {

	/// <summary>
	/// Selects which of the three stored lists a list view shows; the same value is written into
	/// RankingInfoData.rankType by the Init*Info methods.
	/// </summary>
	public enum RankingInitType
	{
		Top10 		= 0,
		Border 		= 1,
		User 		= 2,
	}

	/// <summary>
	/// View currently on screen. OnBackButton maps each value to its parent view: RankingList and
	/// Stats go back to Ranking, OwnerInfo to RankingList, and StatsList to Stats.
	/// </summary>
	public enum RankingMenuType
	{
		Ranking 	= 0,
		RankingList = 1,
		OwnerInfo 	= 2,
		Stats 		= 3,
		StatsList 	= 4,
	}
	
	[HeaderAttribute("--- ランキング表示タイプ ---")] [SerializeField]
	private RankingMenuType m_MenuState;
	/// <summary>
	/// Last list type opened; UpdateRankingCallback rebuilds the list with it when the list view is
	/// showing.
	/// </summary>
	[SerializeField]
	private RankingInitType m_RankListType;
	
	/// <summary>
	/// Busy flag. UpdateRanking sets it and UpdateRankingCallback clears it, so a refresh blocks
	/// the list and stats buttons until the reply arrives.
	/// </summary>
	[HeaderAttribute("---ボタンが押されている---")] [SerializeField]
	private bool m_isOnButton;
	
	[HeaderAttribute("-----SceneState-----")] [SerializeField]
	private PlayOffScene m_SceneState;
	[HeaderAttribute("-----MainUiRoot-----")] [SerializeField]
	private UIPanel m_MainUiRoot;
	
	[HeaderAttribute("-----TopTweenPositions-----")]  [SerializeField]
	private TweenPosition m_TitleDayTime;
	
	/// <summary>
	/// The left and right top panels are read from the scene state object, so this screen animates
	/// tweens owned by PlayOffScene rather than its own.
	/// </summary>
	private TweenPosition m_TopLeft
	{
		get { return m_SceneState.LeftSet; }
	}
	
	private TweenPosition m_TopRight
	{
		get { return m_SceneState.RightSet; }
	}
	
	
	[HeaderAttribute("-----各種セット-----")] [SerializeField]
	private GameObject m_TopSet;
	[SerializeField]
	private GameObject m_OriginTopSet;
	[SerializeField]
	private GameObject m_RankingSet;
	[SerializeField]
	private GameObject m_RankingTopSet;
	[SerializeField]
	private GameObject m_RankingListSet;
	/// <summary>
	/// Carrier panel: whichever set is its first child is what slides on and off screen with it.
	/// </summary>
	[SerializeField]
	private TweenPosition m_RankingDrawSet;
	
	[HeaderAttribute("-----All-----")] [SerializeField]
	private GameObject m_RankingAll;
	
	[SerializeField]
	[HeaderAttribute("-----Top10-----")]
	private GameObject m_TopTen;
	/// <summary>
	/// Each ranking reply replaces these lists wholesale. They start empty, so the Init*Info
	/// methods can read Count before the first reply.
	/// </summary>
	private List<OpponentUserData> m_Top10RankingData = new List<OpponentUserData>(); 
	
	[SerializeField]
	[HeaderAttribute("-----BorderLine-----")]
	private GameObject m_BorderLine;
    private List<OpponentUserData> m_BorderRankingData = new List<OpponentUserData>(); 
    
    [HeaderAttribute("-----User-----")] [SerializeField]
	private GameObject m_User;
	private List<OpponentUserData> m_UserRankingData = new List<OpponentUserData>(); 
	
    [SerializeField]
	[HeaderAttribute("-----RankingList-----")]
	private UILabel m_ListHeadingTitle;
	[SerializeField]
	private RankingList m_RankingList;
	
	[SerializeField]
    [HeaderAttribute("--- オーナー情報関連 ---")]
	private GameObject m_OwnerRoot;
	[SerializeField]
	private RankingOwnerInfo m_OwnerInfo;
	/// <summary>
	/// Rank shown on the border card; it is overwritten by BorderRank from each ranking reply.
	/// </summary>
	[SerializeField]
    private int m_BorderNum;
	
	[SerializeField]
	[HeaderAttribute("--- スタッツランキング ---")]
	private StatsRanking m_StatsRanking;
	[SerializeField]
	private StatsRankingList m_StatsRankingList;
	
	[SerializeField]
	[HeaderAttribute("--- 表示にするもの ---")]
	GameObject m_TitleSet;
	[SerializeField]
	GameObject m_DayTimeBg;
	[SerializeField]
	GameObject m_TextScroll;
	
	[HeaderAttribute("--- ボタンテキスト ---")] [SerializeField]
	private TweenScale m_ButtonText;
	
	[SerializeField]
	private TweenPosition m_ButtonSet;
	
	[HeaderAttribute("--- ランキング褒賞クラス ---")] [SerializeField]
	private ChampionshipRankReward m_RankReward;
	
	public RankingInitType RankListType
	{
		get { return m_RankListType; }
	}
	
	public int BorderNum
	{
		get { return m_BorderNum; }
	}
	
	public RankingMenuType MenuState
	{
	    get
	    {
	        return m_MenuState;
	    }
	    set
	    {
	        m_MenuState = value;
	    }
	}

    /// <summary>
    /// Parks each sliding panel one view width to the right, off screen. SetStartToCurrentValue
    /// makes that parked spot the tween's start, so PlayReverse slides a panel back out to it and
    /// PlayForward slides it in from there.
    /// </summary>
    void Awake()
    {
        //非表示時の場所
        float viewWidth = m_MainUiRoot.GetViewSize().x;
        m_RankingDrawSet.gameObject.transform.localPosition = new Vector3(viewWidth, 0, 0);
        m_RankingDrawSet.SetStartToCurrentValue();

        m_OwnerInfo.gameObject.transform.localPosition = new Vector3(viewWidth, 0, 0);
        m_OwnerInfo.GetComponent<TweenPosition>().SetStartToCurrentValue();

        m_RankingListSet.transform.localPosition = new Vector3(viewWidth, 0, 0);
        m_RankingListSet.transform.localPosition = new Vector3(viewWidth, 0, 0);

        m_StatsRanking.gameObject.transform.localPosition = new Vector3(viewWidth, 0, 0);
        m_StatsRankingList.gameObject.transform.localPosition = new Vector3(viewWidth, 0, 0);
    }
	
	/// <summary>
	/// ランキング表示へ
	/// </summary>
	public void OnClickTopRankingButton()
	{
	    // Without a current phase no ranking can be requested, so the scene falls back to its top
	    // view.
	    if (Singleton<GameStateManager>.Instance.CurrentPhase == null)
	    {
	        m_SceneState.IsOnButton = false;
	        m_SceneState.Show = PlayOffScene.ShowType.Top;
	        return;
	    }
	    
		// A reply goes to ChampionshipGetRankingCallBack; an error goes to
		// ChampionshipGetRankingCallBackError.
		new MessageChampionshipGetRanking(ChampionshipGetRankingCallBack, ChampionshipGetRankingCallBackError)
		{
			ChampionshipScheduleId	= Singleton<GameStateManager>.Instance.CurrentPhase.championship_schedule_id
		}.Send();
	}
	
	public bool ChampionshipGetRankingCallBack(Network.Message message)
	{
		MessageChampionshipGetRanking res					= message as MessageChampionshipGetRanking;
		m_RankingAll.SetActive(true);
		// These lists back the summary cards and later list views. InitRankingTop reads them, so
		// it has to run after these assignments.
		m_Top10RankingData = res.Top10Ranking;
		m_BorderRankingData = res.BorderRanking;
		m_UserRankingData = res.OwnerRanking;
		m_BorderNum = res.BorderRank;
		InitRankingTop();
		// The title depends on m_MenuState: in Ranking it is the phase category name, and in Stats
		// it is the players ranking title.
		ChangeRankingTitleDayTime();

		m_ButtonText.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("COMMON_PLAYERS_RANKING");

        // Runs once, when the right top panel finishes sliding out; the true flag makes the
        // handler one-shot. Its first child is parked under m_TopSet and m_OriginTopSet takes its
        // place. Only then do the ranking and button sets slide in, after the top panels have
        // left.
        EventDelegate.Add(m_TopRight.onFinished, () => {
            var obj = m_TopRight.transform.GetChild(0);
            obj.transform.parent = m_TopSet.transform;
            m_OriginTopSet.transform.parent = m_TopRight.transform;
            m_RankingDrawSet.PlayForward();
            m_ButtonSet.PlayForward();
        },true);

        // Reverse play slides the top panels away; the one-shot handler above fires when the right
        // panel's slide ends.
        m_TopLeft.PlayReverse();
		m_TopRight.PlayReverse();
		m_TitleDayTime.PlayForward();
		m_SceneState.IsOnButton = true;
		
		return true;
	}
	
    public bool ChampionshipGetRankingCallBackError(Network.Message _message, Network.ErrorType _error, StatusCode _status)
    {
        // Only the no-entry status is handled here. A one-button dialog is shown, the PlayOff
        // scene is reloaded after the dialog closes, and true is returned. Any other status
        // returns false.
        switch (_status)
        {
            case StatusCode.NO_CHAMPIONSHIP_ENTRY:
                //ポップ
                SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
                                                    TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_NOT_ENTRY_POP"),
                                () => {
                                    SimpleDialogManager.Instance.Exit(() => {
                                        Singleton<GameStateManager>.Instance.GotoScene(GameScene.PlayOff, true);
                                    });
                                }, null);

                return true;
            default:
                break;
        }

        return false;
    }
	
	
	/// <summary>
	/// 戻るボタンが押されたとき
	/// </summary>
	public void OnBackButton()
	{
		// A tween stays enabled while it plays, so back presses are ignored until every slide has
		// finished. This keeps the reparenting handlers of two swaps from overlapping.
		if(m_TopLeft.enabled == true) return;
		if(m_TopRight.enabled == true) return;
		if(m_TitleDayTime.enabled == true) return;
		
		if(m_RankingDrawSet.enabled == true) return;
		if(m_ButtonSet.enabled == true) return;
	    
	    
		switch(m_MenuState)
		{
			//通常のランキングへ
		    case RankingMenuType.Ranking:
		        // Leaving the ranking: after the draw set slides out, this object is hidden, and
		        // the top panels and the default title return.
		        EventDelegate.Add(m_RankingDrawSet.onFinished, () => {
                    gameObject.SetActive(false);
                    m_TopLeft.PlayForward();
                    m_TopRight.PlayForward();
                    m_TitleDayTime.PlayReverse();
                    m_SceneState.ChangeDefaultTitleDayTime();
                    m_SceneState.Show = PlayOffScene.ShowType.Top;        
                }, true);

                m_RankingDrawSet.PlayReverse();
		        m_ButtonSet.PlayReverse();
		        break;
		        
		    //ランキングリストからランキングトップへ
		    case RankingMenuType.RankingList:
                // Slides the list out and puts the ranking top set back under the carrier, so the
                // top set slides in instead.
                ChangeRankingInfo(() => { m_RankingTopSet.transform.parent = m_RankingDrawSet.gameObject.transform; });
                m_MenuState = RankingMenuType.Ranking;
		        break;
		        
		    //オーナー情報からランキングリストへ
		    case RankingMenuType.OwnerInfo:
		        // The owner detail slides out first; the ranking slides back in from that tween's
		        // finish handler.
		        OnBackOwnerToRanking();
		        m_MenuState = RankingMenuType.RankingList;
		        break;
		        
		    //スタッツランキングからランキングトップへ
		    case RankingMenuType.Stats:
		        m_StatsRanking.OnBackToRankingTop();
		        m_MenuState = RankingMenuType.Ranking;
		        // The state must be Ranking before this call, so the title switches back to the
		        // phase category name.
		        ChangeRankingTitleDayTime();
		        break;
		        
		    //スタッツランキングリストからスタッツランキングへ
		    case RankingMenuType.StatsList:
		        m_StatsRanking.OnStatsRankingListToStatsTop();
		        m_MenuState = RankingMenuType.Stats;
		        break;
		}
	}
	
	/// <summary>
	/// オーナー情報からランキングに戻る
	/// </summary>
	public void OnBackOwnerToRanking()
	{
        // When the owner detail finishes sliding out, the views hidden by RankingOwnerInfo are
        // restored and the ranking and buttons slide back in. ChangeCenterBg then undoes the logo
        // and light toggles.
        EventDelegate.Add(m_OwnerInfo.GetComponent<TweenPosition>().onFinished, () => {
           m_OwnerInfo.gameObject.SetActive(false);
           m_OwnerRoot.SetActive(false);
           m_TitleSet.SetActive(true);
           m_DayTimeBg.SetActive(true);
           m_TextScroll.SetActive(true);
           m_RankingDrawSet.PlayForward();
           m_ButtonSet.PlayForward();
           m_OwnerInfo.ChangeCenterBg();
        }, true);
        
	    m_OwnerInfo.GetComponent<TweenPosition>().PlayReverse();
	}
	
	/// <summary>
	/// 報酬へボタンが押された時
	/// </summary>
	public void OnClickRewardButton()
	{
        // After the ranking slides out, the carrier's child returns to m_RankingSet and the top
        // set is reattached, so a later return starts on the ranking top. This object is then
        // hidden while the reward screen takes over, and the reward completion callback resets
        // m_MenuState to Ranking.
        EventDelegate.Add(m_RankingDrawSet.onFinished, () =>
        {
            var obj = m_RankingDrawSet.transform.GetChild(0);
            obj.parent = m_RankingSet.transform;
            
            m_RankingTopSet.transform.parent = m_RankingDrawSet.transform;

            gameObject.SetActive(false);

            m_RankReward.RankingToRankReward(
                () =>
                {
                    m_TopLeft.PlayForward();
                    m_TitleDayTime.PlayReverse();
                    m_SceneState.Show = PlayOffScene.ShowType.RankingReward;
                    m_MenuState = RankingMenuType.Ranking;
                });
        }, true);
	    
	    m_RankingDrawSet.PlayReverse();
	    m_ButtonSet.PlayReverse();
	}
	
	/// <summary>
	/// 更新ボタンが押された時
	/// 現在のモードが更新できないなら何もしない
	/// </summary>
	public void OnClickUpdateButton()
	{
	    // OwnerInfo has no refresh, so the button does nothing in that view.
	    switch (m_MenuState)
	    {
            //ランキングの更新
            case RankingMenuType.Ranking:
            case RankingMenuType.RankingList:
                UpdateRanking();
                break;

            //自チーム情報の更新（できない）
            case RankingMenuType.OwnerInfo:
                break;
	        
            //スタッツランキングの更新
            case RankingMenuType.Stats:
            case RankingMenuType.StatsList:
                m_StatsRanking.UpdateStatsRanking();
                break;
	    }
	}
	
	/// <summary>
	/// ランキングデータを更新する
	/// </summary>
	public void UpdateRanking()
	{
		// Presses are ignored while a refresh is pending; the flag is cleared in
		// UpdateRankingCallback.
		if(m_isOnButton) return;
		m_isOnButton = true;
		
		new MessageChampionshipGetRanking(UpdateRankingCallback, null)
		{
		    ChampionshipScheduleId   = Singleton<GameStateManager>.Instance.CurrentPhase.championship_schedule_id
		}.Send();
	}
	public bool UpdateRankingCallback(Message _message)
	{
		MessageChampionshipGetRanking res					= _message as MessageChampionshipGetRanking;
		m_Top10RankingData = res.Top10Ranking;
		m_BorderRankingData = res.BorderRanking;
		m_UserRankingData = res.OwnerRanking;
		m_BorderNum = res.BorderRank;
		InitRankingTop();
		
		// The open list is rebuilt from the fresh data with the type last chosen; the summary
		// cards were refreshed just above.
		if(m_MenuState == RankingMenuType.RankingList) RankingListCreate(m_RankListType);
		m_isOnButton = false;
		return true;
	}
	
	
	/// <summary>
	/// トップ10ボタン
	/// </summary>
	public void OnClickTop10Button()
	{
	    // Skipped while a refresh is pending. The flag is cleared before the slide finishes,
	    // because only the start of the swap runs inside this call.
	    if (m_isOnButton)
	        return;

	    m_isOnButton = true;
	    
		m_MenuState = RankingMenuType.RankingList;
		m_RankListType = RankingInitType.Top10;
		m_RankingListSet.SetActive(true);
		m_ListHeadingTitle.text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_TOP_TEN_LIST");
		RankingListCreate(RankingInitType.Top10);
		// The list slides in on the carrier in place of the ranking top set.
		ChangeRankingInfo(()=> { m_RankingListSet.transform.parent = m_RankingDrawSet.gameObject.transform; });

	    m_isOnButton = false;
	}
	
	/// <summary>
	/// 退出ボーダーラインボタン
	/// </summary>
	public void OnClickBorderButton()
	{
        // Same flow as OnClickTop10Button, with the border list and its heading.
        if (m_isOnButton)
            return;

        m_isOnButton = true;
        
		m_MenuState = RankingMenuType.RankingList;
		m_RankListType = RankingInitType.Border;
		m_RankingListSet.SetActive(true);
		m_ListHeadingTitle.text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_BORDERLINE_LIST");
		RankingListCreate(RankingInitType.Border);
		ChangeRankingInfo(()=> { m_RankingListSet.transform.parent = m_RankingDrawSet.gameObject.transform; });
		
		m_isOnButton = false;
	}
	
	/// <summary>
	/// 自チームボーダーラインボタン
	/// </summary>
	public void OnClickUserButton()
	{
        // Same flow as OnClickTop10Button, with the owner list and its heading.
        if (m_isOnButton)
            return;

        m_isOnButton = true;
        
		m_MenuState = RankingMenuType.RankingList;
		m_RankListType = RankingInitType.User;
		m_RankingListSet.SetActive(true);
		m_ListHeadingTitle.text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_MY_TEAM_LIST");
		RankingListCreate(RankingInitType.User);
		ChangeRankingInfo(()=> { m_RankingListSet.transform.parent = m_RankingDrawSet.gameObject.transform; });

	    m_isOnButton = false;
	}
	
	/// <summary>
	/// ランキングリストの詳細ボタン
	/// </summary>
	public void OnDetaiButtonCallback(int _userID)
	{
		// Entered from a list row; OnBackButton returns from OwnerInfo to RankingList.
		m_MenuState = RankingMenuType.OwnerInfo;
		m_OwnerRoot.SetActive(true);
		m_OwnerInfo.SendOwnerInfo(_userID);
	}
	
	/// <summary>
	/// スタッツランキングボタン
	/// </summary>
	public void OnClickStatsRankingButton()
	{
        if (m_isOnButton)
            return;

	    m_isOnButton = true;

		// From the ranking views this opens the stats top. Inside the stats views the same button
		// steps deeper or switches the info shown. In OwnerInfo it does nothing.
		switch(m_MenuState)
		{
			//通常ランキングからスタッツランキング
		    case RankingMenuType.Ranking:
		    case RankingMenuType.RankingList:
		        m_MenuState = RankingMenuType.Stats;
		        ChangeRankingTitleDayTime();
		        m_StatsRanking.GetStatsRanking();
		        break;

		    //スタッツランキングリスト
		    case RankingMenuType.Stats:
		        m_StatsRanking.OnClickStatsRankingListButton();
		        break;
		        
		    //スタッツランキング情報切り替え
		    case RankingMenuType.StatsList:
		        m_StatsRankingList.OnClickInfoChange();
		        break;
		        
		}

	    m_isOnButton = false;
	}

	
	/// <summary>
	/// ランキングデータを放り込む
	/// </summary>
	public void InitRankingTop()
	{
		// Rebuilds all three cards from the stored lists; it runs after each ranking reply.
		InitTopTenInfo();
		InitBorderInfo();
		InitUserInfo();
	}
	
	/// <summary>
	/// ランキングリストにデータを放り込む
	/// </summary>
	public void RankingListCreate(RankingInitType _type)
	{
		// The new list is only a default. Each known type replaces it with the stored list itself,
		// which is a reference, not a copy.
		List<OpponentUserData> rankingData = new List<OpponentUserData>();
		switch(_type)
		{
		    //トップ10データ
		    case RankingInitType.Top10: 
		        rankingData = m_Top10RankingData;
		        break;
		    
		    //ボーダーデータ
		    case RankingInitType.Border:
		        rankingData = m_BorderRankingData;
		        break;
		    
		    //チームデータ
		    case RankingInitType.User: 
		        rankingData = m_UserRankingData;
		        break;
		}
		// Null or empty data leaves the list view holding whatever it showed before.
		if(rankingData != null && rankingData.Count > 0)
		{
			// Rows call back with a user id to open the owner detail.
			m_RankingList.callBack = OnDetaiButtonCallback;
			m_RankingList.SetRankingList(rankingData);
		}
	}

	/// <summary>
	/// トップ10データ
	/// </summary>
	public void InitTopTenInfo()
	{
		RankingInfoSet rankingInfoSet = m_TopTen.GetComponent<RankingInfoSet>();
		RankingInfoData topTenData;
		topTenData = new RankingInfoData();
		// With an empty list the card is filled from a fresh OpponentUserData, and hasData is
		// passed as false.
		OpponentUserData rankingData = new OpponentUserData();
		bool hasData = false;
		if(m_Top10RankingData.Count != 0)
		{
			// The first entry supplies the card's team and rank.
			rankingData = m_Top10RankingData[0];
			hasData = true;
		}
		
		topTenData.rankType 		= (int)RankingInitType.Top10;
		topTenData.title 			= TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_TOP_TEN_LIST");
		topTenData.nickName			= rankingData.nickname;
		topTenData.level			= rankingData.level;
		topTenData.win				= rankingData.win;
		topTenData.lose				= rankingData.lose;
		topTenData.goalDiff			= rankingData.goal_diff;
		topTenData.ranking			= rankingData.rank;
		topTenData.originalTeamId	= rankingData.original_team_id;
		topTenData.bglightName		= "team_light";
		topTenData.lightColor 		= new Color32(255,200,0,255);

		rankingInfoSet.Callback = OnClickTop10Button;
		rankingInfoSet.SetRankingInfo(topTenData,hasData,false);
	}

	
	/// <summary>
	/// ボーダーデータ
	/// </summary>
	public void InitBorderInfo()
	{
		int borderIndex = 0;
		RankingInfoSet rankingInfoSet = m_BorderLine.GetComponent<RankingInfoSet>();
		RankingInfoData borderLineData;
		borderLineData = new RankingInfoData();
		OpponentUserData rankingData = new OpponentUserData();
		bool hasData = false;
		if(m_BorderRankingData.Count != 0)
		{
			// The middle entry of the border list is shown. For example, 5 entries give 5/2-1 = 1,
			// 4 entries also give 1, and 1 entry gives -1, which is clamped to 0.
			borderIndex = m_BorderRankingData.Count/2-1;
			if(borderIndex < 0)	borderIndex = 0;
			rankingData = m_BorderRankingData[borderIndex];
			hasData = true;
		}
		
		borderLineData.rankType		= (int)RankingInitType.Border;
		borderLineData.title 		= TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_BORDERLINE_LIST");
		borderLineData.nickName		= rankingData.nickname;
		borderLineData.level		= rankingData.level;
		borderLineData.win			= rankingData.win;
		borderLineData.lose			= rankingData.lose;
		borderLineData.goalDiff		= rankingData.goal_diff;
		// The rank comes from BorderRank, not from the chosen entry's own rank.
		borderLineData.ranking		= m_BorderNum;
		borderLineData.originalTeamId	= rankingData.original_team_id;
		borderLineData.bglightName		= "team_light";
		borderLineData.lightColor 		= new Color32(255,0,0,255);

		rankingInfoSet.Callback = OnClickBorderButton;
		// The third argument is true only for the border card among the three.
		rankingInfoSet.SetRankingInfo(borderLineData,hasData,true);
	}
	

	/// <summary>
	/// ユーザーデータ
	/// </summary>
	public void InitUserInfo()
	{
        // Name, level and team come from the local user, so the card shows them even when the
        // owner list is empty.
        var ownerData = Singleton<GameStateManager>.Instance.User.Value;
		RankingInfoSet rankingInfoSet = m_User.GetComponent<RankingInfoSet>();
		RankingInfoData ownerTeamData;
		ownerTeamData = new RankingInfoData();
		bool hasData = false;
		if(m_UserRankingData.Count != 0)
		{
			hasData = true;
		}
		
		ownerTeamData.rankType			= (int)RankingInitType.User;
		ownerTeamData.title 			= TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_MY_TEAM_LIST");
		ownerTeamData.nickName			= ownerData.nickname;
		ownerTeamData.level				= ownerData.level;
	
	    int myUserId = NetworkManager.Instance.UserId;
	    // SingleOrDefault returns null when no entry matches and throws if two entries share the
	    // user id. On null, win, loss, goal difference and rank keep RankingInfoData's defaults.
	    OpponentUserData ownerRankingData = m_UserRankingData.SingleOrDefault(ranking => ranking.user_id == myUserId);
		if(ownerRankingData != null)
		{
			ownerTeamData.win			= ownerRankingData.win;
			ownerTeamData.lose			= ownerRankingData.lose;
			ownerTeamData.goalDiff		= ownerRankingData.goal_diff;
			ownerTeamData.ranking		= ownerRankingData.rank;
		}
		ownerTeamData.originalTeamId	= ownerData.original_team_id;
		ownerTeamData.bglightName		= "team_light";
		ownerTeamData.lightColor 		= new Color32(0,0,255,255);

		rankingInfoSet.Callback = OnClickUserButton;
		rankingInfoSet.SetRankingInfo(ownerTeamData,hasData,false);
	}

	#region 演出関数

	/// <summary>
	/// ランキング覧に行く前の処理
	/// </summary>
	private void ChangeRankingInfo(Action _callback)
	{
        // One-shot swap: slide the carrier out, return its first child to m_RankingSet when the
        // slide ends, let the callback attach the next panel, then slide back in. The callback has
        // to leave a child under the carrier, since the next swap reads GetChild(0).
        EventDelegate.Add(m_RankingDrawSet.onFinished, () =>
        {
            var obj = m_RankingDrawSet.transform.GetChild(0);
            obj.parent = m_RankingSet.transform;

            _callback.Invoke();
            m_RankingDrawSet.PlayForward();
        }, true);

	    m_RankingDrawSet.PlayReverse();
	}
	
	/// <summary>
	/// ランキング初期化時
	/// </summary>
	public void ChangeRankingTitleDayTime()
	{
        // The title depends on m_MenuState. Ranking shows the phase category name, using category
        // 0 when the user has no result; Stats shows the players ranking title; other states leave
        // it empty. The date text is start~end of the phase in every case.
        var phase = Singleton<GameStateManager>.Instance.CurrentPhase;
		int phaseNum = phase.phase_number;
		int phaseCategoryId = 0;
		String rankingTitle = string.Empty;
		String dayTimeText = string.Empty;
		
		switch(m_MenuState)
		{
		    //通常ランキング
		    case RankingMenuType.Ranking:
		        if(phase.user_result != null)
		        {
		            phaseCategoryId = phase.user_result.entry_category;
		        }
		        rankingTitle = CategoryUtility.GetPhaseCategoryName(phaseNum, phaseCategoryId);
		        break;

		    //スタッツランキング
		    case RankingMenuType.Stats:
		        rankingTitle = TextDataManagerBase<TextResources>.Change("COMMON_PLAYERS_RANKING");
		        break;
		}

		//日時
        dayTimeText = Utility.ToDateTimeString(phase.start_at) + "~" + Utility.ToDateTimeString(phase.end_at);

		//実際に変更
		m_SceneState.ChangeTitleDayTime(rankingTitle,dayTimeText);
	}

	#endregion
}
