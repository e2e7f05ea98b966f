/*
 * Runs the three friend-list tabs and their count badges. Each tab's enum value equals its index
 * in ToggleList. OnPushToggle reports tab changes made by the user to the registered callback,
 * while ChangeToggleActive switches tabs from code without calling it.
 */
using System;
using UnityEngine;

public class FriendListGroup : MonoBehaviour
{
	public enum EFriendList
	{
		Friends,
		Proposed,
		Proposing
	}

	public delegate void CallbackChangeListData(FriendListGroup.EFriendList in_eFriendList);

	private FriendListGroup.CallbackChangeListData m_callbackChangeListData;

	[SerializeField]
	[Header("---申請待ちの人数表示用")]
	private UISprite IconSprite;

	[SerializeField]
	private UILabel IconLabel;

	[SerializeField]
	[Header("---申請中の人数表示用")]
	private UISprite ProposingIconSprite;

	[SerializeField]
	private UILabel ProposingIconLabel;

	[SerializeField]
	[Header("---タブの配列")]
	private UIToggle[] ToggleList;

	/// <summary>
	/// Starts as Friends, so ChangeToggleActive(Friends) on a fresh instance returns false without
	/// touching the toggles.
	/// </summary>
	private FriendListGroup.EFriendList m_eFriendList;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetCallback(FriendListGroup.CallbackChangeListData in_callback)
	{
		this.m_callbackChangeListData = in_callback;
	}

	public void SetProposedCount(int in_count)
	{
		// Counts above 10 show as "10+", so 10 shows "10" and 11 shows "10+"; zero or a negative
		// count hides the badge.
		if (in_count > 0)
		{
			this.IconSprite.gameObject.SetActive(true);
			this.IconLabel.text = ((in_count <= 10) ? in_count.ToString() : "10+");
		}
		else
		{
			this.IconSprite.gameObject.SetActive(false);
		}
	}

	public void SetProposingCount(int in_count)
	{
		if (in_count > 0)
		{
			this.ProposingIconSprite.gameObject.SetActive(true);
			this.ProposingIconLabel.text = ((in_count <= 10) ? in_count.ToString() : "10+");
		}
		else
		{
			this.ProposingIconSprite.gameObject.SetActive(false);
		}
	}

	public bool ChangeToggleActive(FriendListGroup.EFriendList in_eFriendList)
	{
		if (this.m_eFriendList == in_eFriendList)
		{
			return false;
		}
		this.m_eFriendList = in_eFriendList;
		for (int i = 0; i < this.ToggleList.Length; i++)
		{
			this.ToggleList[i].value = (i == (int)in_eFriendList);
		}
		this.ChangeLabelColor();
		return true;
	}

	public void OnPushToggle()
	{
		// Events for a toggle turning off are ignored; only the toggle turning on is processed.
		if (!UIToggle.current.value)
		{
			return;
		}
		// The tab index comes from the second underscore-separated part of the toggle's name, e.g.
		// "Tab_2" gives Proposing; a name with no underscore, or a non-numeric part, throws.
		FriendListGroup.EFriendList eFriendList = (FriendListGroup.EFriendList)int.Parse(UIToggle.current.name.Split(new char[]
		{
			'_'
		})[1]);
		if (eFriendList != this.m_eFriendList)
		{
			this.m_eFriendList = eFriendList;
			// The proposed-count badge is hidden while the Proposed tab is selected and shown on
			// the other tabs.
			this.IconSprite.gameObject.SetActive(this.m_eFriendList != FriendListGroup.EFriendList.Proposed);
			if (this.m_callbackChangeListData != null)
			{
				this.m_callbackChangeListData(this.m_eFriendList);
			}
			this.ChangeLabelColor();
		}
	}

	public void ChangeLabelColor()
	{
		for (int i = 0; i < this.ToggleList.Length; i++)
		{
			if (i != (int)this.m_eFriendList)
			{
				// Unselected tab labels turn grey (about 127/255 per channel) and the selected one
				// turns white.
				this.ToggleList[i].GetComponentInChildren<UILabel>().color = new Color(0.49803922f, 0.49803922f, 0.49803922f);
			}
			else
			{
				this.ToggleList[i].GetComponentInChildren<UILabel>().color = new Color(1f, 1f, 1f);
			}
		}
	}
}
