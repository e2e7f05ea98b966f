/*
 * Test scene that starts the game with InitDebugScene as its ready callback and ensures the debug
 * menu in Start. Once ready, it fills a monthly result with fixed league, rank and score values
 * and pops the announcement window with it.
 */
using UnityEngine;
using Network;
using DataBase;
using GameDecisions;

public class DebugScene : MonoBehaviour {
	public CListPoolCreator mlistCreator;
	public QuestAwardInfo m_Award;
	public UIGrid m_Grid;
	public AnnouncementWindow m_Announce;
	public int m_cnt = 0;
	public GameDecisions.StateTypes.ActionType m_UserAction = GameDecisions.StateTypes.ActionType.NoAction;
	public RewardList m_RewardList;

	void Awake()
	{
		Singleton<GameStateManager>.Instance.StartGame(InitDebugScene, false, false);
	}
	// Use this for initialization
	void Start () 
	{
		DebugManager.GetInstance ();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void InitDebugScene()
	{
		Debug.Log ("DebugScene初期化");

		QuestUserMonthlyResultData data = new QuestUserMonthlyResultData ();
		data.league_up_down = new LeagueUpDownData ();
		data.league_up_down.next_league_id= 1;
		data.league_up_down.previous_league_id = 3;
		data.league_up_down.rank = 100;
		data.league_up_down.score = 3000;
		data.quest_monthly_schedule_id = 1;
		m_Announce.PopUp (data, null);
	}

	public void OnButtonClick()
	{
		GameDecision.Game (null,null);
	}
}
