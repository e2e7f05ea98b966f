/*
 * Wraps shop and in-app purchase server calls. These cover the item shop listing, the point
 * packages offered for each store, reporting a completed store purchase, checking a payment state,
 * purchase history and the point balance. Most classes follow the Message pattern: a command URL,
 * an optional request dictionary and a parser that stops at the first missing key.
 * MessageShopGetInfoIap instead sends a MessageShopGetInfoIapAndroid and copies its results. It
 * then hands itself and its callbacks to the PurchaseEventListener on the GameStateManager object
 * and has GoogleIAB query the returned product ids. Shop items are sorted by sequence, and history
 * entries get a DateTime filled in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Network
{
	///アイテム情報取得:フロントエンド間通信Msg
	public class MessageShopGetInfo : Message
	{
		//入力パラメータ
		public int CategoryId { get; set; } 			///表示を希望する商品カテゴリ

		//戻り値/レスポンスボディ内容
		public List<ShopItemData> ShopItems { get; private set; }		///商品一覧
		public UserData User { get; private set; } 					///所持ゲーム内通貨
		///所持課金通貨
		public int IapPoint { get; private set; }	

		public MessageShopGetInfo(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopGetInfo, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    
		    // Only int values fit this Dictionary<string, int>. Through IDictionary, any other
		    // type throws ArgumentException.
		    data = new Dictionary<string, int>();
		    data["category_id"] = CategoryId;
		    
		    return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    List<ShopItemData> shop_items = null;
		    if(!GetData(data, "shop_items", out shop_items))
				return false;
		    // Items are copied into a new list sorted ascending by sequence. OrderBy is stable, so
		    // sequences 3, 1, 1 become 1, 1, 3, with the two 1s kept in server order.
		    ShopItems = shop_items.OrderBy(n=>n.sequence).ToList();
		    
		   // ShopItems is already replaced at this point, even if reading "user" or "iap_point"
		   // fails next.
		   UserData user = null;
			if(!JsonHelper.FromJson(data, out user, "user"))
			    return false;
		    User = user;
		    
		    int iap_point = 0;
		    if(!GetData(data, "iap_point", out iap_point))
				return false;
		    IapPoint = iap_point;
		    
		    return true;
		}
	}

	//Iap:フロントエンド間通信Msg
	public class MessageShopGetInfoIap : Message
	{
		//戻り値/レスポンスボディ内容
		public List<ShopIapPointData> ShopIapPoints { get; set; } ///Iap商品一覧  
		///所持課金通貨
		public int IapPoint { get; private set; }	
		///トランザクション情報
		public string DeveloperPayload { get; set; }

		/// <summary>
		/// This message uses Command.ShopGetInfoIapAndroid, but its own Send below issues a
		/// separate MessageShopGetInfoIapAndroid instead of sending itself.
		/// </summary>
		public MessageShopGetInfoIap(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopGetInfoIapAndroid, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    // It returns false for any response. This class gets its data in SuccessGetInfo, from
		    // the inner message.
		    return false;
		}
		
		public void Send()
		{
			// The inner message reuses this instance's error callback, so its errors go straight
			// to this caller. Its success goes to SuccessGetInfo, not to this message's
			// callbackSuccess.
			var msg = new MessageShopGetInfoIapAndroid(SuccessGetInfo, callbackError);
			msg.Send();
		}
		
		private bool SuccessGetInfo(Network.Message message)
		{
			// GetComponent returns null when the GameStateManager object has no
			// PurchaseEventListener, and the next line would then throw NullReferenceException.
			var listener = GameStateManager.Instance.gameObject.GetComponent<PurchaseEventListener>();
			listener.MessageIap = this;
			// The listener receives this message and both of its callbacks before queryInventory
			// is called below.
			listener.SuccessCallback = callbackSuccess;
			listener.ErrorCallback = callbackError;

			// The cast uses as, so a message of any other type yields null and the next line
			// throws.
			var msg = message as MessageShopGetInfoIapAndroid;
		    ShopIapPoints = msg.ShopIapPoints;
		    IapPoint = msg.IapPoint;
		    DeveloperPayload = msg.DeveloperPayload;
			
			List<string> productId = new List<string>();

			// One product_id is collected per package, in list order, so two packages give a
			// two-element array for queryInventory.
			foreach(var product in msg.ShopIapPoints)
			{
				productId.Add(product.product_id);
			}
			
			GoogleIAB.queryInventory(productId.ToArray()); 

			// It returns true once the query is issued. This message's own success callback is not
			// called here; it was only passed to the listener.
			return true;
		}


	}

	///Iap:フロントエンド間通信Msg
	public class MessageShopGetInfoIapAndroid : Message
	{
		//戻り値/レスポンスボディ内容
		public List<ShopIapPointData> ShopIapPoints { get; private set; } ///Iap商品一覧  
		///所持課金通貨
		public int IapPoint { get; private set; }	
		///トランザクション情報
		public string DeveloperPayload { get; private set; }	

		public MessageShopGetInfoIapAndroid(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopGetInfoIapAndroid, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    return true;
		}
		/// <summary>
		/// developer_payload is read last, so its absence fails the call after ShopIapPoints and
		/// IapPoint have already been set.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    List<ShopIapPointData> shop_iap_points = null;
		    if(!GetData(data, "shop_iap_points", out shop_iap_points))
				return false;
		    ShopIapPoints = shop_iap_points;
		    
		    int iap_point = 0;
		    if(!GetData(data, "iap_point", out iap_point))
				return false;
		    IapPoint = iap_point;
		    
		    string developer_payload = null;
		    if(!GetData(data, "developer_payload", out developer_payload))
				return false;
		    DeveloperPayload = developer_payload;
		    
		    return true;
		}
	}

	///Iap:フロントエンド間通信Msg
	public class MessageShopAddIapPointAndroid : Message
	{
		//入力パラメータ
		public string OrderId { get; set; }
		///発行パッケージ名
		public string PackageName { get; set; }
		///商品ID
		public string ProductId { get; set; }
		///決裁日時
		public long PurchaseTime { get; set; }	
		///決裁状態
		public int PurchaseState { get; set; }	
		///アプリケーション内処理課金区別情報
		public string PurchaseToken { get; set; }	
		///トランザクション情報
		public string DeveloperPayload { get; set; }	
		///署名情報
		public string Signature { get; set; }	

		//戻り値/レスポンスボディ内容
		public int IapPoint { get; private set; }	

		public MessageShopAddIapPointAndroid(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopAddIapPointAndroid, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    
		    // The store purchase fields are sent under snake_case keys. PurchaseTime is a long and
		    // is stored boxed as a long in the object dictionary.
		    data = new Dictionary<string, object>();
		    data["order_id"] = OrderId;
		    data["package_name"] = PackageName;
		    data["product_id"] = ProductId;
		    data["purchase_time"] = PurchaseTime;
		    data["purchase_state"] = PurchaseState;
		    data["purchase_token"] = PurchaseToken;
		    data["developer_payload"] = DeveloperPayload;
		    data["signature"] = Signature;
		    
		    return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    int iap_point = 0;
		    if(!GetData(data, "iap_point", out iap_point))
				return false;
		    IapPoint = iap_point;
		    
		    string developer_payload = null;
		    // The response's developer_payload overwrites DeveloperPayload, the same property
		    // whose value was sent in the request.
		    if(!GetData(data, "developer_payload", out developer_payload))
				return false;
		    DeveloperPayload = developer_payload;
		    
		    return true;
		}
	}

	
	///Iap:フロントエンド間通信Msg
	public class MessageShopGetInfoIapIos : Message
	{
		//戻り値/レスポンスボディ内容
		public List<ShopIapPointData> ShopIapPoints { get; private set; } ///Iap商品一覧  
		///所持課金通貨
		public int IapPoint { get; private set; }	

		public MessageShopGetInfoIapIos(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopGetInfoIapIos, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    return true;
		}
		/// <summary>
		/// The iOS listing reads only packages and balance; it has no developer payload.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    List<ShopIapPointData> shop_iap_points = null;
		    if(!GetData(data, "shop_iap_points", out shop_iap_points))
				return false;
		    ShopIapPoints = shop_iap_points;
		    
		    int iap_point = 0;
		    if(!GetData(data, "iap_point", out iap_point))
				return false;
		    IapPoint = iap_point;
		    
		    return true;
		}
	}

	///Iap:フロントエンド間通信Msg
	public class MessageShopAddIapPointIos : Message
	{
		//入力パラメータ
		public string Receipt { get; set; }	

		//戻り値/レスポンスボディ内容
		public int IapPoint { get; private set; }	

		public MessageShopAddIapPointIos(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopAddIapPointIos, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    
		    // This Dictionary<string, string> holds only string or null values through
		    // IDictionary.
		    data = new Dictionary<string, string>();
		    data["receipt"] = Receipt;
		    
		    return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    int iap_point = 0;
		    if(!GetData(data, "iap_point", out iap_point))
				return false;
		    IapPoint = iap_point;
		    
		    return true;
		}
	}

	///Iap:フロントエンド間通信Msg
	public class MessageShopGetInfoIapMyCard : Message
	{
		//戻り値/レスポンスボディ内容
		public List<ShopIapPointData> ShopIapPoints { get; private set; } ///Iap商品一覧  
		///所持課金通貨
		public int IapPoint { get; private set; }	

		public MessageShopGetInfoIapMyCard(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopGetInfoIapMyCard, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    return true;
		}
		/// <summary>
		/// The parsing here is the same as the iOS listing, under a different command.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    List<ShopIapPointData> shop_iap_points = null;
		    if(!GetData(data, "shop_iap_points", out shop_iap_points))
				return false;
		    ShopIapPoints = shop_iap_points;
		    
		    int iap_point = 0;
		    if(!GetData(data, "iap_point", out iap_point))
				return false;
		    IapPoint = iap_point;
		    
		    return true;
		}
	}

	///Iap:フロントエンド間通信Msg
	public class MessageShopCheckIapPointStatusSoftWorld : Message
	{
		//入力パラメータ
		///決裁トランザクションID
		public string TxnId { get; set; }	

		/// <summary>
		/// Members take the default values 0 to 3 in declaration order: NONE is 0, START 1,
		/// COMPLETE 2 and CANCEL 3. The numeric "purchase_state" maps onto these values.
		/// </summary>
		public enum PURCHASE_STATE
		{
		    ///クライアント側開始せず
		    NONE,
		    START,
		    ///MyCard支払い完了
		    COMPLETE,
		    ///キャンセル
		    CANCEL,
		}
		
		//戻り値/レスポンスボディ内容
		///決裁状態
		public PURCHASE_STATE PurchaseState { get; private set; }	

		public MessageShopCheckIapPointStatusSoftWorld(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopCheckIapPointStatusSoftWorld, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    
		    data = new Dictionary<string, string>();
		    data["txn_id"] = TxnId;
		    
		    return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    int purchase_state = 0;
		    if(!GetData(data, "purchase_state", out purchase_state))
				return false;
		    // The cast does no range check. A 2 becomes COMPLETE, but a 7 is stored as an unnamed
		    // PURCHASE_STATE value of 7 without error.
		    PurchaseState = (PURCHASE_STATE) purchase_state;
		    
		    return true;
		}
	}


	///購入履歴取得:フロントエンド間通信Msg
	public class MessageShopGetIapHistory : Message
	{
		//入力パラメータ
		///表示を希望するページ番号
		public int Page { get; set; }	

		//戻り値/レスポンスボディ内容
		///課金通貨増加履歴総数
		public int Cnt { get; private set; }	
		///検索結果総ページ数
		public int PageCnt { get; private set; }	
		///ユーザ課金通貨増加履歴
		public List<IapPointAdditionData> UserIapPointAdditions { get; private set; }	

		public MessageShopGetIapHistory(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopGetIapHistory, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    
		    // As in the other int bodies, only int values fit through IDictionary here.
		    data = new Dictionary<string, int>();
		    data["page"] = Page;
		    
		    return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    int cnt = 0;
		    if(!GetData(data, "cnt", out cnt))
				return false;
		    Cnt = cnt;
		    
		    int page_cnt = 0;
		    if(!GetData(data, "page_cnt", out page_cnt))
				return false;
		    PageCnt = page_cnt;
		    
		    List<IapPointAdditionData> user_iap_point_additions = null;
		    if(!GetData(data, "user_iap_point_additions", out user_iap_point_additions))
				return false;
	        // Each entry's updated_at is converted once into updated_at_time, changing the list's
	        // own objects before they are exposed. An empty list skips the loop.
	        foreach (var data_iap in user_iap_point_additions)
	        {
	            data_iap.updated_at_time = Utility.ToDateTime(data_iap.updated_at);
	        }
		    UserIapPointAdditions = user_iap_point_additions;
		    
		    return true;
		}
	}

	///課金通貨残高取得:フロントエンド間通信Msg
	public class MessageShopGetIapPointBalance : Message
	{
		//戻り値/レスポンスボディ内容
		///所持課金通貨
		public int IapPoint { get; private set; }	
		///クライアント側で増減しない課金通貨
		public int AdditionalIapPoint { get; private set; }	

		public MessageShopGetIapPointBalance(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.ShopGetIapPointBalance, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
		    url = GetUrlWithBaseParam(Command);
		    return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
		    if (!success)
		        return false;	
		    
		    int iap_point = 0;
		    if(!GetData(data, "iap_point", out iap_point))
				return false;
		    IapPoint = iap_point;
		    
		    int additional_iap_point = 0;
		    // Both balances are required, so a response without "additional_iap_point" fails after
		    // IapPoint has already been set.
		    if(!GetData(data, "additional_iap_point", out additional_iap_point))
				return false;
		    AdditionalIapPoint = additional_iap_point;
		    
		    return true;
		}
	}
}
