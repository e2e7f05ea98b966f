/*
 * Fills a play-off match screen with tournament, user and opponent standings and a game-cost
 * breakdown, on top of the shared match info base. SetMatchInfo writes every label once from the
 * schedule, the phase and the global game state, then removes the loading overlay. After that,
 * Update keeps only the cost figures in step with the user's match points while the scene shows
 * the match. m_Cost and m_MatchPointCost are the state that SetMatchInfo and SetCostLabel share,
 * so SetMatchInfo has to run first for the required cost to be known.
 */
using UnityEngine ;
using System;
using DataBase ;
using Network ;

public class PlayOffMatchInfo : MatchInfoBase 
{
	//--------
	// シーン管理

	[SerializeField,Header("---- 追加項目(シーン管理) ----")]
	PlayOffScene m_SceneState = null ;

	//--------
	// 大会情報
	[SerializeField,Header("---- 追加項目(大会情報) ----")]
	private UILabel m_Phase = null ;
	[SerializeField]
	private UILabel m_Category = null ;
	[SerializeField]
	private UILabel m_MatchNum = null ;
	
	//--------
	// ユーザー情報
	[SerializeField,Header("---- 追加項目(ユーザー) ----")]
	private UILabel m_UserRanking = null ;
	[SerializeField]
	private UILabel m_UserRecord = null ;
	[SerializeField]
	private UILabel m_UserPercentage = null ;
	[SerializeField]
	private UILabel m_UserPointDiff = null ;

	//--------
	// 相手ユーザー
	[SerializeField,Header("---- 追加項目(相手) ----")]
	private UILabel m_OpponentRanking = null ;
	[SerializeField]
	private UILabel m_OpponentRecord = null ;
	[SerializeField]
	private UILabel m_OpponentPercentage = null ;
	[SerializeField]
	private UILabel m_OpponentPointDiff = null ;
	
	//--------
	// コスト情報

	[SerializeField,Header("---- 追加項目(コスト情報) ----")]
	private UILabel m_CurrentCost = null ;
	[SerializeField]
	private UILabel m_CurrentCostValue = null ;
	[SerializeField]
	private UILabel m_NeedCost = null ;
	[SerializeField]
	private UILabel m_NeedCostValue = null ;
	[SerializeField]
	private UILabel m_AfterCost = null ;
	[SerializeField]
	private UILabel m_AfterCostValue = null ;

	/// <summary>
	/// Match-point cost of the scheduled match, stored by SetMatchInfo and subtracted in
	/// SetCostLabel.
	/// </summary>
	int m_MatchPointCost = 0 ;	// 必要コスト

	/// <summary>
	/// Last match-point balance written to the labels; -1 marks nothing written, so the next
	/// SetCostLabel refreshes unless the balance itself is -1.
	/// </summary>
	int m_Cost = -1 ;			// 現在のコスト数
	
	//-------------------------------------------------------------------

	// Use this for initialization
	public override void Start () 
	{
		base.Start() ;
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update() ;	

		// Polled every frame only while the match view is shown; SetCostLabel itself skips work
		// when the balance is unchanged.
		if( m_SceneState.Show == PlayOffScene.ShowType.Match ){
			SetCostLabel() ;
		}

	}
	
	//-------------------------------------------------------------------

	// 試合情報を表示
	public void SetMatchInfo( ChampionshipCurrentScheduleData _schedule , ChampionshipPhaseScheduleData _phase )
	{
		ChampionshipUserResultData userResult = _phase.user_result ;
		UserData userData = GameStateManager.Instance.User.Value ;
		var opponentUser = GameStateManager.Instance.OpponentUser;
		
		// -------
		// 大会情報

		// 試合No.
		if( userResult != null ){
			// Game number is wins plus losses plus one, followed by "/1"; for example, 3 wins and
			// 2 losses pass 6 into the localized format.
			m_MatchNum.text = string.Format( 
				TextResources.Change( "COMMON_WHAT_ORDINAL_GAME_NUMBER_SLASH" ) , 
				userResult.win + userResult.lose + 1 ) + "/" + 1 ;
		}

		//-------
		// ユーザー
		SetUserInfo( userData ) ;

		// ユーザーの順位　0位以外
		if( userResult != null ){
			if( userResult.rank != 0 ){
				m_UserRanking.text = userResult.rank.ToString() + TextResources.Change( "COMMON_PLACE" ) ;
			}else{
				// 0位の場合は "圏外" で表示
				m_UserRanking.text = TextResources.Change( "CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE" ) ;
			}

			
			m_UserRecord.text = PlayerDataUtility.GetRecordText(userResult.win , userResult.lose) ;
			m_UserPercentage.text = PlayerDataUtility.GetWinningPercentageText(userResult.win , userResult.lose) ;
			m_UserPointDiff.text = PlayerDataUtility.GetPointDiffText(userResult.goal_diff) ;
		}

		//------
		// 相手
		SetOppUserInfo( opponentUser ) ;

		// 0位以外
		if (opponentUser.rank != 0) {
			m_OpponentRanking.text = opponentUser.rank.ToString() + TextResources.Change("COMMON_PLACE");
		}
		else {
			// 0位の場合は "圏外" で表示
			m_OpponentRanking.text = TextResources.Change("CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE");
		}

		m_OpponentRecord.text = PlayerDataUtility.GetRecordText(opponentUser.win , opponentUser.lose) ;
		m_OpponentPercentage.text = PlayerDataUtility.GetWinningPercentageText(opponentUser.win , opponentUser.lose) ;
		m_OpponentPointDiff.text = PlayerDataUtility.GetPointDiffText(opponentUser.goal_diff) ;

		//------
		// コスト

		m_Cost = -1 ;

		m_CurrentCost.text = TextResources.Change( "COMMON_GAME_COST_BEFORE" ) ;									// 消費前GC：{0}GC
		m_CurrentCostValue.text = userData.match_point.ToString() ;
		m_NeedCost.text = TextResources.Change( "COMMON_CONSUME_GAME_COST" ) ;									// 消費GC：-{0}GC
		m_NeedCostValue.text = _schedule.match_point_cost.ToString() ;
		m_AfterCost.text = TextResources.Change( "COMMON_GAME_COST_AFTER" ) ;										// 消費後GC：{0}GC
		// Unclamped here: 3 points against a cost of 5 writes -2, which the SetCostLabel call
		// below replaces with 0 because m_Cost was reset.
		m_AfterCostValue.text = ( userData.match_point - _schedule.match_point_cost ).ToString() ;
		m_MatchPointCost = _schedule.match_point_cost ;

		SetCostLabel() ;

		//----------------------------
		// 擬似ローディングの破棄
		LoadingManager.mIgnoreDestroy = false;
		// Runs last so the loading overlay goes away only after every label is filled.
		LoadingManager.Instance.DestroyObj();
	}

	// コスト情報は変化するので、Update側で更新する
	public void SetCostLabel()
	{
		UserData userData = GameStateManager.Instance.User.Value ;

		// Rewrites only when the balance differs from the last written value, which keeps the
		// per-frame calls from Update cheap.
		if( m_Cost != userData.match_point ){
			m_Cost = userData.match_point ;
			
			m_CurrentCostValue.text = m_Cost.ToString() ;
			
			int point = m_Cost - m_MatchPointCost ;
			// After-cost value is clamped at zero; for example, 3 points and a cost of 5 show 0.
			if( point < 0 ){
				point = 0 ;
			}
			m_AfterCostValue.text = point.ToString() ;
		}
	}

}
