/*
 * Shows a paged history list, gacha or draft depending on isGacha, fetching each page from the
 * server and filling a pooled table view from the reply. Paging handlers move the page cursor, set
 * the arrow buttons and call SetupHistory. On first use, SetupHistory slides the panel in and then
 * sends the request. The reply callbacks reset the cursor from the server's page and page count;
 * MaxPage is stored as that count plus one, so every displayed total subtracts one. Kill slides
 * the panel out and clears the cursor, and SetupHistory recreates it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DraftHistoryGroup : MonoBehaviour 
{
	#region 変数

	//! ページ数
	[SerializeField, Header( "ページ数" )]
	private UILabel				Page;
	//![左矢印のイベントリスナー
	[SerializeField,Header("左矢印ボタンのイベントリスナー")]
	private UIEventListener			LeftEvent;
	//![右矢印のイベントリスナー
	[SerializeField,Header("右矢印ボタンのイベントリスナー")]
	private UIEventListener			RightEvent;
	//![左矢印スキップ三角画像
	[SerializeField,Header("左矢印ボタンの画像(最初のページに戻る方)")]
	private UISprite				LeftSkipSprite2;
	//![右矢印スキップ三角画像
	[SerializeField,Header("右矢印ボタンの画像(最後のページに進む方)")]
	private UISprite				RightSkipSprite2;
	//! 移動アニメーション用
	[SerializeField, Header("移動アニメーション用")]
	private TweenPosition		TwPos;

	// リスト
	[SerializeField, Header( "---履歴リスト操作用" )]
	private CListPoolCreator	m_listPoolCreator	= null;
	//! ドラフト実行している履歴ない
	[SerializeField,Header("---ドラフトを一度も実行していないときの表示")]
	private UILabel			HistoryNotDataLabel;
	//! 履歴
	[SerializeField, Header("履歴のメインPanel")]
	private	UIPanel				MainPanel;
	//! 左矢印ボタン
	[SerializeField,Header("左矢印ボタン")]
	private	UIButton			LeftButton;
	//! 左矢印ボタン
	[SerializeField,Header("左矢印ボタン(最初のページに戻る方)")]
	private	UIButton			LeftSkipButton;
	//! 右矢印ボタン
	[SerializeField, Header("右矢印ボタン")]
	private	UIButton			RightButton;
	//! 右矢印ボタン
	[SerializeField,Header("右矢印ボタン(最後のページに進む方)")]
	private	UIButton			RightSkipButton;

	//!アニメーション終わったフラグ
	private bool 		m_isAnimFinish;

	/// ページカーソル管理
	private CCursolController	m_pageCursol		= null;
	//! 1つ前のIndex
	private int              m_prevIndex         = 1;
	#endregion

	#region プロパティ
	/// <summary>
	/// Read on each MessageSend to choose gacha or draft history requests.
	/// </summary>
	public bool isGacha { get; set; }
	/// <summary>
	/// Only matters when isGacha is set: sends gacha type 2 when true and 1 otherwise.
	/// </summary>
	public bool isRaid { get; set; }
	#endregion
	#region メソッド


	//! 初期化
	void Start()
	{
		LeftEvent.onPress		+= OnLeftPress;
		RightEvent.onPress		+= OnRightPress;
		// The real page range is set later by SetCursol in the reply callbacks.
		m_pageCursol = new CCursolController( 1, 1, 1, false );
	}

	void OnDestroy()
	{
		m_pageCursol	= null;

		LeftEvent.onPress -= OnLeftPress;
		RightEvent.onPress -= OnRightPress;

		m_listPoolCreator.kill( false );
	}

	#endregion

	#region 公開メソッド
	//! 削除
	public void Kill( System.Action in_callback )
	{
		// The list is cleared at once, but the callback and the cursor reset run only after the
		// reverse slide ends; SetOnFinished replaces the handler that SetupHistory set.
		TwPos.PlayReverse();
		TwPos.SetOnFinished( delegate
				{
					if ( in_callback != null ) in_callback();
					m_pageCursol = null;
				} );

		m_listPoolCreator.kill( true );
		// Makes the next SetupHistory slide the panel in again before it requests data.
		m_isAnimFinish = false;
	}
	#endregion

	#region イベントメソッド

	//! 左ページへ
	public void OnLeftPage() 
	{
        // If prevCursol leaves the index unchanged, nothing is updated or requested.
        m_prevIndex = m_pageCursol.Index;
		m_pageCursol.prevCursol();

        if (m_prevIndex == m_pageCursol.Index)
        {
            return;
        }

		// 最小ページに到達していたら
		if ( m_pageCursol.IsCheckMinOver() )
		{ 
			LeftButtonEnable( false );
			RightButtonEnable( true );
		}
		else
		{
			// Any page past the first keeps both directions enabled.
			LeftButtonEnable( true );
			RightButtonEnable( true );
		}
		// The reply callback may adjust the buttons again when it lands on page 1.
		SetupHistory();

	}

	//! 右ページへ
	public void OnRightPage() 
	{
        
        m_prevIndex = m_pageCursol.Index;
		m_pageCursol.advanceCursol();
        if (m_prevIndex == m_pageCursol.Index)
        {
            return;
        }

		// 最大ページに到達していたら
		if ( m_pageCursol.IsCheckMaxOver() )
		{ 
			LeftButtonEnable( true );
			RightButtonEnable( false );
		}
		else
		{
			LeftButtonEnable( true );
			RightButtonEnable( true );
		}
		SetupHistory();

	}

	//! 左スキップ
	public void OnLeftSkip() 
	{
        m_prevIndex = m_pageCursol.Index;
		// Cursor pages are 1-based, so index 1 is the first page.
		m_pageCursol.Index = 1;

        if (m_prevIndex == m_pageCursol.Index)
        {
            return;
        }
		if ( m_pageCursol.IsCheckMinOver() )
		{
			LeftButtonEnable( false );
			RightButtonEnable( true );
		}
		SetupHistory();
	}

	//! 右スキップ
	public void OnRightSkip() 
	{
        m_prevIndex = m_pageCursol.Index;
		// MaxPage is the server's page count plus one, so MaxPage-1 is the last page; e.g. a
		// server count of 5 gives MaxPage 6 and a jump to page 5.
		m_pageCursol.Index = m_pageCursol.MaxPage-1;
        if (m_prevIndex == m_pageCursol.Index)
        {
            return;
        }
		if ( m_pageCursol.IsCheckMaxOver() )
		{
			LeftButtonEnable( true );
			RightButtonEnable( false );
		}
		SetupHistory();

	}

	//! 左矢印おおきさ
	public void OnLeftPress( GameObject in_go, bool in_isPress ) 
	{
		// Shows the glow variant of the skip arrow while it is held and restores it on release.
		LeftSkipSprite2.spriteName = in_isPress ? "arrow1_ glow" : "arrow1";
	}

	//! 右矢印おおきさ
	public void OnRightPress( GameObject in_go, bool in_isPress ) 
	{
		RightSkipSprite2.spriteName = in_isPress ? "arrow1_ glow" : "arrow1";
	}

	//! 履歴セットアップ
	public void SetupHistory()
	{
		if ( m_pageCursol == null )
		{
			// Lets the group be set up again after Kill has cleared the cursor.
			m_pageCursol = new CCursolController( 1, 1, 1, false );
		}
		// Shows the page before the reply arrives; e.g. Index 2 with MaxPage 6 reads "2 / 5".
		Page.text = m_pageCursol.Index + " / " + (m_pageCursol.MaxPage-1);

		// The first call after Start or Kill slides the panel in from one view width to the left
		// and requests data only when the slide ends; later calls request at once.
		if ( !m_isAnimFinish )
		{
			TwPos.from =  new Vector3( -  MainPanel.GetViewSize().x, 0 , 0);
			TwPos.to   =  new Vector3( 0, 0, 0);
			TwPos.PlayForward();
			TwPos.SetOnFinished(delegate
					{
						m_isAnimFinish = true;
						MessageSend();
						LeftButtonEnable( false );
						// Right is enabled only for at least two pages, since MaxPage is the page
						// count plus one.
						RightButtonEnable( m_pageCursol.MaxPage > 2 );
					});
		}
		else
		{
			MessageSend();
		}

	}

	//! 送信
	private void MessageSend()
	{
		// Each request names its own reply callback and sends the cursor's current index as the
		// page.
		if (isGacha)
		{
			new Network.MessageGachaGetHistories(CallbackMessageGachaHistory)
			{
				Page = m_pageCursol.Index,
				GachaType = isRaid ? 2 : 1
			}.Send();
		}
		else
		{
			new Network.MessageDraftGetHistories(CallbackMessageDraftHistory)
			{
				Page = m_pageCursol.Index
			}.Send();
		}
		
	}

	//! ボタンの押せなくする
	private void AllButtonDisable()
	{
		// Greys out and disables all four arrow buttons; the callbacks use it when the server
		// reports no pages.
		List<UIButton> checkList = new List<UIButton>();
		checkList.Add( LeftButton );
		checkList.Add( LeftSkipButton );
		checkList.Add( RightButton );
		checkList.Add( RightSkipButton );
		foreach ( var button in checkList )
		{
			// Child widgets, including any on the button itself, are tinted so the arrow images
			// look disabled as well.
			foreach ( var widget in button.GetComponentsInChildren< UIWidget >() )
			{
				widget.color = Color.gray;
			}
			button.isEnabled = false;
		}

		checkList.Clear();
		checkList.TrimExcess();
		checkList = null;
	}

	//! 左ボタンの状態を変更
	private void LeftButtonEnable( bool in_isEnable )
	{
		// Left and its skip-to-first button always change together; RightButtonEnable does the
		// same for the right pair.
		List<UIButton> leftButtonList = new List<UIButton>();
		leftButtonList.Add( LeftButton );
		leftButtonList.Add( LeftSkipButton );
		foreach ( var button in leftButtonList )
		{
			foreach ( var widget in button.GetComponentsInChildren< UIWidget >() )
			{
				widget.color = in_isEnable ? Color.white : Color.gray;
			}
			button.isEnabled = in_isEnable;
		}

		leftButtonList.Clear();
		leftButtonList.TrimExcess();
		leftButtonList = null;
	}

	//! 右矢印ボタンの状態を変更
	private void RightButtonEnable( bool in_enable )
	{
		List<UIButton> rightButtonList = new List<UIButton>();
		rightButtonList.Add( RightButton );
		rightButtonList.Add( RightSkipButton );
		foreach ( var button in rightButtonList )
		{
			foreach ( var widget in button.GetComponentsInChildren< UIWidget >() )
			{
				widget.color = in_enable ? Color.white : Color.gray;
			}
			button.isEnabled = in_enable;
		}

		rightButtonList.Clear();
		rightButtonList.TrimExcess();
		rightButtonList = null;
	}

	#endregion

	#region コールバックメソッド

	//! CallBack
	public bool CallbackMessageGachaHistory( Network.Message in_msg )
	{
		// Ignores replies that arrive after Kill has cleared the cursor.
		if ( m_pageCursol == null ) return true;
		HistoryNotDataLabel.gameObject.SetActive(false);
		if ( in_msg != null )
		{
			Network.MessageGachaGetHistories data = ( in_msg as Network.MessageGachaGetHistories );
			// Takes the server's current page and stores its page count plus one as MaxPage.
			m_pageCursol.SetCursol( data.Page, 1, data.MaxPage+1, false );

			// The empty message appears only when the first page has no entries.
			if ( data.GachaHistories.Count == 0 && m_pageCursol.Index == 1 )
			{
				var ctlocalize = HistoryNotDataLabel.GetComponent<CTLocalize>();
				if ( ctlocalize )
				{
					ctlocalize.enabled= false;
				}
				HistoryNotDataLabel.text = DataBase.TextResources.Change("SPECIAL_MATCH_NO_GACHA");
				HistoryNotDataLabel.gameObject.SetActive(true);
			}
			
			// ボタン関連
			if ( m_pageCursol.MaxPage == 1 )
			{ 
				AllButtonDisable();
			}
			else if ( m_pageCursol.Index == 1 ) 
			{ 
				LeftButtonEnable( false );
				RightButtonEnable( m_pageCursol.MaxPage > 2 );
			}


			Page.text = m_pageCursol.Index + " / " + (m_pageCursol.MaxPage-1);


			// Rebuilds the pooled list from this page's entries.
			m_listPoolCreator.initTableView( new System.Collections.ArrayList( data.GachaHistories.ToArray() ) );
		}
		else
		{ 
			// A missing reply shows the no-data label.
			HistoryNotDataLabel.gameObject.SetActive(true);
		}

		return true;
	}


	public bool CallbackMessageDraftHistory( Network.Message in_msg )
	{
		if ( m_pageCursol == null ) return true;
		HistoryNotDataLabel.gameObject.SetActive(false);
		if ( in_msg != null )
		{
			Network.MessageDraftGetHistories data = ( in_msg as Network.MessageDraftGetHistories );
			// A reply of another message type is treated like no data.
			if ( data != null )
			{ 
				m_pageCursol.SetCursol( data.Page, 1, data.MaxPage+1, false );

				if ( data.DraftHistories.Count == 0 && m_pageCursol.Index == 1 )
				{
					HistoryNotDataLabel.gameObject.SetActive(true);
				}

				// ボタン関連
				if ( m_pageCursol.MaxPage == 1 )
				{ 
					AllButtonDisable();
				}
				else if ( m_pageCursol.Index == 1 ) 
				{ 
					LeftButtonEnable( false );
					RightButtonEnable( m_pageCursol.MaxPage > 2 );
				}
				Page.text = m_pageCursol.Index + " / " + (m_pageCursol.MaxPage-1);


				// Rebuilds the pooled list from this page's draft entries.
				m_listPoolCreator.initTableView( new System.Collections.ArrayList( data.DraftHistories.ToArray() ) );
			}
			else
			{ 
				HistoryNotDataLabel.gameObject.SetActive(true);
			}
		}
		else
		{ 
			HistoryNotDataLabel.gameObject.SetActive(true);
		}

		return true;
	}
	#endregion
}
