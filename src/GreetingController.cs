/*
 * Drives a picker that sends one chosen greeting to a target user. Init shows the panel, stores
 * the target and finish callback, shows greeting ID 1 and hooks the send and cancel button tweens.
 * Clicking plays a scale tween; when it finishes, a closed picker builds its list from
 * GreetingDataList. Picking an item updates the label, ID and check marks before the list closes.
 * Sending posts a server message whose reply, like cancelling, goes through the finish callback
 * and hides the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GreetingController : MonoBehaviour
{

	#region SerializeField

	[SerializeField][Header("---挨拶用のリストデータ")]		private CListPoolCreator 		GreetingList 			= null;

	[SerializeField][Header("---アニメーションの拡縮用")]	private TweenScale 				TwScaleBackground 		= null;

	[SerializeField][Header("---選択した挨拶データを表示するラベル")] 		
															private UILabel					PopupListLabel			= null;

	[SerializeField][Header("---送信用 ボタンアニメーション")]			
															private TweenButtonCustom	 	SendTween				= null;

	[SerializeField][Header("---Cancel用 ボタンアニメーション")]			
															private TweenButtonCustom	 	CancelTween				= null;
	#endregion
	
	#region LocalMembers

	/// <summary>
	/// Flipped only in OnTweenScaleFinish, so it shows the state after the last scale tween ended;
	/// a click during a tween still sees the old state.
	/// </summary>
	private bool												m_isOpen				= false;		// ボタンの開閉状態
	private int													m_targetUserId			= 0;			// 送信対象の ユーザーID
	private int													m_greetingId			= 0;			// 選択した挨拶の ID
	/// <summary>
	/// List position, one less than the greeting ID it holds: index 0 is ID 1.
	/// </summary>
	private int													m_selectListIndex		= 0;			// 挨拶リストの選択したindex
	private float												prevDepth;
	private GreetingDataList									m_greetingDataList		= new GreetingDataList();		// 挨拶のスクリプト
	private FinishCallback										OnFinishCallback		= null;
	#endregion

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void  Start()
	{
	}
		
	/// <summary>
	/// Runs every frame because setUpListData clears an item's check mark whenever a pooled item is
	/// reused, so this re-marks whichever item holds the selected ID. GetGreetinMessage depends on
	/// the list that AllDataArray fills in OnTweenScaleFinish.
	/// </summary>
	private void Update()
	{
		// リストの生成が終わっていなければ 処理しない
		if( GreetingList.ItemPool != null )
		{
			// 挨拶リストアイテム
			GreetingListItem 	CTreetingItem = null;

			// 挨拶リストのリストデータを取得する
			List<Transform>		items		  =	GreetingList.ItemPool;
			
			// CListのオブジェクトを検索して チェックマークがついていなくても 選択されていたらついてるようにする
			for( int idx=0; idx < items.Count; ++idx )
			{
				if( items[idx] != null )
				{
					CTreetingItem = items[idx].GetComponent<GreetingListItem>();
					if( CTreetingItem != null )
					{
						CTreetingItem.CheckListActive( m_greetingDataList.GetGreetinMessage( m_selectListIndex ).ID );
					}
				}
			}
		}
	}

	void OnDestroy()
	{
		// リストクリエイターの入力イベントを消しておく
		GreetingList.InfiniteItemItemIsClickedEvent -= OnSelectGreetingItem;

		GreetingList.kill( false );

		m_greetingDataList.Kill();
		m_greetingDataList = null;
	}

	/// <summary>
	/// 使われる最初の初期化処理
	/// </summary>
	/// <param name="in_targetUserId">対象のUserId</param>
	public void Init( int in_targetUserId , FinishCallback in_callback )
	{
		// 表示オン
		this.gameObject.SetActive( true );

		// レイヤーをセットする
		TeamUtility.ChangeLayersChildlen( this.gameObject, LayerMask.LayerToName( this.transform.parent.gameObject.layer ) );

		m_targetUserId		= in_targetUserId;		// 送信対象のターゲットIDを代入
		OnFinishCallback	= in_callback;

		// ID 1 is the first list entry, so the label, m_greetingId and m_selectListIndex 0 all
		// describe the same greeting.
		PopupListLabel.text	= m_greetingDataList.GetGreetingStringData( 1 );	// 初期値の挨拶を表示する
		m_greetingId		= 1;												// 仮の初期初期id
		m_selectListIndex	= 0;												// リストの選択番号を初期化する

		// Sending and cancelling are triggered by the button tweens' finish events, not by clicks,
		// so each runs after its button animation ends.
		EventDelegate.Add( SendTween.onFinish, OnGreetingSend );
		EventDelegate.Add( CancelTween.onFinish, OnCancel );
	}

	/// <summary>
	/// ボタンを押した際の挙動
	/// </summary>
	public void OnClickButton()
	{
		// Tweenで スケールをかける
		if( !m_isOpen )
		{
			TwScaleBackground.PlayForward();
		}
		else
		{
			// Closing drops the pooled items and the click subscription; OnTweenScaleFinish adds
			// both back on the next open.
			TwScaleBackground.PlayReverse();
			// 開閉中の時はリストを生成しない。
			GreetingList.kill( true );
			GreetingList.InfiniteItemItemIsClickedEvent -= OnSelectGreetingItem;
		}
	}

	/// <summary>
	/// スケールのアニメーションが終わった時のコールバック
	/// </summary>
	public void OnTweenScaleFinish()
	{
		// 閉じていたら(初期化したら)
		if( !m_isOpen )
		{
			// リストの生成コールバック
			GreetingList.InfiniteItemItemIsClickedEvent += OnSelectGreetingItem;

			// リストを生成する
			GreetingList.initTableView( new System.Collections.ArrayList( m_greetingDataList.AllDataArray ), null, 0 );
		}

		// 上のものでリストを開いた状態に変更したらここで変更する
		m_isOpen = ! m_isOpen;
	}

	/// <summary>
	/// リスト内の項目アイテムを選択したときのコールバック
	/// </summary>
	/// <param name="in_index">リストの選択インデックス</param>
	public void OnSelectGreetingItem( int in_index )
	{
		Debug.Log( "<color=lime>" + "GreetingIndex = " + m_greetingDataList.GetGreetinMessage( in_index ).ID + " GreetingMessage = " + m_greetingDataList.GetGreetinMessage( in_index ).GreetingMessage + "</color>" );

		PopupListLabel.text	= m_greetingDataList.GetGreetinMessage( in_index ).GreetingMessage;
		m_greetingId		= m_greetingDataList.GetGreetinMessage( in_index ).ID;
		// Stored so Update keeps the check mark on this entry as pooled items are reused.
		m_selectListIndex	= in_index;

		// CListのオブジェクトを検索して チェックマークを解除する
		GreetingListItem 	CTreetingItem = null;

		// 挨拶リストのリストデータを取得する
		List<Transform>		items		  =	GreetingList.ItemPool;
		
		// Clears every pooled item's mark first, so only the clicked object shows one.
		for( int idx=0; idx < items.Count; ++idx )
		{
			if( items[idx] != null )
			{
				CTreetingItem = items[idx].GetComponent<GreetingListItem>();
				if( CTreetingItem != null )
				{
					CTreetingItem.CheckGreetingMessageSelect( false );
				}
			}
		}

		// 選択したものにチェックマークをかける
		CTreetingItem = GreetingList.getSelectObject().GetComponent<GreetingListItem>();
		if( CTreetingItem != null )
		{
			CTreetingItem.CheckGreetingMessageSelect( true );
		}

		//リバースのアニメーションを再生する
		this.Invoke( "InvokeTweenReverseStart" , 0.2f );
	}

	/// <summary>
	///  該当の項目を選択した際に最後にリストを閉じるリバースアニメーションを再生する
	/// </summary>
	public void InvokeTweenReverseStart()
	{
		// Runs 0.2 seconds after a pick, so the check mark shows briefly before the list closes;
		// m_isOpen changes only once OnTweenScaleFinish runs.
		TwScaleBackground.PlayReverse();
		
		// 開閉中の時はリストを生成しない。
		GreetingList.kill( true );
		GreetingList.InfiniteItemItemIsClickedEvent -= OnSelectGreetingItem;
	}

	/// <summary>
	/// サーバーへ挨拶メッセージを送信して OKだったらtrueで返りコールバック。
	/// </summary>
	public void OnGreetingSend()
	{
		//　サーバーへ挨拶のメッセージを送信
		Network.MessageGreetingSend msg = new Network.MessageGreetingSend( CallbackMessageGreetingSend, null );
		msg.TargetUserId	= m_targetUserId;			// 送信対象のIDをここで指定する
		msg.GreetingMessageId = m_greetingId;
		// The reply arrives in CallbackMessageGreetingSend, which reports true to the finish
		// callback.
		msg.Send();
	}

	/// <summary>
	/// 挨拶メッセージを送信した、コールバック。
	/// </summary>
	/// <param name="in_msg">In_message.</param>
	public bool CallbackMessageGreetingSend( Network.Message in_msg )
	{
		// 送信成功フラグをtrueにして送る
		if( OnFinishCallback != null )
		{
			OnFinishCallback( true );
			this.gameObject.SetActive( false );
		}

		return true;
	}

	/// <summary>
	/// キャンセル用の関数 (TweenButton専用)
	/// </summary>
	public void OnCancel()
	{
		// 送信失敗フラグをfalseにして送る
		if( OnFinishCallback != null )
		{
			OnFinishCallback( false );
			this.gameObject.SetActive( false );
		}
	}


	/// <summary>
	/// True when the greeting was sent, false on cancel.
	/// </summary>
	public delegate void FinishCallback( bool in_isSend );

}
