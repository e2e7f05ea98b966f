/*
 * Runs the item screen: on start it waits for the scene to load, fetches the user's item stacks
 * from the server, builds the scrolling list and then slides the windows in. Tapping a row stores
 * the item and opens either the player-picking window or the request window. Confirming in the
 * request window branches on the item's master effect type: it sends a point-recovery request,
 * shows a message, or offers a jump to another scene. m_ModeState and m_PreviousModeState decide
 * which window slides back in after a reverse tween and what the back button does. The item list
 * lives both here and in GameStateManager.UserItemStacks, and is re-read from there after server
 * updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using RENLEZA;
using RENLEZA.Item;
using Network;
using DataBase;
using T = DataBase.TextResources;
using ItemData = Network.ItemData;

/// <summary>
/// アイテムシーン
/// </summary>
public partial class ItemScene : MonoBehaviour
{
	/// <summary>
	/// Set to Tag1 once the first list load finishes and to Tag2 by OnClickTag2.
	/// </summary>
	[HeaderAttribute("--- タグウィンドウのタイプ ---")]
	[SerializeField]
	private TagState	m_TagState;
	/// <summary>
	/// Written only through ChangeState, so m_PreviousModeState always holds the mode before it;
	/// ReverseWindowEnd reads both.
	/// </summary>
	private ModeState	m_ModeState;		//ページ遷移の状態
	private ModeState	m_PreviousModeState;	//一つ前の状態
	
	[HeaderAttribute(" --- 通常アイテム関連 ---")]
	//ウィンドウ
	public GameObject m_ItemMainWindow; //メインウィンドウ
	/// <summary>
	/// Its ItemRequestWindow gets its Ok and Cancel callbacks re-wired every time the list is
	/// built.
	/// </summary>
	public GameObject m_RequestWindow; //使用するアイテムの情報ウィンドウ
	public UILabel m_NonItemLabel; //アイテムなしウィンドウ
	public CListPoolCreator m_listCreator; //アイテムの表示リスト
	public UIScrollBar m_ScrollBer;	//リストのスクロールバー
	
	[SerializeField]
	private ItemPlayerWindow m_ItemPlayerWindow = null;
	[SerializeField]
	private UIPanel m_RootPanel = null; //一番上のルートレイヤー
	
	[SerializeField]
	private PlayerDetail m_PlayerDetail = null;
	
	/// <summary>
	/// Saved just before a recovery request so the result dialog can show "before &gt;&gt; after".
	/// </summary>
	[SerializeField]
	private int m_OldPoint = 0; //回復前のポイント

	//ネット完了フラグ
	private bool mIsFinishNetwork = false;

	/// <summary>
	/// CreateItemStackList replaces this with the sorted list handed to the list creator, so row
	/// indices match this order.
	/// </summary>
	private List<ItemData> m_ItemList; //所持アイテム一覧
	private ItemData m_CurrentItemData; //選択されたアイテムデータ
	//-----------------------------------------------------------------------------------
	/// <summary>
	/// 初期処理
	/// </summary>
	private IEnumerator Start()
	{
		// A zero-length fade-out covers the screen before anything is built.
		FadeManager.Instance.FadeOut( 0.0f , null , false , true );
		// Yields once per frame until the scene load flag is raised.
		while( !GameStateManager.Instance.IsFinishSceneLoad )
		{
			yield return true;
		}

		DebugManager.GetInstance();

		LoadingManager.Instance.SceneChangeLoadingDraw();
		mIsFinishNetwork = false;

		// The callback registers the back handler and sends the item list request; the coroutine
		// then continues straight to the polling loop below and waits for the response.
		GameStateManager.Instance.StartGame( () =>
		{
			GrandMenuManager.Instance.BackCallback = GrandMenuBackCallBack;
			//所持アイテムリストの取得
			SendItemStackGetList();
		}, false, false );
		
		// Released by InitItemListCallBack once the list and request callbacks exist.
		while( !mIsFinishNetwork )
		{
			yield return true;
		}
		
		// The player window is set up only after the items are loaded.
		m_ItemPlayerWindow.Initial( this );
		
		//プレイヤーリストが作成された後に実行
		while( !m_ItemPlayerWindow.IsFinishCreatePlayerList() )
		{
			yield return true;
		}

		// Parks all four windows one screen width to the left and records that as each tween's
		// start. PlayForward then slides a window in to x = 0, and PlayReverse sends it back; for
		// example, on a 1080-wide screen the windows start at x = -1080.
		float	xpos = -Screen.width;
		m_ItemMainWindow.transform.localPosition = new Vector3( xpos, 22f, 0f );
		( m_ItemMainWindow.GetComponent<TweenPosition>() ).SetStartToCurrentValue();
		m_RequestWindow.transform.localPosition = new Vector3( xpos, 22f, 0f );
		( m_RequestWindow.GetComponent<TweenPosition>() ).SetStartToCurrentValue();
		m_ItemPlayerWindow.transform.localPosition = new Vector3( xpos, 30f, 0f );
		( m_ItemPlayerWindow.GetComponent<TweenPosition>() ).SetStartToCurrentValue();
		m_PlayerDetail.transform.localPosition = new Vector3( xpos, 30f, 0f );
		( m_PlayerDetail.GetComponent<TweenPosition>() ).SetStartToCurrentValue();

		// Removes the loading display before the fade-in so it is not visible over the list.
		LoadingManager.Instance.DestroyObj();

		// When the half-second fade-in ends, the main window slides in.
		FadeManager.Instance.FadeIn( 0.5f , () => ( m_ItemMainWindow.GetComponent<TweenPosition>() ).PlayForward() , false, true );
	}

	//------------------------------------------------------------------------------------
	//モードの切り替え
	private void ChangeState( ModeState state )
	{
		// Saves the outgoing mode so ReverseWindowEnd can tell where the user came from.
		m_PreviousModeState = m_ModeState;
		m_ModeState = state;
	}

	//------------------------------------------------------------------------------------

	//おまけタグが押された時の処理
	public void OnClickTag1()
	{
		if( m_TagState == TagState.Tag1 )
		{
			return;
		}
	}

	//通常タグが切り替わった時の処理
	public void OnClickTag2()
	{
		// Hides the list and its scroll bar when switching to the second tag.
		m_listCreator.gameObject.SetActive( false );	//リスト非表示
		m_ScrollBer.gameObject.SetActive( false );	//スクロールバー非表示

		m_TagState = TagState.Tag2;
	}

	//アイテム情報ウィンドウで使用しないが押された時の処理
	public void OnClickCancelButton()
	{
		//期限切れ済みアイテムの場合、リストの更新を行う.
		if( ( m_CurrentItemData.expires_at != 0 ) && 
			( System.DateTime.Now > Utility.ToDateTime( m_CurrentItemData.expires_at ) ) )
		{
			// The selected stack has a nonzero expiry that has already passed. The stacks are
			// re-fetched from the server and the list is rebuilt; UpdateItemListCallBack also
			// returns to ItemTop and reverses the request window.
			GameStateManager.Instance.UserItemStacks.GetServer( ( bool isSuccess ) =>
			{
				m_ItemList = GameStateManager.Instance.UserItemStacks.Value;
				UpdateItemListCallBack();
			}, true );
		}
		else
		{
			// The item has not expired, so only the request window slides out and the main window
			// returns through ReverseWindowEnd.
			ChangeState( ModeState.ItemTop );
			m_RequestWindow.GetComponent<TweenPosition>().PlayReverse();
		}
	}

	//アイテム情報ウィンドウで使用するが押された時の処理
	public void OnClickOkButton( ItemData _itemData )
	{
		var request = m_RequestWindow.GetComponent<ItemRequestWindow>();

		//溢れてるかも返してみる。
		var user = GameStateManager.Instance.User.Value;
		// The effect type is taken from the master item table by item_id, not from the stack's own
		// effect_id.
		var masterData = DataBase.ManagerBase<DataBase.Items, DataBase.ItemData>.Get( _itemData.item_id );
		// With no user data loaded, confirming does nothing.
		if( user != null )
		{
			var effectType = (ItemEffectId)masterData.effect_id;

			switch( effectType )
			{
				//破棄判定なし.
				case ItemEffectId.CurrencyPoint:
				case ItemEffectId.TeamPoint:
				case ItemEffectId.QuestPoint:
				case ItemEffectId.LegendPoint:
					break;
				case ItemEffectId.IncreaseMatchPoint:
					// Recovery is requested only while below the maximum. For example, match_point
					// 3 with max 10 sends the request and stores 3 in m_OldPoint. At 10 of 10 a
					// one-button dialog shows instead, and closing it returns to ItemTop through
					// SimpleDialogCallback.
					if( user.match_point < user.max_match_point )
					{
						m_OldPoint = user.match_point;
						SendRecoverPointByItem( _itemData );
					}
					else
					{
						SimpleDialogManager.Instance.PopUp(
							DialogParam.BUTTON_NUM.ONE,
							TextDataManager.Change( T.ITEM_ERROR_MESSAGE_MATCH_PT_MAX ),
							SimpleDialogCallback );
						SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManager.Change( T.COMMON_BUTTON_YES ) );
					}
					break;
				case ItemEffectId.IncreaseTrainingPoint:
					// Same rule as the match-point case, applied to training points.
					if( user.training_point < user.max_training_point )
					{
						m_OldPoint = user.training_point;
						SendRecoverPointByItem( _itemData );
					}
					else
					{
						SimpleDialogManager.Instance.PopUp(
							DialogParam.BUTTON_NUM.ONE, 
							TextDataManager.Change( T.ITEM_ERROR_MESSAGE_TRAINING_PT_MAX ),
							SimpleDialogCallback );
						SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManager.Change( T.COMMON_BUTTON_YES ) );
					}
					break;
				case ItemEffectId.IncreaseStamina:
					break;
				case ItemEffectId.FriendMatchLetter:
					// This check runs the other way from the point cases: the letter is usable
					// only when friendly_match_cnt is zero or less. Any remaining count shows the
					// parameter-max message.
					if( user.friendly_match_cnt <= 0 )
					{
						m_OldPoint = user.friendly_match_cnt;
						SendRecoverPointByItem( _itemData );
					}
					else
					{
						SimpleDialogManager.Instance.PopUp(
							DialogParam.BUTTON_NUM.ONE,
							TextDataManager.Change( T.ITEM_ERROR_MESSAGE_PARAMETER_MAX ),
							SimpleDialogCallback );
						SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManager.Change( T.COMMON_BUTTON_YES ) );
					}
					break;
				// Tickets are not used here; a two-button dialog offers to move to the Draft
				// scene, and its other action only closes the dialog.
				case ItemEffectId.PreTicket:
				case ItemEffectId.DraftTicket:
					SimpleDialogManager.Instance.PopUp(
						DialogParam.BUTTON_NUM.TWO,
						string.Format(
							TextDataManager.Change( T.ITEM_RECOMMEND_MESSAGE ),
							TextDataManager.Change( T.COMMON_DRAFT ) ),
						() => { GameStateManager.Instance.GotoScene( GameScene.Draft ); },
						() => SimpleDialogManager.Instance.Exit() );
					break;
				case ItemEffectId.Breakthrough:
					SimpleDialogManager.Instance.PopUp(
						DialogParam.BUTTON_NUM.TWO,
						string.Format(
							TextDataManager.Change( T.ITEM_RECOMMEND_MESSAGE ),
							TextDataManager.Change( T.BREAKTHROUGH_TITLE ) ),
						() => { GameStateManager.Instance.GotoScene( GameScene.Breakthrough ); },
						() => SimpleDialogManager.Instance.Exit() );
					break;
				case ItemEffectId.PlayerCapacity:
					break;
				case ItemEffectId.PlayerExpUp:
					break;
				case ItemEffectId.PlayerLevelUp:
					break;
				// Gacha tickets point the user to the SpecialMatch scene.
				case ItemEffectId.GachaTicket:
					SimpleDialogManager.Instance.PopUp(
						DialogParam.BUTTON_NUM.TWO,
						string.Format(
							TextDataManager.Change( T.ITEM_RECOMMEND_MESSAGE ),
							TextDataManager.Change( T.SPECIAL_MATCH_TITLE ) ),
						() => { GameStateManager.Instance.GotoScene( GameScene.SpecialMatch ); },
						() => SimpleDialogManager.Instance.Exit() );
					break;
				case ItemEffectId.UniqueBreakthrough:
					SimpleDialogManager.Instance.PopUp(
						DialogParam.BUTTON_NUM.TWO,
						string.Format(
							TextDataManager.Change( T.ITEM_RECOMMEND_MESSAGE ),
							TextDataManager.Change( T.BREAKTHROUGH_TITLE ) ),
						() => { GameStateManager.Instance.GotoScene( GameScene.Breakthrough ); },
						() => SimpleDialogManager.Instance.Exit() );
					break;
				// Any other effect id gets the parameter-max message with a single button.
				default:
					SimpleDialogManager.Instance.PopUp(
						DialogParam.BUTTON_NUM.ONE,
						TextDataManager.Change( T.ITEM_ERROR_MESSAGE_PARAMETER_MAX ),
						SimpleDialogCallback );
					break;
			}
		}
	}
	//------------------------------------------------------------------------------------
	//アイテムスタックリスト取得通信
	public void SendItemStackGetList()
	{
		// The response is handled by InitItemListCallBack.
		var message = new MessageUserItemStackGetList( this.InitItemListCallBack );
		message.Send();
	}
	//------------------------------------------------------------------------------------
	//ポイント回復の通信
	public void SendRecoverPointByItem( ItemData _itemData )
	{
		// On success SendRecoverCallBack runs; on error SendRecoverCallBackError runs. The stack
		// is identified by item_id together with expires_at.
		MessageUserItemStackRecoverPointByItem message = new MessageUserItemStackRecoverPointByItem( this.SendRecoverCallBack, this.SendRecoverCallBackError );
		
		message.ItemId = _itemData.item_id;
		message.ExpiresAt = _itemData.expires_at;
		
		message.Send();
	}

	//------------------------------------------------------------------------------------
	//リストの作成完了
	public bool InitItemListCallBack( Message _message )
	{
		// Handles the first list response. It stores the stacks in the singleton and locally,
		// builds the list, wires the request window, sets Tag1 and finally releases Start's wait.
		m_listCreator.gameObject.SetActive( true );

		var message = (MessageUserItemStackGetList)_message;
		//スクロールバーを表示する
		m_ScrollBer.gameObject.SetActive( true );

		//取得したユーザーアイテムリストをシングルトンに格納する
		GameStateManager.Instance.UserItemStacks.UpdateData( message.UserItemStacks );

		//取得したユーザーアイテムリストをローカル変数に格納する
		m_ItemList = message.UserItemStacks;

		//所持アイテムリストの作成
		CreateItemStackList();
		
		var request = m_RequestWindow.GetComponent<ItemRequestWindow>();
		
		request.OkCallback		= OnClickOkButton;
		request.CancelCallback	= OnClickCancelButton;

		m_TagState = TagState.Tag1;

		Debug.Log( "InitItemScene End" );

		// Only logs whether the event is open; isOpen is read again in SendRecoverCallBack to
		// choose the next scene.
		if( GameStateManager.Instance.isOpen )
		{
			Debug.Log( "<color=lime>開催中</color>" );
		}
		else
		{
			Debug.Log( "<color=red>未開催</color>" );
		}

		// Kept last so Start does not move on before the list and the callbacks exist.
		mIsFinishNetwork = true;

		return true;
	}
	
	//リストの更新.
	public void UpdateItemList()
	{
		// Rebuilds from the current m_ItemList without any request, so callers set m_ItemList
		// first.
		m_listCreator.gameObject.SetActive( true );
		//スクロールバーを表示する
		m_ScrollBer.gameObject.SetActive( true );

		//所持アイテムリストの作成
		CreateItemStackList();
		
		var request = m_RequestWindow.GetComponent<ItemRequestWindow>();
		
		request.OkCallback		= OnClickOkButton;
		request.CancelCallback	= OnClickCancelButton;
	}
	
	/// <summary>
	/// Rebuilds the list and reverses the request window in ItemTop mode, so ReverseWindowEnd then
	/// slides the main window back in.
	/// </summary>
	public bool UpdateItemListCallBack()
	{
		UpdateItemList();
		
		ChangeState( ModeState.ItemTop );
		m_RequestWindow.GetComponent<TweenPosition>().PlayReverse();
		
		return true;
	}

	//ポイント回復の通信
	public bool SendRecoverCallBack( Message _message )
	{
		ItemRequestWindow request = m_RequestWindow.GetComponent<ItemRequestWindow>();
		MessageUserItemStackRecoverPointByItem message = (MessageUserItemStackRecoverPointByItem)_message;
		
		string window1Str = string.Empty;
		string window2Str = string.Empty;
		string window3Str = string.Empty;
		
		{
			// Works on a copy of the singleton's stack list. UpdateToList merges the returned
			// stack into the copy, and the singleton is replaced only if it reports a change. The
			// user is then replaced with the server's copy and m_ItemList is re-read.
			var mGameStateManager = GameStateManager.Instance;
			var trainingPoint     = mGameStateManager.User.Value.training_point;
	
			var itemUserItemStacksData = new List<ItemData>( mGameStateManager.UserItemStacks.Value );
		
			//データの置き換えが存在していたら.
			if( ItemUtility.UpdateToList( message.UserItemStack, itemUserItemStacksData ) )
			{
				//アイテムスタックを更新.
				mGameStateManager.UserItemStacks.UpdateData( itemUserItemStacksData );
			}
			
			//ユーザーを更新.
			mGameStateManager.User.UpdateData( message.User );
			Debug.Log( "<color=gray>ユーザーデータを更新した</color>" );
			
			//现在のアイテム情報をシングルトンから取ってくる.
			m_ItemList = GameStateManager.Instance.UserItemStacks.Value;
		}
		
		//現在のユーザー情報をシングルトンから取ってくる.
		Network.UserData user = GameStateManager.Instance.User.Value;
		
		// Switches on the returned stack's effect_id. Only these three effects open a result
		// dialog; any other effect returns with none.
		switch( (ItemEffectId)message.UserItemStack.effect_id )
		{
		//試合Pt.
		case ItemEffectId.IncreaseMatchPoint:
			window1Str = string.Format(
				TextDataManager.Change( T.ITEM_USE_RESULT_MESSAGE ),
				TextDataManager.Change( T.COMMON_GAME_COST) );

			//ポイントの回復前・回復後
			window2Str = m_OldPoint.ToString() + " >> " + user.match_point.ToString();

			window3Str = string.Format(
				TextDataManager.Change( T.ITEM_RECOMMEND_MESSAGE ),
				TextDataManager.Change( T.COMMON_QUEST ) );

			// Points the user to Quest by default; while isOpen is true, the championship text and
			// the PlayOff scene are used instead.
			GameScene nextScene = GameScene.Quest;
			if( GameStateManager.Instance.isOpen )
			{
				window3Str = string.Format(
				TextDataManager.Change( T.ITEM_RECOMMEND_MESSAGE ),
				TextDataManager.Change( T.COMMON_CHAMPIONSHIP ) );
				nextScene = GameScene.PlayOff;
			}

			// One action closes the dialog and then changes scene; the other is
			// UseOkButtonCallBack, which closes it and rebuilds the list. The buttons are
			// relabelled after PopUp.
			SimpleDialogManager.Instance.PopUp(
				DialogParam.BUTTON_NUM.TWO,
				window1Str + "\n\n" + window2Str + "\n\n" + window3Str,
				() => SimpleDialogManager.Instance.Exit( () => GameStateManager.Instance.GotoScene( nextScene ) ),
				UseOkButtonCallBack );

			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT, TextDataManager.Change( T.COMMON_BUTTON_BACK ) );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManager.Change( T.COMMON_BUTTON_MIGRATE ) );
			
			break;
		//育成Pt.
		case ItemEffectId.IncreaseTrainingPoint:
			window1Str = string.Format(
				TextDataManager.Change( T.ITEM_USE_RESULT_MESSAGE ),
				TextDataManager.Change( T.COMMON_TRAINING_COST ) );
			
			//ポイントの回復前・回復後
			window2Str = m_OldPoint.ToString() + " >> " + user.training_point.ToString();
			
			window3Str = string.Format(
				TextDataManager.Change( T.ITEM_RECOMMEND_MESSAGE ),
				TextDataManager.Change( T.COMMON_TRAINING_AUTO ) );
			
			SimpleDialogManager.Instance.PopUp(
				DialogParam.BUTTON_NUM.TWO,
				window1Str + "\n\n" + window2Str + "\n\n" + window3Str,
				() => SimpleDialogManager.Instance.Exit( () => GameStateManager.Instance.GotoScene( GameScene.Training ) ),
				UseOkButtonCallBack );
			
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT, TextDataManager.Change( T.COMMON_BUTTON_BACK ) );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManager.Change( T.COMMON_BUTTON_MIGRATE ) );
			
			break;
		//親善試合開催状(練習試合・親善試合).
		case ItemEffectId.FriendMatchLetter:
			// No before/after line is shown for the letter.
			window1Str = TextDataManager.Change( T.UNFRIENDLYMATCH_RECOVERY );

			window3Str = string.Format(
				TextDataManager.Change( T.ITEM_RECOMMEND_MESSAGE ),
				TextDataManager.Change( T.COMMON_UNFRIENDLY_MATCH ) );
			
			SimpleDialogManager.Instance.PopUp(
				DialogParam.BUTTON_NUM.TWO,
				window1Str + "\n\n" + window3Str,
				() => SimpleDialogManager.Instance.Exit( () =>
				{
					// Set before the scene change so FriendlyMatchScene starts in the
					// UnFriendlyMatch type.
					RENLEZA.UserMatch.FriendlyMatchScene.InitialUserMatchType = RENLEZA.UserMatch.UserMatchType.UnFriendlyMatch;
					GameStateManager.Instance.GotoScene( GameScene.FriendlyMatch );
				} ),
				UseOkButtonCallBack );
			
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT, TextDataManager.Change( T.COMMON_BUTTON_BACK ) );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManager.Change( T.COMMON_BUTTON_MIGRATE ) );
			
			break;
		}
		
		return true;
	}
	
	//ポイント回復の通信(エラー）
	public bool SendRecoverCallBackError( Message _message, ErrorType _error, StatusCode _status )
	{
		// Only ITEM_EXPIRED is handled here and returns true; any other status returns false.
		if( _status == StatusCode.ITEM_EXPIRED ) //期限切れ
		{
			SimpleDialogManager.Instance.PopUpUseExpiredItem( () =>
			{
				SimpleDialogManager.Instance.Exit( () =>
				{
					//期限切れ済みアイテムを除去
					GameStateManager.Instance.UserItemStacks.Value.RemoveAll(
						( item ) =>
						{
							return ( item.expires_at != 0
									&& System.DateTime.Now > Utility.ToDateTime( item.expires_at ) );
						} );

					m_ItemList = GameStateManager.Instance.UserItemStacks.Value;
					UpdateItemListCallBack();
				});
			});
			return true;
		}
		return false;
	}
	//ユーザー選手を指定する時か.
	private bool IsPlayerWindowItem()
	{
		// Reads the stack's effect_id; only PlayerExpUp and PlayerLevelUp need a target player.
		switch( m_CurrentItemData.effect_id )
		{
			case (int)ItemEffectId.PlayerExpUp:
			case (int)ItemEffectId.PlayerLevelUp:
				return true;
		}

		return false;
	}
	
	//使用するアイテムの情報をセットする.
	private void SetUseItem()
	{
		// The mode is set here, before OnClickListButton reverses the main window, so
		// ReverseWindowEnd slides in the matching window.
		if( IsPlayerWindowItem() )
		{
			ChangeState( ModeState.PlayerList );
			
			m_ItemPlayerWindow.SetUseItem( m_CurrentItemData );
		}
		else
		{
			ChangeState( ModeState.ItemSelect );
			//使用するアイテムの設定をする
			m_RequestWindow.SetActive( true );
			var requestWindow = m_RequestWindow.GetComponent<ItemRequestWindow>();
			requestWindow.SetRequestInfo( m_CurrentItemData );
		}
	}
	
	//リストがクリックされた場合
	public void OnClickListButton( int _index )
	{
		//選ばれたアイテムの情報を所持アイテムリストから取得
		m_CurrentItemData = m_ItemList[ _index ];
		
		SetUseItem();
		
		// Slides the main window out; ReverseWindowEnd then brings in the window chosen by the
		// mode set above.
		m_ItemMainWindow.GetComponent<TweenPosition>().PlayReverse();
	}
	
	/// <summary>
	/// 選手詳細画面を表示
	/// </summary>
	/// <param name="playerData"></param>
	/// <param name="userPlayerData"></param>
	public System.Collections.IEnumerator ShowPlayerDetail( DataBase.PlayerData playerData, Network.UserPlayerData userPlayerData )
	{
		// Sets PlayerDetail mode first, so that when the player window's reverse ends,
		// ReverseWindowEnd slides the detail window in.
		ChangeState( ModeState.PlayerDetail );
		
		LoadingManager.Instance.ShortLoadingDraw( true );
		// The detail view is built at the root panel's width while the short loading display is
		// shown.
		yield return StartCoroutine( m_PlayerDetail.Init( (int)m_RootPanel.GetViewSize().x, playerData, userPlayerData, true, true, 0 ) );
		m_PlayerDetail.NewIconActive = false;
		LoadingManager.Instance.DestroyObj();

		m_ItemPlayerWindow.GetComponent<TweenPosition>().PlayReverse();
	}

	//TweenPositionが終わった時の処理
	/// <summary>
	/// ウィンドウを戻し終えた時の処理
	/// </summary>
	public void ReverseWindowEnd()
	{
		
		// Maps the current mode to the window that slides in: ItemTop brings the main window,
		// PlayerList the player window and PlayerDetail the detail window.
		if( m_ModeState == ModeState.ItemTop )
		{
			m_ItemMainWindow.GetComponent<TweenPosition>().PlayForward();
		}
		else if( m_ModeState == ModeState.ItemSelect )
		{
			// Backing out of the player list sets ItemSelect with previous PlayerList, and in that
			// case the main window returns instead of the request window.
			if( m_PreviousModeState == ModeState.PlayerList )
			{
				m_ItemMainWindow.GetComponent<TweenPosition>().PlayForward();
			}
			else
			{
				m_RequestWindow.GetComponent<TweenPosition>().PlayForward();
			}
		}
		else if( m_ModeState == ModeState.PlayerList )
		{
			m_ItemPlayerWindow.GetComponent<TweenPosition>().PlayForward();
		}
		else if( m_ModeState == ModeState.PlayerDetail )
		{
			m_PlayerDetail.GetComponent<TweenPosition>().PlayForward();
		}
	}

	//---------------------------------------
	//TweenPositionが動作中か.
	public bool IsActiveTween()
	{
		// Counts a slide as running while the current mode's window is away from x = 0; for
		// example, a main window at -540 mid-slide gives true. ItemSelect always reports false.
		if( m_ModeState == ModeState.ItemTop )
		{
			return ( m_ItemMainWindow.transform.localPosition.x != 0.0f );
		}
		else if( m_ModeState == ModeState.PlayerList )
		{
			return ( m_ItemPlayerWindow.transform.localPosition.x != 0.0f );
		}
		else if( m_ModeState == ModeState.PlayerDetail )
		{
			return ( m_PlayerDetail.transform.localPosition.x != 0.0f );
		}

		return false;
	}

	//---------------------------------------
	//戻るボタンが押された時の処理
	//---------------------------------------
	public void GrandMenuBackCallBack()
	{
		//演出中は動かせないようにする.
		if( IsActiveTween() )
		{
			// Back presses are ignored during a slide.
			return;
		}
		
		switch( m_ModeState )
		{
		case ModeState.ItemTop:
			// From the top list, back leaves for the previous scene.
			GameStateManager.Instance.GotoScene( GameStateManager.Instance.PrevScene );
			break;
		case ModeState.ItemSelect:
			
			// Reactivates the main window, which ReverseWindowEnd slides in once the request
			// window is gone.
			m_ItemMainWindow.SetActive( true );
			
			ChangeState( ModeState.ItemTop );
			
			m_RequestWindow.GetComponent<TweenPosition>().PlayReverse();
			break;
		case ModeState.PlayerList:
			// The player window handles back first; true means it consumed the press.
			bool isReverse = m_ItemPlayerWindow.CallBackKey();
			if (isReverse)
			{
				return;
			}

			//選手一覧で戻るボタンを押したら、所持アイテムから再度リスト作成.
			m_ItemList = GameStateManager.Instance.UserItemStacks.Value;
			
			//次のモードに設定しておく
			ChangeState( ModeState.ItemSelect );
			
			//選手リストの表示を閉じる
			( m_ItemPlayerWindow.GetComponent<TweenPosition>() ).PlayReverse();
			
			//リストを作り直す
			UpdateItemList();
			break;
		case ModeState.PlayerDetail:
			ChangeState( ModeState.PlayerList );
			// The detail view is reset before it slides out, and PlayerList mode brings the player
			// window back.
			m_PlayerDetail.Reset();
			m_PlayerDetail.GetComponent<TweenPosition>().PlayReverse();
			break;
		}
	}

	//---------------------------------------
	//Otherで使用不可の時の処理
	public void SimpleDialogCallback()
	{
		// Closes the dialog and returns to the top list by reversing the request window.
		SimpleDialogManager.Instance.Exit();
		ChangeState( ModeState.ItemTop );
		m_RequestWindow.GetComponent<TweenPosition>().PlayReverse();
	}
	
	public void UseOkButtonCallBack()
	{
		SimpleDialogManager.Instance.Exit();
		UpdateItemListCallBack();
	}
	
	public void CreateItemStackList()
	{
		//もしも既にリストにアイテムが入っていたら削除する
		m_listCreator.kill( true );
		
		//リストが存在している場合
		if( m_ItemList != null )
		{
			//リストの中身が存在している場合のみリストを作成
			if( m_ItemList.Count > 0 )
			{
				//デフォルトでIDの若い順に表示
				m_ItemList = ItemUtility.SortByDefault( m_ItemList, SortOrder.Ascending ).ToList();
				m_listCreator.initTableView( new System.Collections.ArrayList( m_ItemList ) );
				
				//アイテムなしの表記を非表示にしておく
				m_NonItemLabel.gameObject.SetActive( false );
			}
			else
			{
				// An empty list shows the no-item label and creates no rows; a null list leaves
				// the label unchanged.
				m_NonItemLabel.gameObject.SetActive( true );
			}
			
		}
		
		// Re-wires the click callback on every pooled row after each rebuild.
		if( m_listCreator.ItemPool != null )
		{
			for( int i = 0; i < m_listCreator.ItemPool.Count; i++ )
			{
				var listInfo = m_listCreator.ItemPool[i].GetComponent<ItemListInfo>();
				listInfo.callBack = OnClickListButton;
			}
		}
	}
}
