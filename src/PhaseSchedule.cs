/*
 * Drives the championship phase-schedule panel, which switches between a list of phases and the
 * match history of one phase. Opening the panel builds one row per phase from the current
 * championship, and each row's button calls GetMatchHistory, which sends a network request whose
 * success or error callback decides what is shown next. Each view change follows one pattern:
 * register a one-shot handler on the shared right-side tween, play it in reverse, and when it
 * finishes, parent the new content under the tween, move the old child to the top UI root and play
 * forward. m_State records the shown view so the back button knows where to return, and
 * m_isOnButton blocks a second request while one is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using Network;
using System;

public class PhaseSchedule : MonoBehaviour 
{
	public enum ScheduleDrawType
	{
		Top,										//トップ画面
		MatchList,									//対戦履歴
	};
	[Header("--- 現在の表示タイプ ---")]
	[SerializeField]
	private ScheduleDrawType m_State;
	[Header("--- シーン管理クラス ---")]
	[SerializeField]
	private PlayOffScene	m_SceneState;
	[Header("--- チャンピオンシップのTopのUiRoot ---")]
	[SerializeField]
	private GameObject		m_TopUiRoot;
	#region TopSet
	[Header("-----TopSet-----")]
	[SerializeField]									//トップのゲームオブジェクト登録
	private GameObject 		m_PlayOffTopSet;
	/// <summary>
	/// Read through m_SceneState on every access, so m_SceneState must be assigned before any
	/// transition runs.
	/// </summary>
	private TweenPosition m_TopRightSet{get { return m_SceneState.RightSet; }}//右の下のやつ
	#endregion

	#region ListSet
	[Header("--- リスト関連 ---")]
	[SerializeField]
	private PlayOffUiGrid m_Grid;
	[SerializeField]
	private GameObject m_ListOrigin;
	#endregion
	#region ScheduleMatchSet
	[Header("--- 対戦履歴 ---")]
	[SerializeField]
	private GameObject m_ScheduleMatchSet;

	[Header("--- ListPool ---")]
	[SerializeField]
	private CListPoolCreator m_ScheduleMatchList;
	#endregion
	[Header("--- 見出し用ラベル ---")]
	[SerializeField]
	private UILabel m_Title;

	[Header("--- 選択中カテゴリー ---")]
	[SerializeField]
	private int m_SelectCategory;

	/// <summary> フェーズスケジュールのリストを返します / 開催されていない場合はnull </summary>
	public List<ChampionshipPhaseScheduleData> PhaseSchedules
	{
		get {
			ChampionshipCurrentScheduleData current = GameStateManager.Instance.CurrentChampionship;
            return (current == null) ? null : current.phase_schedules; }
	}

	/// <summary>
	/// Set when a match-history request is sent and cleared by either callback; while set, further
	/// GetMatchHistory calls return at once.
	/// </summary>
	private bool m_isOnButton = false;

	public void OnClickScheduleButton()
	{
		m_State = ScheduleDrawType.Top;
		this.gameObject.SetActive(true);
		// Parks the match-history set one view width to the right, e.g. a view 1280 wide puts it
		// at x = 1280, so it starts off-screen.
		float size = m_TopUiRoot.GetComponent<UIPanel>().GetViewSize().x;
		m_ScheduleMatchSet.transform.localPosition = new Vector3(size,0.0f,0.0f);

		// Rows are built only on the first open; later opens reuse the grid's existing children.
		InitPhaseScheduleList();
		m_Title.text = TextDataManagerBase<ChampionshipNames>.Change(GameStateManager.Instance.CurrentChampionship.open_number);
		// Added as one-shot, so it runs on the next finish of the reverse play only and is removed
		// before the forward play it starts can end.
		EventDelegate.Add(m_TopRightSet.onFinished,()=>{
			// Child 0 is read before this object is parented under the tween, so it still refers
			// to the content being replaced, which is then moved out to the top root.
			var RightSetChild = m_TopRightSet.transform.GetChild(0);
			this.gameObject.transform.parent = m_TopRightSet.gameObject.transform;
			RightSetChild.parent = m_TopUiRoot.transform;
			m_TopRightSet.PlayForward();
			m_SceneState.IsOnButton = false;
			return;

		}, true) ;
		// Reverse play starts only after the handler is registered, so its finish is caught.
		m_TopRightSet.PlayReverse();
	}
	
	/// <summary>
	/// 戻るボタンを押した時の処理
	/// </summary>
	public void OnBackButton()
	{
		// From the phase list, back leaves this panel for the playoff top set; from a match list,
		// back returns to the phase list.
		if(m_State == ScheduleDrawType.Top)
		{
			EventDelegate.Add(m_TopRightSet.onFinished,()=>{
				var RightSetChild = m_TopRightSet.transform.GetChild(0);
				m_PlayOffTopSet.transform.parent = m_TopRightSet.gameObject.transform;
				RightSetChild.parent = m_TopUiRoot.transform;
				// Unlike the other transitions, the outgoing child is also deactivated, since the
				// whole schedule panel is being left.
				RightSetChild.gameObject.SetActive(false);
				m_SceneState.Show = PlayOffScene.ShowType.Top;
				m_TopRightSet.PlayForward() ;
				m_SceneState.ChangeDefaultTitleDayTime();
				return;
				
			}, true) ;
			m_TopRightSet.PlayReverse();
		}else
		{
			EventDelegate.Add(m_TopRightSet.onFinished,()=>{
				var RightSetChild = m_TopRightSet.transform.GetChild(0);
				this.gameObject.transform.parent = m_TopRightSet.gameObject.transform;
				RightSetChild.parent = m_TopUiRoot.transform;
				// State returns to Top only once the tween finishes, so it reads MatchList during
				// the animation.
				m_State = ScheduleDrawType.Top;
				m_TopRightSet.PlayForward() ;
				m_Title.text = TextDataManagerBase<ChampionshipNames>.Change(GameStateManager.Instance.CurrentChampionship.open_number);
				return;
				
			}, true) ;
			m_TopRightSet.PlayReverse(); 
		}
	}

	/// <summary>
	/// フェーズの対戦履歴を取得します
	/// </summary>
	/// <param name="_id">該当フェーズのスケジュールID</param>
	/// <param name="_category">カテゴリー</param>
	public void GetMatchHistory(int _id,int _category)
	{
		if (m_isOnButton)
		{
			return;
		}
		m_isOnButton = true;

		// Set before the response arrives; the error callback puts it back to Top.
		m_State = ScheduleDrawType.MatchList;

		m_SelectCategory = _category;

		// _id is the phase's schedule id as passed by a list row; the reply goes to
		// ChampionshipGetMatchesCallback or ChampionshipGetMatchesCallbackError.
		var message = new Network.MessageChampionshipGetMatchSchedule(ChampionshipGetMatchesCallback,ChampionshipGetMatchesCallbackError)
		{
			ChampionshipScheduleId = _id
		};
		message.Send();
	}
	
	/// <summary>
	/// GetMatchHistoryのコールバック
	/// </summary>
	/// <param name="_message">MessageChampionshipGetMatchSchedule型のメッセージ。</param>
	/// <returns></returns>
	public bool ChampionshipGetMatchesCallback(Network.Message _message)
	{
		// The cast relies on the reply being the message built in GetMatchHistory.
		var ms = (Network.MessageChampionshipGetMatchSchedule)_message;
		var data = ms.MatchSchedules;

		m_ScheduleMatchSet.SetActive(true);
		// Clears rows from a previous phase before refilling.
		m_ScheduleMatchList.kill(true);
		// With null or empty data the list stays empty and the title keeps its previous text, yet
		// the transition below still runs.
		if(data != null)
		{
			if(data.Count > 0)
			{
				Debug.Log("対戦履歴 = " + data.Count);
				m_ScheduleMatchList.initTableView(new ArrayList(data));
				// The phase number is looked up from the schedule id carried back on the message
				// and paired with the category stored at request time.
				int phase = GameStateManager.Instance.CurrentChampionship.GetPhaseNumber(ms.ChampionshipScheduleId);
				m_Title.text = CategoryUtility.GetPhaseCategoryName(phase,m_SelectCategory);
			}
		}else{
			Debug.Log("data = null");
		}
		EventDelegate.Add(m_TopRightSet.onFinished,()=>{
			var RightSetChild =  m_TopRightSet.transform.GetChild(0);
			m_ScheduleMatchSet.transform.parent = m_TopRightSet.gameObject.transform;
			RightSetChild.parent = m_TopUiRoot.transform;
			m_TopRightSet.PlayForward() ;
			return;
			
		}, true) ;
		
		m_TopRightSet.PlayReverse();

		// The lock is released as soon as the tween starts, not when it ends.
		m_isOnButton = false;

		return true;
	}

	/// <summary>
	/// 対戦履歴取得に失敗した際の処理
	/// </summary>
	/// <param name="_message">リクエスト時に使ったメッセージ。</param>
	/// <param name="_error">エラーが発生した際の分類。</param>
	/// <param name="_status">エラーが発生した際のステータス情報</param>
	/// <returns></returns>
	public bool ChampionshipGetMatchesCallbackError(Network.Message _message, Network.ErrorType _error, Network.StatusCode _status)
	{
		// State, category and lock are reset before any dialog, so another request can be made
		// afterwards.
		m_State = ScheduleDrawType.Top;
		m_SelectCategory = 0;

		m_isOnButton = false;

		switch (_status)
		{
			// Both statuses show the invalid-schedule text and, once the dialog closes, reload the
			// PlayOff scene.
			case StatusCode.NO_CHAMPIONSHIP_ENTRY:
			case StatusCode.INVALID_SCHEDULE:// 他人が不正なフェーズが指定
				SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("CHAMPIONSHIP_INVALID_SCHEDULE"),
					()=>{SimpleDialogManager.Instance.Exit(()=>{
							GameStateManager.Instance.GotoScene(GameScene.PlayOff, true); });});
				return true;
				
			// These statuses show the not-member text and only close the dialog.
			case StatusCode.MATCH_SCHEDULE_NOT_FOUNT:
			case StatusCode.INVALID_OPPONENT_USER:
				SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("CHAMPIONSHIP_NOT_MEMVER"),
					()=>{SimpleDialogManager.Instance.Exit();});
				return true;
		}
		// Any other status is left unhandled here.
		return false;
	}
	
	/// <summary>
	/// スケジュールリストの初期化
	/// </summary>
	public void InitPhaseScheduleList()
	{
		// Any existing child means the list was already built.
		if (m_Grid.transform.childCount > 0) {
			return;
		}
		// Row index handed to SetInfo, where it picks the alternating background.
		int num = 0;
		foreach(var schedule in PhaseSchedules)
		{
			var obj = Instantiate(m_ListOrigin) as GameObject;
			obj.transform.parent = m_Grid.gameObject.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<PhaseScheduleListItem>().SetInfo(schedule,num);
			// The row button passes its schedule id and category to GetMatchHistory.
			obj.GetComponent<PhaseScheduleListItem>().callBack = GetMatchHistory;
			num++;
		}
		// Lays out the rows once all have been added.
		m_Grid.SetChildPisition();
	}
}
