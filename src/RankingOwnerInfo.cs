/*
 * Shows another user's team detail from the ranking list. It parks the detail panel off screen,
 * requests that user's data and keeps a loading overlay up. When OwnerDetail finishes
 * initialising, the overlay is removed, the team logo is set, and the ranking and button sets
 * slide out. Only after the ranking slide ends does the detail slide in and the title, date
 * background and text scroll hide. ChangeCenterBg reverses the logo and light toggles on the way
 * back.
 */
using UnityEngine;
using Network;
using DataBase;

public class RankingOwnerInfo : MonoBehaviour {
	[SerializeField]
	GameObject m_OwnerDetailRoot;
	[SerializeField]
	GameObject m_OwnerDetail;
	
	[SerializeField]
	private TweenPosition m_RankingDrawSet;
	
	[SerializeField]
	private TweenPosition m_ButtonSet;
	
	[SerializeField]
	[HeaderAttribute("--- チームロゴ ---")]
	UISprite m_Logo;
	[SerializeField]
	UISprite m_ButtomLight;
	[SerializeField]
	UISprite m_TopLight;
	
	
	[SerializeField]
	[HeaderAttribute("--- 非表示にするもの ---")]
	GameObject m_TitleSet;
	[SerializeField]
	GameObject m_DayTimeBg;
	[SerializeField]
	GameObject m_TextScroll;
	
	public void SendOwnerInfo(int _userId)
	{
		m_OwnerDetail.SetActive(true);
		// Starting one view width to the right lets the forward tween slide the detail in from off
		// screen.
		float viewWidth = m_OwnerDetailRoot.GetComponent<UIPanel>().GetViewSize().x;
		m_OwnerDetail.transform.localPosition = new Vector3(viewWidth,0,0);
		m_OwnerDetail.GetComponent<TweenPosition>().SetStartToCurrentValue();
		
		new MessageUserGetOther(SendOwnerInfoCallback, null)
		{
			UserId = _userId
		}.Send();
		
		LoadingManager.Instance.LoadingDraw();
		// Stays set until the Init completion callback clears it and destroys the loading object.
		LoadingManager.mIgnoreDestroy = true;
	}
	
	public bool SendOwnerInfoCallback(Network.Message _message)
	{
		MessageUserGetOther res = _message as MessageUserGetOther;
		// Reset runs before each Init, since the same detail object is reused for every user
		// shown.
		m_OwnerDetail.GetComponent<OwnerDetail>().Reset();
		m_OwnerDetail.GetComponent<OwnerDetail>().Init(
            res.User,
            null,
            () =>
            {
                LoadingManager.mIgnoreDestroy = false;
                LoadingManager.Instance.DestroyObj();

                m_Logo.spriteName = ManagerBase<OriginalTeams, OriginalTeamData>.Get(res.User.original_team_id).team_logo_id;
                
                EventDelegate.Add(m_RankingDrawSet.onFinished, () => {
                    m_OwnerDetail.GetComponent<TweenPosition>().PlayForward();

                    m_Logo.gameObject.SetActive(true);
                    m_ButtomLight.gameObject.SetActive(true);
                    m_TopLight.gameObject.SetActive(false);

                    m_TitleSet.SetActive(false);
                    m_DayTimeBg.SetActive(false);
                    m_TextScroll.SetActive(false);
                }, true);

                m_RankingDrawSet.PlayReverse();
                m_ButtonSet.PlayReverse();
            });

		return true;
	}
	

	public void ChangeCenterBg()
	{
		m_Logo.gameObject.SetActive(false);
		m_ButtomLight.gameObject.SetActive(false);
		m_TopLight.gameObject.SetActive(true);
	}
}
