/*
 * Slides in a list of all tactics, marks the team's current tactic, and writes the tapped tactic
 * into the shared user team data. Init fills the list, subscribes OnListSelect, and plays the
 * slide-in, whose finish calls InitialTacticsList. Cancel unsubscribes and plays the slide back,
 * then runs the stored action once it finishes. During the tutorial only list index 0 accepts
 * taps, and entries other than tactics id 1 are greyed out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using DataBase;

public class TacticsSetting : MonoBehaviour
{
	/** 戦術リスト */
	[SerializeField, Header("戦術リスト") ] private CListPoolCreator TacticsList;

	/** タイトル用 */
	[SerializeField, Header("タイトル用") ] private UILabel TitleLabel;

	/** 移動アニメーション */
	[SerializeField, Header("移動アニメーション") ] private TweenPosition twPos;

	/** 戦術ID */
	private int m_selectTacticsId;

	/** 入れ替え終了したら外に情報を流すデリゲート */
	public changeEnd callBackChangeEnd;

	/** 選択が終わったら実行 */
	Action mSelectAction;

	void Start()
	{
			
	}

	void Update()
	{
	}

	void OnDestroy()
	{
		TacticsList.kill(false);
	}

	public void Kill()
	{
		TacticsList.kill(true);


	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(changeEnd in_callBackChangeEnd, float in_width)
	{
		if(callBackChangeEnd != null)
		{
			callBackChangeEnd = null;
		}
		callBackChangeEnd = in_callBackChangeEnd;

		// The list is built from every tactics record in the master data.
		TacticsList.initTableView(new ArrayList(DataBase.Tactics.AllDataToArray), null);
		// Each Init adds this handler once, and Cancel removes one.
		TacticsList.InfiniteItemItemIsClickedEvent += OnListSelect;

		// The team's current tactics id marks the matching list entry.
		this.m_selectTacticsId = TeamUtility._UserTeamData.tactics_id;

		// リスト内アイテム照合
		TacticsListItem l_item = null;
		List<Transform>	li = TacticsList.ItemPool;
		for(int i = 0; i < li.Count; i++) 
		{
			if(li[i] != null)
			{
				l_item = li[i].GetComponent<TacticsListItem>();
				if(l_item != null)
				{
					l_item.checkTacticesId(this.m_selectTacticsId);
				}
			}
		}

		// Slides from x = -in_width to 0; callWhenFinished names the method invoked on
		// eventReceiver, so renaming InitialTacticsList breaks this call.
		twPos.enabled = true;
		twPos.from = new Vector3(-in_width,0,0);
		twPos.to = new Vector3(0,0,0);
		twPos.eventReceiver = gameObject;
		twPos.callWhenFinished = "InitialTacticsList";
		twPos.PlayForward();

	}

	private void InitialTacticsList()
	{
		// どうぐ箱の選択を誘導
		if(!Singleton<GameStateManager>.Instance.IsFinishTutorial)
		{
			foreach(Transform transform in TacticsList.ItemPool)
			{
				TacticsListItem listItem_ = transform.GetComponent<TacticsListItem>();

				// Entries with tactics id 1 and inactive pooled entries keep their colour; every
				// other entry is tinted grey.
				if( listItem_.getTacticsId() == 1 || !listItem_.gameObject.activeSelf )	continue;
				foreach(UIWidget uiWidget in listItem_.GetComponentsInChildren<UIWidget>())
					uiWidget.color = new Color(0.5f, 0.5f, 0.5f);
			}
		}
	}

	public void OnListSelect( int in_listIndex )
	{
		// チュートリアルはどうぐ箱だけ
		if(!Singleton<GameStateManager>.Instance.IsFinishTutorial && in_listIndex != 0)		return;

		TacticsListItem l_item = null;
		System.Collections.Generic.List<Transform>	li = TacticsList.ItemPool;
		// Without an item pool the panel slides back and reports the end without changing the
		// tactics.
		if(li == null)
		{
			twPos.PlayReverse();
			this.callBackChangeEnd();
			return;
		}
		for(int i = 0; i < li.Count; i++) 
		{
			if(li[i] != null)
			{
				l_item = li[i].GetComponent<TacticsListItem>();
				if(l_item != null)
				{
					// Every highlight is cleared first so only the tapped entry ends up lit.
					l_item.changeBackLightActive(false);
				}
			}
		}
		l_item = TacticsList.getSelectObject().GetComponent<TacticsListItem>();
		if(l_item != null)
		{
			l_item.changeBackLightActive(true);
		}

		m_selectTacticsId = l_item.getTacticsId();
		// Written straight into the shared team data before the callback reports the end.
		TeamUtility._UserTeamData.tactics_id = this.m_selectTacticsId;

		this.callBackChangeEnd();
	}

	public void Cancel(Action in_action)
	{
		this.mSelectAction = in_action;
		this.TacticsList.InfiniteItemItemIsClickedEvent -= OnListSelect;
		this.twPos.enabled = true;
		this.twPos.eventReceiver = this.gameObject;
		// When the reverse slide finishes, SelectTacticsCallback runs the action passed in here.
		this.twPos.callWhenFinished = "SelectTacticsCallback";
		this.twPos.PlayReverse();
	}

	private void SelectTacticsCallback()
	{
		if(mSelectAction != null)	mSelectAction();
	}

	/// <summary>
	/// 入れ替え終了したか
	/// </summary>
	public delegate void changeEnd();
}
