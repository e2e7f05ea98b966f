/*
 * Drives a quest confirmation window and its hand-off to the match view. DrawSelectInfo fills the
 * names and first-award slots from either the normal or the special tables, then scales the window
 * in with a TweenScale. The yes and no handlers accept input only after that tween has finished
 * and while no other click is pending. Each plays the tween in reverse, and when it ends the
 * window either closes or fades out to the match view. The match view is then set up from the
 * stored quest before fading back in. m_isOnButton and m_isAnimFinish are the shared state that
 * guards this sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class QuestSelectInfo : MonoBehaviour {
	/// <summary>
	/// Set by a yes or no click and cleared when that click's closing step runs or the window is
	/// redrawn; a second click is ignored in between.
	/// </summary>
	private bool m_isOnButton = false;
	public GameObject m_QuestSelectRoot;
	public UILabel m_QuestGroupName;
	public UILabel m_QuestName;
	public UILabel m_RewordExplanation;
	public UILabel m_StartCheck;
	public QuestGroupListData m_Group;
	public QuestListData m_Quest;

	public GameObject m_QuestAll;
	public GameObject m_MatchAll;

	public QuestMatchInfo m_MatchInfo;

	public GameObject[] m_Awards;
	public UITexture[] m_BonusImages;
	public UITexture[] m_BonusIcons;

	public TweenButtonCustom YesButton;
	public TweenButtonCustom NoButton;

	public delegate void ButtonCallBack(int _index);
	public ButtonCallBack callBack;

	/// <summary>
	/// True only from the end of the opening tween until the next click or redraw.
	/// </summary>
	private bool m_isAnimFinish = false;
	public bool IsAnimFinish{
		get{
			return m_isAnimFinish;
		}
	}

	void Start () {

	}
	
	void Update () {
	
	}

	/// <summary>
	/// isSpecial selects the special quest name tables and award list instead of the normal ones;
	/// both branches fill the same widgets the same way.
	/// </summary>
	public void DrawSelectInfo(QuestGroupListData _group, QuestListData _quest, bool isSpecial = false)
	{
		m_isAnimFinish = false;
		m_QuestSelectRoot.SetActive(true);
		m_Group = _group;
		m_Quest = _quest;
		if(isSpecial == false)
		{
			m_QuestGroupName.text = TextDataManagerBase<QuestGroupNames>.Change( _group.id );
			m_QuestName.text = TextDataManagerBase<QuestNames>.Change( _quest.questId );

			List<QuestAwardsData> awards = DataBase.QuestAwards.GetFirstAwardDataList(m_Quest.questId);
			// Every slot is hidden before the first awards.Count are shown, so slots from a
			// previously drawn quest do not remain; with 2 awards and 4 slots, only slots 0 and 1
			// are visible.
			for(int i = 0; i < m_Awards.Length; i++){
				m_Awards[i].SetActive(false);
			}
			for(int i = 0; i < awards.Count; i++){
				m_Awards[i].SetActive(true);
			}
			// awardCount keeps the image and icon arrays in step with the slots. A player award
			// shows that player's face and a fixed player icon, an item award hides the face and
			// uses the item's icon, and an entry with neither id leaves that slot's widgets as
			// they were.
			int awardCount = 0;
			foreach(QuestAwardsData data in awards){
				if(data.player_id != 0){
					m_BonusImages[awardCount].gameObject.SetActive(true);
					m_BonusImages[awardCount].mainTexture = TextureManager.GetFaceTexture(data.player_id, DataBase.Players.Get(data.player_id).original_team_id, true, false, false, true);
					ItemUtility.UpdateItemIcon(m_BonusIcons[awardCount], "item_icon00_player");
				}else if(data.item_id != 0){
					m_BonusImages[awardCount].gameObject.SetActive(false);
					ItemUtility.UpdateItemIcon(m_BonusIcons[awardCount], DataBase.Items.Get(data.item_id).icon);
				}
				awardCount ++;
			}
		}
		else
		{
			m_QuestGroupName.text = TextDataManagerBase<SpecialQuestGroupNames>.Change( _group.id );
			m_QuestName.text = TextDataManagerBase<SpecialQuestNames>.Change( _quest.questId );

			List<SpecialQuestAwardsData> awards = DataBase.SpecialQuestAwards.GetFirstAwardDataList(m_Quest.questId);
			for(int i = 0; i < m_Awards.Length; i++){
				m_Awards[i].SetActive(false);
			}
			for(int i = 0; i < awards.Count; i++){
				m_Awards[i].SetActive(true);
			}
			int awardCount = 0;
			foreach(SpecialQuestAwardsData data in awards){
				if(data.player_id != 0){
					m_BonusImages[awardCount].gameObject.SetActive(true);
					m_BonusImages[awardCount].mainTexture = TextureManager.GetFaceTexture(data.player_id, DataBase.Players.Get(data.player_id).original_team_id, true, false, false, true);
					ItemUtility.UpdateItemIcon(m_BonusIcons[awardCount], "item_icon00_player");
				}else if(data.item_id != 0){
					m_BonusImages[awardCount].gameObject.SetActive(false);
					ItemUtility.UpdateItemIcon(m_BonusIcons[awardCount], DataBase.Items.Get(data.item_id).icon);
				}
				awardCount ++;
			}
		}

		// Clearing first drops any callbacks still queued on the tween; the one-shot callback
		// added here marks the open animation finished and clears the list again, so the close
		// callbacks added by the click handlers run alone.
		gameObject.GetComponent<TweenScale>().onFinished.Clear();
		EventDelegate.Add(gameObject.GetComponent<TweenScale>().onFinished, ()=>{
			m_isAnimFinish = true;
			gameObject.GetComponent<TweenScale>().onFinished.Clear();
		}, true);

		gameObject.GetComponent<TweenScale>().PlayForward();

		// Buttons and the click lock are reset on every draw so the reopened window can take input
		// again.
		YesButton.Reset();
		NoButton.Reset();
		m_isOnButton = false;
	}

	/// <summary>
	/// Ignored while a click is pending or the open tween has not finished; otherwise the window
	/// scales back and MoveEndWindowToSelect hides it once the reverse tween ends.
	/// </summary>
	public void OnClickNoButton()
	{
		if(m_isOnButton == true)
			return;
		if(m_isAnimFinish == false)
			return;
		m_isAnimFinish = false;
		m_isOnButton = true;
		EventDelegate.Add(gameObject.GetComponent<TweenScale>().onFinished, ()=>{
			MoveEndWindowToSelect();
		}, true);
		
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}

	/// <summary>
	/// Same guards as the no button, but the end of the reverse tween leads to the match view
	/// instead.
	/// </summary>
	public void OnClickYesButton()
	{
		if(m_isOnButton == true)
			return;
		if(m_isAnimFinish == false)
			return;
		m_isAnimFinish = false;
		m_isOnButton = true;
		EventDelegate.Add(gameObject.GetComponent<TweenScale>().onFinished, ()=>{
			MoveEndWindowToMatch();
		}, true);
		
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}

	public void MoveEndWindowToSelect()
	{
		m_QuestSelectRoot.SetActive(false);

		m_isOnButton = false;
	}

	public void MoveEndWindowToMatch()
	{
		// The view switch happens in the fade-out callback, so it takes place while the screen is
		// covered.
		Singleton<FadeManager>.Instance.FadeOut(0.5f, FadeOutMatchCallback);
		
		m_isOnButton = false;
	}

	/// <summary>
	/// While faded, hides the bottom menu, this window and the quest view, shows the match view,
	/// and prepares the match info from m_Quest before fading back in.
	/// </summary>
	public void FadeOutMatchCallback()
	{
		Singleton<GrandMenuManager>.Instance.BottomSet.SetActive(false);
		m_QuestSelectRoot.SetActive(false);
		
		m_QuestAll.SetActive(false);
		m_MatchAll.SetActive(true);
		
		m_MatchInfo.SetMatchInfo(m_Quest);
		m_MatchInfo.ResetMoveInfo();
		m_MatchInfo.ResetVsAlpha();
		
		Singleton<FadeManager>.Instance.FadeIn(0.5f, FadeInMatchCallback);
	}
	
	/// <summary>
	/// Starts the match info movement only after the fade-in has completed.
	/// </summary>
	public void FadeInMatchCallback()
	{
		m_MatchInfo.MoveStart();
	}
}
