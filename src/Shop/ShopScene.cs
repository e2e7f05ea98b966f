/*
 * Runs the shop screen. The tag window switches between four tabs: points bought with real money,
 * items, extra player slots and purchase history. Start waits for the scene to load, then hands
 * Initialize to GameStateManager, which fetches point info and builds the first list. Data comes
 * back through ShopApiManager callbacks, which rebuild a data list, turn on the window that
 * matches m_ShopType and fill a CListPoolCreator. DrawDetailData stores what was tapped,
 * OnYesCallback buys it, and OnNoCallback returns to the list. Most taps go through
 * CheckOnButtonFlg, and m_ShopDisp chooses which slide tween plays next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using DataBase;


namespace Shop
{
	public class ShopScene : MonoBehaviour
	{
		/// <summary>
		/// Balance last reported by the server (set in GetIapInfoCallback and every purchase
		/// callback). CheckAvailable and CheckAvailablePlayerCount compare prices against it.
		/// </summary>
		private int m_UserIapPoint      = 0;           //課金ポイント残高
		/// <summary>
		/// Stays -1 until DrawDetailData stores the tapped item or player-slot id that
		/// OnYesCallback later sends.
		/// </summary>
		private int m_ShopItemId        = -1;          //ショップID
		/// <summary>
		/// Price sent with the purchase request, chosen in DrawDetailData. For example, a campaign
		/// item with campaignPrice 80 and intPrice 100 stores 80.
		/// </summary>
		private int m_Price             = -1;          //値段
		/// <summary>
		/// Indexed by (int)m_CheckType, so the order must follow CheckType: Count uses entry 0, Ct
		/// uses entry 1 and Team uses entry 2.
		/// </summary>
		private string[] m_FailTextKeys = new string[] //購入できない場合のメッセージ
			{
				"SHOP_BUY_ITEM_MAX__MESSAGE",
				"DRAFT_ERROR_MESSAGE_NONE_CT_POINT",
				"DRAFT_ERROR_MESSAGE_NONE_TEAM_POINT",
			};
		/// <summary>
		/// Filled by GetIapInfoCallback, replaced by the payload each point purchase returns, and
		/// passed back in the next PurchaseIapPoint call.
		/// </summary>
		private string m_DeveloperPayload = string.Empty; //ペイロード
		private string m_ProductId        = string.Empty; //プロダクトID
		private string m_ShopItemName     = string.Empty; //アイテム名
		private string m_StringPrice      = string.Empty; //値段（通貨記号付）
		/// <summary>
		/// Set in OnYesCallback as soon as a purchase request is sent. OnClickTagHistory reads it
		/// to decide whether the history must be fetched again, then clears it.
		/// </summary>
		private bool m_newHistoryExists   = false; // 新しい購入履歴が確認されていればTrue

		/// <summary>
		/// Set and cleared only by CheckOnButtonFlg. It is serialized so the inspector can show it.
		/// </summary>
		[Header("--- ボタン押し中 ---")]
		[SerializeField]
		private bool m_isOnButton      = false;       //Shopシーンにて、ボタン押し中（多重防止用）


		private List<string> m_SearchPopupTexts = null; // 絞り込み選択ポップアップのテキストリスト

        [Header("--- 現在のShopタイプ ---")]
        [SerializeField]
		private ShopType m_ShopType         = ShopType.Ct; // デフォルトのShopタイプを指定する。
		private ShopApiManager m_ShopApi = new ShopApiManager(); // Shop用API通信クラスのインスタンス

		private enum ShopMenuType
		{
			Ct     ,
			Item   ,
			Player ,
			History,
		}


		/// <summary>
		/// Written as a side effect of CheckAvailable and CheckAvailablePlayerCount, then read
		/// right after them to pick the failure dialog and its text.
		/// </summary>
		[Header("--- 確認タイプ ---")]
		private CheckType m_CheckType = CheckType.Ct;
		private enum CheckType
		{
			Count,
			Ct   ,
			Team ,
		}

		private enum ShopDisplayMode
		{
			Top   ,
			Detail,
		}

		/// <summary>
		/// Top while the tab list is shown, Detail while the item detail pop is shown. The back
		/// button and the two tween-end handlers branch on it.
		/// </summary>
		[SerializeField]
		private ShopDisplayMode m_ShopDisp = ShopDisplayMode.Top;

		/// <summary>
		/// Rebuilt from each server reply. Row indices given to the click callbacks are positions
		/// in the matching list.
		/// </summary>
		private List<ItemListData> m_IapList         = new List<ItemListData>();         //課金リスト（商品のリストデータ）
		private List<ItemListData> m_ItemList        = new List<ItemListData>();        //アイテムリスト（商品のリストデータ）
		private List<ItemListData> m_PlayerCountList = new List<ItemListData>(); //プレイヤーカウントリスト（商品のリストデータ）
		/// <summary>
		/// Shared by both history kinds: the item purchase overload and the point overload of
		/// InitHistoryData each clear it and refill it.
		/// </summary>
		private List<HistoryData>  m_HistoryData     = new List<HistoryData>();         //履歴リスト（商品のリストデータ）

		/// <summary>
		/// History filter used by UpdateSelectHistory and by every item-history page fetch in
		/// CommunicateToGetHistory.
		/// </summary>
		[Header("--- 絞り込みタイプ ---")]
		private HistorySelectType m_SelectType = HistorySelectType.All; // 絞り込みタイプ

		[Header("--- TagWindow ---")]
		public GameObject m_TagWindow;

		[Header("--- Window ---")]
		[Tooltip("タブで切り替える表示内容を表すゲームオブジェクトを指定します。")]
		public GameObject[] m_ShopWindows;

        [Header("--- ListPool ---")]
		public CListPoolCreator m_CtlistCreator          ; //課金リストプールクリエイター
		public CListPoolCreator m_ItemlistCreator        ; //アイテムリストプールクリエイター
		public CListPoolCreator m_PlayerCountlistCreator ; //プレイヤーカウントリストプールクリエイター
		public CListPoolCreator m_HistorylistCreator     ; //履歴リストプールクリエイター

		[Header("--- 履歴関連 ---")]
		public History m_ShopHistory = null;

		[SerializeField]
		[Header("--- 絞り込みWindow関連 ---")]
		private CTPopupList    m_SelectList;      //絞り込みボタン
		public  GameObject     m_SelectWindowSet; //絞り込みボタンセットウィンドウ
		
		[Header("--- 商品詳細 ---")]
		public ShopItemDetail  m_ItemDetail;      //商品詳細ポップ（未購入用）

		[Header("--- 資金決済法表示関連 ---")]
		public GameObject  m_SettlementButton;  //資金表示ボタン
		public GameObject  m_SettlementDialog;  //資金表示ポップ
		public UIScrollBar m_SettlementBar;     //スクロールバー
		public UITextList  m_SettlementText;    //資金表示テキストリスト

		[SerializeField]
		[Header("-------------CTポイントビュー-----------------")]
		private CTPointAnnounceView m_CtpointView; //CTポイント拡張（costでポイントを一度に送受信する関係でここにおいてます）

		[SerializeField]
		[Header("-------------Metaps Button ー-----------------")]
		private GameObject m_MetapsButton; //Metaps表示ボタン


		private void Awake()
		{
		}

		IEnumerator Start()
		{
			// Fades out at once and then waits frame by frame, so nothing below touches other
			// managers before the scene has finished loading.
			Singleton<FadeManager>.Instance.FadeOut( 0.0f ) ;
			while( !Singleton<GameStateManager>.Instance.IsFinishSceneLoad ) {
				yield return true ;
			}
			// Puts the tag window and the detail pop off screen to the left, past the screen width
			// plus a margin. With a 1080 pixel wide screen, x becomes -1480.
			// SetStartToCurrentValue then makes each tween slide in from there.
			float xPos = Screen.width + 400f;
			float yPos = 35f;
			m_TagWindow.transform.localPosition = new Vector3(-xPos, yPos, 0);
			m_TagWindow.GetComponent<TweenPosition>().SetStartToCurrentValue();
			m_ItemDetail.transform.localPosition = new Vector3(-xPos, yPos, 0);
			m_ItemDetail.GetComponent<TweenPosition>().SetStartToCurrentValue();

			// Makes sure the point breakdown view starts hidden, because SetGrandMenuBack treats
			// an open view as the first thing to close.
			m_CtpointView.SetActiveWindow(false);

			// 履歴イベントの登録
			m_ShopHistory.PageInfoChanged += OnHistoryPageCallback;

			// 絞り込みリストにテキストを登録しておく
			m_SearchPopupTexts = new List<string>();
			// 絞り込みリストボタンの表記が長くなるときは変更する必要あり
			m_SearchPopupTexts.Add( TextDataManagerBase<TextResources>.Change( "DELIVERYBOX_NARROWING_ALL" ) ) ;
			// Order matters: the popup lists these in this order and the first one becomes the
			// selected value below.
			m_SearchPopupTexts.Add( TextDataManagerBase<TextResources>.Change( "COMMON_CURRENCY_NAME" ) ) ;
			m_SearchPopupTexts.Add( TextDataManagerBase<TextResources>.Change( "DELIVERYBOX_NARROWING_CTPOINT" ) ) ;
			m_SearchPopupTexts.Add( TextDataManagerBase<TextResources>.Change( "DELIVERYBOX_NARROWING_TEAMPOINT" ) ) ;

			//リスト値設定
			m_SelectList.items.Clear();
			for( int i = 0 ; i < m_SearchPopupTexts.Count ; i++ )
			{
				m_SelectList.items.Add( m_SearchPopupTexts[i] );
			}
			m_SelectList.value = m_SearchPopupTexts[0];
			
			// Metapsボタンの表示切替
			m_MetapsButton.SetActive( false ) ;
			// Turned off first, then on only when the METAPS_ACTIVE_FLAG constant is exactly 1.
			m_MetapsButton.SetActive( ManagerBase<GameConstants, GameConstantData>.Get("METAPS_ACTIVE_FLAG" ).intValue == 1 ) ;
			yield return true;
			// Initialize runs through GameStateManager.StartGame after one more frame has been
			// yielded.
			Singleton<GameStateManager>.Instance.StartGame( Initialize, false ) ;
		}

		private void Update()
		{
		}

		void OnDestroy()
		{
			// イベントの破棄
			m_ShopHistory.PageInfoChanged -= OnHistoryPageCallback;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			// Shows the points tab at once, while the point info request is still in flight. The
			// list is filled later by GetIapInfoCallback.
			SetActiveWindow(ShopType.Ct);
			m_ShopApi.GetShopIapInfo( GetIapInfoCallback );
			m_TagWindow.GetComponent<TagWindowEvent>().MainTagChange(0);
		}

		/// <summary>
		/// 課金リストの生成作業
		/// </summary>
		private void InitCtPointList()
		{
			// The ArrayList copy gives the pool its rows. The loop then routes every pooled row's
			// tap to OnCTPointListCallback, whose index is used to read m_IapList.
			m_CtlistCreator.initTableView( new ArrayList( m_IapList ), null, 0);
			for (int i = 0; i < m_CtlistCreator.ItemPool.Count; i++)
			{
				ShopListInfo li = m_CtlistCreator.ItemPool[i].GetComponent<ShopListInfo>();
				li.callBack = OnCTPointListCallback;
			}
		}

		/// <summary>
		/// アイテムリストの生成作業
		/// </summary>
		private void InitItemList()
		{
			// Same pattern as InitCtPointList. Row taps go to OnItemListCallback and index into
			// m_ItemList.
			m_ItemlistCreator.initTableView(new ArrayList( m_ItemList ), null, 0);
			for (int i = 0; i < m_ItemlistCreator.ItemPool.Count; i++)
			{
				ShopListInfo li = m_ItemlistCreator.ItemPool[i].GetComponent<ShopListInfo>();
				li.callBack = OnItemListCallback;
			}
		}

		/// <summary>
		/// プレイヤーカウントリストの生成作業
		/// </summary>
		private void InitPlayerCountList()
		{
			// Same pattern. Row taps go to OnPlayerCountListCallback and index into
			// m_PlayerCountList.
			m_PlayerCountlistCreator.initTableView(new ArrayList(m_PlayerCountList), null, 0);
			for (int i = 0; i < m_PlayerCountlistCreator.ItemPool.Count; i++)
			{
				ShopListInfo li = m_PlayerCountlistCreator.ItemPool[i].GetComponent<ShopListInfo>();
				li.callBack = OnPlayerCountListCallback;
			}
		}

		/// <summary>
		/// 履歴リストの生成作業
		/// </summary>
		private void InitHistoryList(uint _itemCount, uint _currentPageNumber)
		{
			Debug.Log( "<color=lime>InitHistoryList 履歴リスト初期化（itemCount = " + _itemCount + ", pageNumber = " + _currentPageNumber + "）</color>" ) ;

			// Callers must have refilled m_HistoryData first (and the update callbacks kill the
			// old pool), so the table holds only the current page. Page info is passed to History
			// afterwards.
			m_HistorylistCreator.initTableView( new ArrayList( m_HistoryData ), null, 0);

			m_ShopHistory.SetHistoryPage( _itemCount, _currentPageNumber ) ;
		}

		/// <summary>
		/// 課金情報を取得しました。
		/// </summary>
		private void GetIapInfoCallback( MessageShopGetInfoIap _info )
		{
			//課金ポイントの状態を最新のものにする。
			Singleton<GrandMenuManager>.Instance.BackCallback = new Action( SetGrandMenuBack ) ;
			// Registers the back button handler only once shop data has arrived. Before that point
			// SetGrandMenuBack is not wired to the menu.
			m_UserIapPoint    = _info.IapPoint         ;
			m_DeveloperPayload= _info.DeveloperPayload ;
			Singleton<GrandMenuManager>.Instance.UpdateCtPoint( m_UserIapPoint ) ;
			Debug.Log( "<color=lime>ポイント残高 = </color>" + m_UserIapPoint );
			Debug.Log( "<color=lime>ペイロード   = </color>" + m_DeveloperPayload );

			// 課金リストデータの初期化
			InitShopIapListData( _info.ShopIapPoints );
			// 課金リストの初期化
			InitCtPointList();

			//資金決済法
			m_SettlementText.Add( TextDataManagerBase<TextResources>.Change( "COMMON_ACT_ON_SETTLEMENT_MESSAGE" ) );
			// The list only slides in after the fade-in completes. The scroll view is reset to its
			// end position (drag amount 1,1) at the same moment.
			Singleton<FadeManager>.Instance.FadeIn( 0.5f, () => {
				m_TagWindow.GetComponent<TweenPosition>().PlayForward(); //親ウィンドウを表示する
				m_CtlistCreator.ScrollView.SetDragAmount( 1.0f, 1.0f, false ); //スクロールの初期化
			} );
		}

		/// <summary>
		/// アイテム情報を取得しました。
		/// </summary>
		private void GetItemInfoCallback( List<ShopItemData> _list )
		{
			// アイテム表示用のリストにデータを整形する。
			InitShopItemListData( _list );
			// アイテムタグに切り替える。
			m_ShopType = ShopType.Item;
			// The tab changes only when the reply arrives, so m_ShopType stays on the old tab
			// while the request is pending.
			SetActiveWindow( m_ShopType );
			// アイテムリストの初期化
			InitItemList();
		}

		/// <summary>
		/// プレイヤーカウント情報を取得しました。
		/// </summary>
		private void GetPlayerCountInfoCallback( List<ShopItemData> _list )
		{
			// アイテム表示用のリストにデータを整形する。
			InitShopPlayerCountListData( _list );
			// プレイヤーカウントタグに切り替える。
			m_ShopType = ShopType.Player;
			SetActiveWindow( m_ShopType );
			// プレイヤーカウントリストの初期化
			InitPlayerCountList();
		}

		/// <summary>
		/// 履歴情報を取得しました。
		/// </summary>
		private void GetHistoryCallback(uint _itemCount, uint _currentPageNumber, List<PurchaseData> _historys)
		{
			Debug.Log( "<color=lime>GetHistoryCallback</color>" ) ;
			// Fills the shared history data, switches to the History tab and builds the pool with
			// the given page info.
			InitHistoryData( _historys );
			// 履歴タブに切り替える。
			m_ShopType = ShopType.History;
			SetActiveWindow(m_ShopType);
            // 履歴リスト作成（ポール生成）
            InitHistoryList(_itemCount, _currentPageNumber);
		}

		/// <summary>
		/// アイテム購入履歴情報更新時
		/// </summary>
		private void GetUpdateHistoryCallback(uint _itemCount, uint _currenPageNumber, uint _maxPageNumber, List<PurchaseData> _histories)
		{
			// The old pool is killed before rebuilding, so rows from the previous page or filter
			// don't stay on top of the new ones.
			Debug.Log( "<color=lime>アイテム履歴コールバック実行</color>" ) ;
			// 一旦、プールを消し去る
			m_HistorylistCreator.kill(true);
			// 表示用のデータを再構築
			InitHistoryData(_histories);
			// 履歴タブを表示する
			InitHistoryList(_itemCount, _currenPageNumber);
		}

		/// <summary>
		/// 課金購入履歴情報更新時
		/// </summary>
		private void GetUpdateIapHistoryCallback( uint _itemCount, uint _currentPageNumber, uint _maxPageNumber, List<IapPointAdditionData> _histories )
		{
			// Same steps as GetUpdateHistoryCallback, but for point history. Its InitHistoryData
			// overload also refreshes the History title and switch button.
			Debug.Log( "<color=lime>課金履歴コールバック実行</color>" ) ;
			// 一旦、プールを消し去る
			m_HistorylistCreator.kill(true);
			// 表示用のデータを更新し
			InitHistoryData(_histories);
			// 履歴タブを表示する
			InitHistoryList( _itemCount, _currentPageNumber ) ;
		}


		/// <summary>
		/// ポイントの購入が完了後
		/// </summary>
		private void PurchaseIapCallback( int _iapPoint, string _payload )
		{
			// The server's balance and payload replace the local copies before the dialog opens,
			// so the next purchase check and request use fresh values.
			m_UserIapPoint     = _iapPoint ;
			m_DeveloperPayload = _payload ;
			Debug.Log( "<color=lime>ポイント購入後ポイント残高 = </color>" + m_UserIapPoint );
			Debug.Log( "<color=lime>m_DeveloperPayload </color>" + m_DeveloperPayload );

			Singleton<GrandMenuManager>.Instance.UpdateCtPoint( m_UserIapPoint );
			// m_ShopItemName was stored by DrawDetailData and fills the format slot. The OK button
			// runs PopUpRightButtonCallback, which refreshes the rows and leaves the detail pop.
			var messageText = string.Format( TextDataManagerBase<TextResources>.Change("SHOP_BUY_RESULT_MESSAGE" ), m_ShopItemName );
			SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, messageText, PopUpRightButtonCallback ) ;
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_OK" ) );
		}

		/// <summary>
		/// アイテムの購入が完了後
		/// </summary>
		private void PurchaseItemCallback( int _iapPoint )
		{
			// Same flow as PurchaseIapCallback, but only the balance comes back. The payload stays
			// unchanged.
			m_UserIapPoint = _iapPoint ;
			Debug.Log( "<color=lime>アイテム購入後ポイント残高 = </color>" + m_UserIapPoint );

			// ポイントをools側に送信し、リストを更新する。
			Singleton<GrandMenuManager>.Instance.UpdateCtPoint( m_UserIapPoint );
			var messageText = string.Format( TextDataManagerBase<TextResources>.Change("SHOP_BUY_RESULT_MESSAGE" ), m_ShopItemName ); //アイテムを入手しました。
			SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, messageText, PopUpRightButtonCallback ) ;
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_OK" ) );
		}

		/// <summary>
		/// プレイヤーカウント購入が完了後
		/// </summary>
		private void PurchasePlayerCountCallback( int _iapPoint )
		{
			// Same flow as PurchaseItemCallback, used for player-slot purchases.
			m_UserIapPoint = _iapPoint ;
			Debug.Log( "<color=lime>アイテム購入後ポイント残高 = </color>" + m_UserIapPoint );

			// ポイントをools側に送信し、リストを更新する。
			Singleton<GrandMenuManager>.Instance.UpdateCtPoint( m_UserIapPoint );
			var messageText = string.Format( TextDataManagerBase<TextResources>.Change("SHOP_BUY_RESULT_MESSAGE" ), m_ShopItemName ); //アイテムを入手しました。
			SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, messageText, PopUpRightButtonCallback) ;
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_OK" ) );
		}

		/// <summary>
		/// シーン遷移ボタンのコールバック「CT持ってる拡張」
		/// </summary>
		public void OnClickCTPointViewWindow()
		{
			// Asks the server for the current balance and the additional points. The reply fills
			// the point breakdown view. Returning true from the handler tells the message the
			// reply was handled.
			var msg = new MessageShopGetIapPointBalance((result) =>
			{
				var res = (MessageShopGetIapPointBalance)result;
				m_CtpointView.Initial(res.IapPoint, res.AdditionalIapPoint );
				return true;
			});
			msg.Send();

			Debug.Log( "OnClickCTPointViewWindow" );
		}

		/// <summary>
		/// シーン遷移ボタンのコールバック「CT持ってる拡張」を閉じる
		/// </summary>
		public void OnClickCTPointViewWindowClose()
		{
			Debug.Log( "OnClickCTPointViewWindowClose" );
			m_CtpointView.SetActiveWindow(false);
		}

		/// <summary>
		/// 課金タグを押した時
		/// </summary>
		public void OnClickTagCtPoint()
		{
			// Tapping the tab that is already open does nothing. Switching to points needs no
			// request: it only refreshes the counts shown on rows that already exist.
			if( m_ShopType == ShopType.Ct){ return; }
			CheckOnButtonFlg(() => {
				//メイン表示切替
				m_ShopType = ShopType.Ct;
				SetActiveWindow(m_ShopType);
				//各リストを更新
				foreach (var item in m_CtlistCreator.ItemPool)
				{
					var listItem = item.GetComponent<ShopListInfo>();
					listItem.UpdateItemCnt();
					listItem.Log();
				}
			});
		}

		/// <summary>
		/// アイテムタグを押した時
		/// </summary>
		public void OnClickTagItem()
		{
			// The tab switch itself happens in GetItemInfoCallback, so item data is fetched fresh
			// every time this tab is entered.
			if( m_ShopType == ShopType.Item){ return; }
			CheckOnButtonFlg(() => {
				// 商品情報の取得
				m_ShopApi.GetShopItemInfo( (int) ( ShopType.Item ), GetItemInfoCallback ) ;
			});
		}

		/// <summary>
		/// プレイヤーカウントタグを押した時
		/// </summary>
		public void OnClickTagPlayerCount()
		{
			// Like OnClickTagItem, the tab switch waits for GetPlayerCountInfoCallback.
			if( m_ShopType == ShopType.Player){ return; }
			CheckOnButtonFlg(() => {
				// 商品情報の取得
				m_ShopApi.GetShopItemInfo( (int)( ShopType.Player ), GetPlayerCountInfoCallback ) ;
			});
		}

		/// <summary>
		/// 履歴タグを押した時
		/// </summary>
		public void OnClickTagHistory()
		{
			if( m_ShopType == ShopType.History){ return; }
			CheckOnButtonFlg(() => {
				Debug.Log( "Historyタグを押した時" ) ;
                m_ShopType = ShopType.History;
                SetActiveWindow(m_ShopType);
				// History is fetched again, from page 1, only when no rows exist yet or a purchase
				// was sent since the last fetch. Otherwise the rows already built are shown as
				// they are.
				if( m_HistorylistCreator.ListCount <= 0 || m_newHistoryExists )
				{
					m_HistorylistCreator.kill(true); // 再表示の前に消去させておかないとスクロールが重なる

                    // 履歴情報を取得する
                    CommunicateToGetHistory( m_ShopHistory.CurrentViewType, 1 ) ;

					m_newHistoryExists = false ;
				}
			});
		}

		/// <summary>
		/// 課金リストをクリックした時のコールバック
		/// </summary>
		/// <param name="_index"></param>
		private void OnCTPointListCallback(int _index)
		{
			Debug.Log( "<color=lime>OnCTPointListCallback</color>" ) ;
			CheckOnButtonFlg(() => {
				// If the check passes, the list slides out and the detail pop is prepared.
				// Otherwise a one-button dialog shows the item-max message, and closing it returns
				// to the list.
				if( ShopUtility.CheckPossessionCTPoint() ) //保持CTポイントの取得
				{
					m_ShopDisp = ShopDisplayMode.Detail;
					m_TagWindow.GetComponent<TweenPosition>().PlayReverse(); //親ボタン非表示
					DrawDetailData( _index ) ;
				}
				else
				{
					SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("SHOP_BUY_ITEM_MAX__MESSAGE" ), DialogEndCallback ) ;
				}
			});
		}

		/// <summary>
		/// アイテムリストをクリックした時のコールバック
		/// </summary>
		/// <param name="_index"></param>
		private void OnItemListCallback(int _index)
		{
			Debug.Log( "<color=lime>OnItemListCallback</color>" ) ;

			CheckOnButtonFlg(() => {
				// CheckAvailable must run before m_CheckType is read, because it sets that field.
				// Short on points opens a two-button dialog that can jump to the points tab; any
				// other failure opens a one-button dialog.
				if (CheckAvailable(_index))
				{
					m_ShopDisp = ShopDisplayMode.Detail;
					m_TagWindow.GetComponent<TweenPosition>().PlayReverse(); //親ボタン非表示
					DrawDetailData( _index ) ;
				}
				else if (m_CheckType == CheckType.Ct)
				{
					SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.TWO, TextDataManagerBase<TextResources>.Change( m_FailTextKeys[(int)m_CheckType] ), MoveCtPointCallback, DialogEndCallback ) ;
				}
				else
				{
					SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change( m_FailTextKeys[(int)m_CheckType] ), DialogEndCallback ) ;
				}
			});
		}

		/// <summary>
		/// プレイヤーカウントリストをクリックした時のコールバック
		/// </summary>
		/// <param name="_index"></param>
		private void OnPlayerCountListCallback(int _index)
		{
			Debug.Log( "<color=lime>OnPlayerCountListCallback</color>" ) ;

			CheckOnButtonFlg(() => {
				// Same branching as OnItemListCallback, with the player-slot check.
				if (CheckAvailablePlayerCount(_index))
				{
					m_ShopDisp = ShopDisplayMode.Detail;
					m_TagWindow.GetComponent<TweenPosition>().PlayReverse(); //親ボタン非表示
					DrawDetailData( _index ) ;
				}
				else if (m_CheckType == CheckType.Ct)
				{
					SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.TWO, TextDataManagerBase<TextResources>.Change( m_FailTextKeys[(int)m_CheckType] ), MoveCtPointCallback, DialogEndCallback) ;
				}
				else
				{
					SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change( m_FailTextKeys[(int)m_CheckType] ), DialogEndCallback ) ;
				}
			});
		}

		/// <summary>
		/// 商品詳細ポップ描画
		/// </summary>
		/// <param name="_index"></param>
		private void DrawDetailData(int _index)
		{
			ShopItemDetailData param;
			param = new ShopItemDetailData();
			// Copies the tapped row into the detail pop and saves what OnYesCallback needs. Points
			// products keep product id and display price; items and player slots keep the shop id.
			// The campaign price wins when IsCampaign is set.
			switch (m_ShopType)
			{
				case ShopType.Ct:
					var iap = m_IapList[_index];
					SetDetailData(ref param, iap);
					m_ShopItemName = iap.name;
					m_ProductId    = iap.product_id;
					m_StringPrice  = iap.stringPrice; //通貨記号付
					m_Price        = iap.intPrice;
					break;
				case ShopType.Item:
					var item = m_ItemList[_index];
					SetDetailData(ref param, item);
					m_ShopItemName = item.name;
					m_ShopItemId   = item.id;
					if (item.IsCampaign) { m_Price = item.campaignPrice; } else { m_Price = item.intPrice; };
					break;
				case ShopType.Player:
					var player = m_PlayerCountList[_index];
					SetDetailData(ref param, player);
					m_ShopItemName = player.name;
					m_ShopItemId   = player.id;
					if (player.IsCampaign) { m_Price = player.campaignPrice; } else { m_Price = player.intPrice; };
					break;
			}
			var detail = m_ItemDetail.GetComponent<ShopItemDetail>();
			detail.SetItemDetail(param);
			// Yes and No are reassigned on each open, so they always act on the row that was drawn
			// last.
			detail.YesCallback = OnYesCallback;
			detail.NoCallback = OnNoCallback;
		}

		/// <summary>
		/// 詳細データセット
		/// </summary>
		/// <param name="_data"></param>
		/// <param name="_item"></param>
		private static void SetDetailData(ref ShopItemDetailData _data, ItemListData _item)
		{
			// Passing by ref means the caller's variable gets these assignments whether
			// ShopItemDetailData is a class or a struct.
			_data.shopItemId    = _item.id;
			_data.itemId        = _item.itemId;
			_data.itemImagePath = _item.icon_id;
			_data.itemName      = _item.name;
			_data.itemInfo      = _item.summary;
			_data.itemCenterInfo= _item.description;
			_data.paymentType   = _item.payment_type;
			_data.price         = _item.stringPrice;
			_data.campaignPrice = _item.campaignPrice;
			_data.possessionNum = _item.possessionNum;
		}
	
		public void OnClickIapPoint()
		{
			// Closes the simple dialog only while the points tab is active.
			if (m_ShopType == ShopType.Ct)
			{
				SimpleDialogManager.Instance.HideWindow();
			}
		}
	
		/// <summary>
		/// OKを押された時
		/// </summary>
		private void OnOKCallback()
		{
		}

		/// <summary>
		/// yes
		/// </summary>
		private void OnYesCallback()
		{
			//ここで個々の問題を考える
			switch( m_ShopType )
			{
				case ShopType.Ct:
					Debug.Log( "<color=lime>m_ProductId </color>" + m_ProductId ) ;
					Debug.Log( "<color=lime>m_DeveloperPayload </color>" + m_DeveloperPayload ) ;
					// Each branch sends the values stored by DrawDetailData and marks history as
					// stale right away, without waiting for the reply. The result comes back in
					// the matching Purchase callback.
					m_ShopApi.PurchaseIapPoint( m_ShopItemName, m_ProductId, m_StringPrice, m_Price, m_DeveloperPayload, PurchaseIapCallback );
					m_newHistoryExists = true ;
					break;
				case ShopType.Item:
					m_ShopApi.PurchaseShopItem(m_ShopItemId, m_Price, PurchaseItemCallback);
					m_newHistoryExists = true ;
					break;
				case ShopType.Player:
					m_ShopApi.PurchaseShopPlayerCount(m_ShopItemId, m_Price, PurchasePlayerCountCallback);
					m_newHistoryExists = true ;
					break;
			}
		}

		/// <summary>
		/// no
		/// </summary>
		private void OnNoCallback()
		{
			// Shows the tab's window again, then slides the detail pop away. Setting Top lets
			// ReverseDetailEnd slide the list back in when that tween ends.
			SetActiveWindow(m_ShopType);
			m_TagWindow.SetActive(true); //親ボタン再表示
			m_ItemDetail.TweenPosition.PlayReverse(); //非表示開始
			m_ShopDisp = ShopDisplayMode.Top;
		}

		/// <summary>
		/// リザルト：OK
		/// </summary>
		private void PopUpRightButtonCallback()
		{
			// Only the open tab's pool is refreshed, and only the points rows also call Log. After
			// that, OnNoCallback returns from the detail pop to the list.
			SimpleDialogManager.Instance.Exit();
			// リストは開いているウィンドウだけ更新
			switch( m_ShopType )
			{
			case ShopType.Ct:
				for( int i = 0 ; i < m_CtlistCreator.ItemPool.Count ; i++ )
				{
					var listItem = m_CtlistCreator.ItemPool[i].GetComponent<ShopListInfo>() ;
					listItem.UpdateItemCnt() ;
					listItem.Log() ;
				}
				break ;
			case ShopType.Item:
				for( int i = 0 ; i < m_ItemlistCreator.ItemPool.Count ; i++ )
				{
					var listItem = m_ItemlistCreator.ItemPool[i].GetComponent<ShopListInfo>() ;
					listItem.UpdateItemCnt() ;
				}
				break ;
			case ShopType.Player:
				for( int i = 0 ; i < m_PlayerCountlistCreator.ItemPool.Count ; i++ )
				{
					var listItem = m_PlayerCountlistCreator.ItemPool[i].GetComponent<ShopListInfo>() ;
					listItem.UpdateItemCnt() ;
				}
				break ;
			}

			//OKボタン直後に商品詳細画面から切り替える。
			OnNoCallback();
		}
		

		/// <summary>
		/// リザルト：LeftButton
		/// </summary>
		private void PopUpLeftButtonCallback()
		{
			// Closes the dialog and then leaves the detail pop.
			SimpleDialogManager.Instance.Exit();
			//OKボタン直後に商品詳細画面から切り替える。
			OnNoCallback();
		}

		/// <summary>
		/// ダイアログ終了
		/// </summary>
		private void DialogEndCallback()
		{
			// Used as the close action of the failure dialogs, so leaving a dialog also resets the
			// display to the list.
			SimpleDialogManager.Instance.Exit();
			OnNoCallback();
		}

		/// <summary>
		/// CT下部のビューを表示する。
		/// </summary>
		private void MoveCtPointCallback()
		{
			// The dialog button runs outside any CheckOnButtonFlg call, so the tab switch is not
			// blocked. After that, tag 0 is selected in the tag window and the dialog closes.
			OnClickTagCtPoint();
			m_TagWindow.GetComponent<TagWindowEvent>().MainTagChange(0);
			DialogEndCallback();
		}

        /// <summary>
        /// 履歴取得
        /// </summary>
        private void CommunicateToGetHistory(HistoryViewType type, uint currentPageNum)
        {
            // Point history ignores m_SelectType, while item history uses it. Any other view type
            // sends no request.
            switch (type)
            {
                case HistoryViewType.InAppPurchaseItems: // 課金
                    m_ShopApi.GetIapPointHistory( currentPageNum, GetUpdateIapHistoryCallback ) ;
                    break;
                case HistoryViewType.ConsumableItems:    // アイテム
                    m_ShopApi.GetPurchaseHistory( m_SelectType, currentPageNum, GetUpdateHistoryCallback ) ;
                    break;
            }
        }

        /// <summary>
        /// 絞り込みアイコンを押した時（使ってません）
        /// </summary>
        public void OnClickSelectIcon()
		{
		}

		/// <summary>
		/// リストの表示を切り替える
		/// </summary>
		public void OnClickHistorySwitchList()
		{
			Debug.Log( "<color=gray>リストの表示を切り替える</color>" ) ;
			// History itself switches the list; this is only the button entry point.
			m_ShopHistory.SwitchList() ;
        }

		/// <summary>
		/// 絞り込み類の再検索（アイテムリストのみ）
		/// </summary>
		public void UpdateSelectHistory(int _id)
		{
			// Ignored outside the History tab. Otherwise the filter is stored, so later page
			// fetches keep using it, and item history is requested from page 1.
			if( m_ShopType != ShopType.History )
			{
				return ;
			}
			m_SelectType = ( (HistorySelectType)_id ) ;
			Debug.Log( "指定された検索条件に履歴リスト更新" ) ;
			m_ShopApi.GetPurchaseHistory( m_SelectType, 1, GetUpdateHistoryCallback ) ;
		}
		
		/// <summary>
		/// 履歴のページング操作が行われた
		/// </summary>
		public void OnHistoryPageCallback( History sender, HistoryViewType viewType )
		{
            // Subscribed in Start and removed in OnDestroy. The page number to fetch comes from
            // the sender's data for that view type.
            CommunicateToGetHistory( viewType, sender.GetViewData( viewType ).PageNum ) ;
		}

		/// <summary>
		/// ボタンの多重処理防止用のフラグチェック
		/// </summary>
		private void CheckOnButtonFlg(Action _callback)
		{
			// The flag is set only while _callback runs, so calls arriving during that synchronous
			// run are dropped. It is cleared as soon as the callback returns, even if a request it
			// started has not yet answered.
			if (m_isOnButton) { return; }
			else { m_isOnButton = true; }

			_callback.Invoke() ;

			m_isOnButton = false;
		}

		/// <summary>
		/// ウィンドウ表示切替
		/// </summary>
		/// <param name="_type"></param>
		private void SetActiveWindow(ShopType _type)
		{
			//選択見えないようにする。
			for (int i = 0; i < m_ShopWindows.Length; i++) { m_ShopWindows[i].SetActive(false); }
			// Hides every tab window and the filter set, then shows only
			// m_ShopWindows[(int)_type]. The array must be ordered to match ShopType. The filter
			// set is shown only for History.
			m_SelectWindowSet.SetActive(false);

			//今選択しているウィンドウを表示
            m_ShopWindows[(int)_type].SetActive(true);
            if (_type == ShopType.History) { m_SelectWindowSet.SetActive(true); } //履歴タブだけ絞り込みも表示する。
		}

		/// <summary>
		/// 購入し可能かどうか
		/// </summary>
		/// <param name="_index"></param>
		/// <returns></returns>
		private bool CheckAvailable(int _index)
		{
			// Starts as Count, so a failed possession check leaves Count and shows fail text 0.
			// Payment types other than the two below also fall through to false with Count.
			m_CheckType = CheckType.Count;

			if (ShopUtility.CheckPossessionNum(1))
			{
				var item = m_ItemList[_index];
				int price;
				// For example, with IsCampaign set, campaignPrice 80 and intPrice 100, the check
				// uses 80. That is the same price DrawDetailData later sends.
				if (item.IsCampaign) { price = item.campaignPrice; } else { price = item.intPrice; };

				switch (item.payment_type)
				{
					case PaymentType.InAppPurchasePoint:
						m_CheckType = CheckType.Ct;
						return ShopUtility.CheckNeedCTPoint(price, m_UserIapPoint);
					case PaymentType.InGamePoint:
						m_CheckType = CheckType.Team;
						return ShopUtility.CheckNeedTeamPoint(price);
				}
			}

			return false;
		}

		/// <summary>
		/// 購入し可能かどうか
		/// </summary>
		/// <param name="_index"></param>
		/// <returns></returns>
		private bool CheckAvailablePlayerCount(int _index)
		{
			// Count is kept when the slot limit is reached. For example, with MAX_BUY_PLAYER_CNT
			// at 5 and add_player_cnt at 5, the result is false. Below the limit, an unlisted
			// payment type returns true.
			m_CheckType = CheckType.Count;

			var count = Singleton<GameStateManager>.Instance.User.Value.add_player_cnt;
			Debug.Log( "追加選手所持枠 = " + count  ) ;
			if( count < ManagerBase<GameConstants, GameConstantData>.Get( "MAX_BUY_PLAYER_CNT" ).intValue )
			{
				switch (m_PlayerCountList[_index].payment_type)
				{
					case PaymentType.InAppPurchasePoint:
						m_CheckType = CheckType.Ct;
						// This check uses intPrice only and does not look at campaignPrice.
						if (!ShopUtility.CheckNeedCTPoint(m_PlayerCountList[_index].intPrice, m_UserIapPoint))
						{
							return false;
						}
						break;
					case PaymentType.InGamePoint:
						m_CheckType = CheckType.Team;
						if (!ShopUtility.CheckNeedTeamPoint(m_PlayerCountList[_index].intPrice))
						{
							return false;
						}
						break;
				}
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// 逆タイム終了時に切り替える。
		/// </summary>
		public void ReverseWindowEnd() //一覧の逆タイム終了時
		{
			// Chains the slides: when the list's reverse tween ends in Detail mode, the detail pop
			// slides in.
			if (m_ShopDisp == ShopDisplayMode.Detail)
			{
				m_ItemDetail.GetComponent<TweenPosition>().PlayForward(); //ポップを表示
			}
		}

		/// <summary>
		/// 詳細の逆タイム終了時に切り替える。
		/// </summary>
		public void ReverseDetailEnd()
		{
			// The other half of the chain: once the detail pop has slid out and the mode is Top,
			// the list slides back in.
			if (m_ShopDisp == ShopDisplayMode.Top)
			{
				m_TagWindow.GetComponent<TweenPosition>().PlayForward(); //一覧を表示
			}
		}

		/// <summary>
		/// シーン戻るボタンを押した時の挙動リスナー
		/// </summary>
		public void SetGrandMenuBack()
		{
			// 購入イベントの一時停止中だったら処理を受け付けない
			PurchaseEventListener emitter = Singleton<GameStateManager>.Instance.GetComponent<PurchaseEventListener>() ;
			// The back button is ignored while PurchaseEventListener reports a purchase in
			// progress.
			if( emitter.NowPurchase )
			{
				return ;
			}



			//Viewが見えている時は買いにいかないようにする。
			if (m_CtpointView.gameObject.activeSelf)
			{
				m_CtpointView.SetActiveWindow( false ) ;
				return;
			}
			// From the list, back leaves for the Top scene. From the detail pop, back cancels just
			// as the No button does.
			switch (m_ShopDisp)
			{
				case ShopDisplayMode.Top: //一覧から戻るとトップへ
					Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top); //戻るボタンを押した時。
                    break;
				case ShopDisplayMode.Detail://詳細から戻るとキャンセル
					OnNoCallback();
					break;
			}
		}

        /// <summary>
        /// 資金決済法ボタンを押した時
        /// </summary>
    	public void OnClickSettlement()
		{
			// Opens the web view at NetworkDefine.UrlFms, inside the button guard.
			CheckOnButtonFlg(() => {
				CTWebView.Instance.LoadUrl( NetworkDefine.UrlFms );
				CTWebView.Instance.Show( null ) ;
			});
		}

		/// <summary>
		/// 資金決済法ボタンを押した時（使ってません）
		/// </summary>
		public void OnClickSettlementClose()
		{
			// Hides the settlement dialog and turns the list, the detail pop and, on History, the
			// filter set back on.
			m_SettlementDialog.SetActive(false);
			m_TagWindow.SetActive(true); //親ボタン再表示
			m_ItemDetail.gameObject.SetActive(true); //親ボタン再表示
			if( m_ShopType == ShopType.History)
			{
				m_SelectWindowSet.SetActive(true);
			}
		}

		/// <summary>
		/// 課金リストデータ初期化
		/// </summary>
		/// <param name="_list"></param>
		private void InitShopIapListData(List<ShopIapPointData> _list)
		{
			// Each rebuild clears the old entries first, so the list holds only the last reply,
			// wrapped as ItemListData.
			m_IapList.Clear();
			foreach (var item in _list) { m_IapList.Add(new ItemListData(item)); }
		}

		/// <summary>
		/// アイテムリストデータ初期化
		/// </summary>
		/// <param name="_list"></param>
		private void InitShopItemListData(List<ShopItemData> _list)
		{
			m_ItemList.Clear();
			foreach (var item in _list) { m_ItemList.Add(new ItemListData(item)); }
		}

		/// <summary>
		/// プレイヤーカウントリストデータ初期化
		/// </summary>
		/// <param name="_list"></param>
		private void InitShopPlayerCountListData(List<ShopItemData> _list)
		{
			m_PlayerCountList.Clear();
			foreach (var item in _list) { m_PlayerCountList.Add(new ItemListData(item)); }
		}

		/// <summary>
		/// 履歴リストデータ初期化
		/// </summary>
		/// <param name="_list"></param>
		private void InitHistoryData(List<PurchaseData> _list)
		{
			// Uses the item-purchase record type. The point overload below also refreshes the
			// History title and switch button.
			Debug.Log( "<color=lime>InitShopHistoryData (PurchaseData)</color>" ) ;
			Debug.Log( "履歴 = " + _list.Count ) ;
			m_HistoryData.Clear();
			foreach (var item in _list)
			{
				m_HistoryData.Add(new HistoryData(item));
			}
		}

		/// <summary>
		/// 履歴リストデータ初期化（課金）
		/// </summary>
		/// <param name="_list"></param>
		private void InitHistoryData(List<IapPointAdditionData> _list)
		{
			Debug.Log( "<color=lime>InitShopHistoryData (IapPointAdditionData)</color>" ) ;
			Debug.Log( "履歴 = " + _list.Count ) ;
			m_HistoryData.Clear();
			foreach (var item in _list)
			{
				m_HistoryData.Add(new HistoryData(item));
			}
			m_ShopHistory.RefreshTitle() ;
			m_ShopHistory.RefreshSwitchButton() ;
		}
		
		/// <summary>
		/// Metapsボタンの押下処理
		/// </summary>
		public void OnClickMetaps()
		{
			// オファーウォールに配布されているトランザクションIDを用いてオファーウォールを表示する。
			var msg = new MessageMarketingOfferboardGetScn((result) =>
			{
				// The reply's transaction ID is handed to MetapsManager to open the offer wall.
				// Returning true marks the reply as handled.
				var res = (MessageMarketingOfferboardGetScn)result;
				Singleton<MetapsManager>.Instance.ShowOfferWall( res.TransactionId ); // トランザクションIDを使ってオファーウォールを表示する
				return true;
			});
			msg.Send();
		}
	}
}
