/*
 * Connects the Google Play billing plugin to the game's server and save data. It listens to the
 * billing manager's static events while enabled. Callers set the message, callback and product
 * properties before a query or purchase starts. An inventory query merges store SKUs with the
 * server's IAP point entries, then steps through any unconsumed purchases one at a time; each step
 * saves the purchase and reloads the shop scene, and consume events trigger the next step. A
 * successful purchase is saved locally, reported to analytics and sent to the server, whose reply
 * requests consumption; a successful consume clears the saved record.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using DataBase;
using Prime31;
using Network;

/// <summary>
/// 購入イベント管理
/// </summary>
public class PurchaseEventListener : MonoBehaviour
{
    #region Field Variable

    /// <summary>
    /// Seconds added up while NowPurchase is true; every set of NowPurchase resets it to zero.
    /// </summary>
    private float purchaseTime;
    private bool nowPurchase;
    /// <summary>
    /// Unconsumed purchases from the last inventory query, with listPurchasesIndex pointing at the
    /// next one to save; a new query or a successful purchase clears both.
    /// </summary>
    private List<GooglePurchase> listPurchases;
    private int listPurchasesIndex;
    /// <summary>
    /// One step of the unconsumed-purchase walk. It runs once directly, then after every consume
    /// success or failure event, and is null when no walk is active.
    /// </summary>
    private Action consumePurchaseAfter;

    #endregion

    #region Property

    /// <summary>
    /// MessageIap must be set before an inventory result arrives, because its ShopIapPoints list is
    /// filtered and replaced in place there.
    /// </summary>
    public MessageShopGetInfoIap MessageIap { get; set; }
    public MessageShopPurchaseIapPoint MessagePurchase { get; set; }
    public Message.CallbackSuccess SuccessCallback { get; set; }
    public Message.CallbackError ErrorCallback { get; set; }
    public string ProductId { get; set; }
    public string ProductName { get; set; }
    public string Price { get; set; }
    public int IntPrice { get; set; }

    /// <summary>
    /// Setting the flag either way restarts the timeout count, so each new pending purchase starts
    /// from zero seconds.
    /// </summary>
    public bool NowPurchase
    {
        get
        {
            return nowPurchase;
        }

        set
        {
            nowPurchase = value;
            purchaseTime = 0.0f;
        }
    }

    public float PurchaseTimeOut { get; set; }
    public string NowDeveloperPayload { get; set; }
    /// <summary>
    /// Event name sent with the analytics purchase report on each successful purchase.
    /// </summary>
    private static readonly string foxEventName = "Bought CT-Pt";
    #endregion

    #region Function

    // Use this for initialization
    private void Awake()
    {
        // The listener outlives scene loads, which the walk relies on because each step reloads
        // the Shop scene.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Billing is set up once with the store's public key, and the pending-purchase timeout
        // defaults to 20 seconds.
        GoogleIAB.init(Network.GooglePlay.PublicKey);
        this.PurchaseTimeOut = 20.0f;
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // While a purchase is pending, frame times are summed. At 60 fps the default 20 seconds is
        // reached after about 1200 frames. The flag is then cleared, which restarts the count, and
        // purchaseProduct is called again with the same ProductId and NowDeveloperPayload.
        if (this.NowPurchase)
        {
            this.purchaseTime += Time.deltaTime;
            if (this.purchaseTime >= this.PurchaseTimeOut)
            {
                Debug.Log("PurchaseTimeOut");
                this.NowPurchase = false;
                GoogleIAB.purchaseProduct(this.ProductId, this.NowDeveloperPayload);
            }
        }
    }

    void OnDestroy()
    {
        // Releases the billing service binding when this object is destroyed.
        GoogleIAB.unbindService();
    }

    void OnEnable()
    {
        // Handlers are attached here and detached in OnDisable, so billing events that fire while
        // the object is disabled are never seen.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    private void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
    }

    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Utils.logObject(purchases);
        Utils.logObject(skus);

        // Any walk left over from an earlier query is dropped before this result is processed.
        this.listPurchases = null;
        this.listPurchasesIndex = 0;
        this.consumePurchaseAfter = null;

        // GooglePlayで取得した商品情報と、サーバから取得したIAP商品の情報（MASTER_SHOP_IAP_POINT）をマージして、
        // 販売順(_IAP_POINT.sequence)でソートして返す。
        List<ShopIapPointData> list = new List<ShopIapPointData>();

        // Keeps only server entries whose product_id matches a returned SKU and copies the store's
        // price string onto each. Example: the server lists A, B and C, the store returns C and A,
        // so the list is [C, A] before sorting. A server entry matching two SKUs is added twice.
        foreach (GoogleSkuInfo sku in skus)
        {
            foreach (ShopIapPointData data in this.MessageIap.ShopIapPoints)
            {
                if (data.product_id == sku.productId)
                {
                    Debug.Log(sku.productId);
                    list.Add(data);
                    data.price = sku.price;
                }
            }
        }

        // ShopIapPoints is replaced, so entries the store did not return are removed from
        // MessageIap.
        this.MessageIap.ShopIapPoints = list.OrderBy(n => n.sequence).ToList();

        // Example with two purchases: the first call saves purchase 0 and sets the index to 1. The
        // next consume event saves purchase 1 and sets the index to 2. The following consume event
        // finds 2 equal to Count and hands MessageIap to SuccessCallback.
        if (purchases.Count > 0)
        {
            // 消費されていない商品の情報をsaveDataに退避した上で、商品を消費登録を行う。
            // 消費登録処理はconsumePurchaseSucceededEventで行う。
            this.listPurchases = purchases;
            this.listPurchasesIndex = 0;
            this.consumePurchaseAfter = () =>
            {
                if (this.listPurchasesIndex < this.listPurchases.Count)
                {
                    // 消費されていない商品の情報をsaveDataに退避
                    GooglePurchase purchase = this.listPurchases[this.listPurchasesIndex];
                    this.listPurchasesIndex++;

                    SaveDataManager.Data.shopOrderId = purchase.orderId;
                    SaveDataManager.Data.shopPackageName = purchase.packageName;
                    SaveDataManager.Data.shopProductId = purchase.productId;
                    SaveDataManager.Data.shopPurchaseTime = purchase.purchaseTime;
                    SaveDataManager.Data.shopPurchaseState = (int)purchase.purchaseState;
                    SaveDataManager.Data.shopPurchaseToken = purchase.purchaseToken;
                    SaveDataManager.Data.shopDeveloperPayload = purchase.developerPayload;
                    SaveDataManager.Data.shopSignature = purchase.signature;
                    SaveDataManager.Instance.Save();
                    // 同じ時に、クエリ処理が複数リクエストされると、tokenが間違って入ることがあるのでクエリ処理を遅延させる
                    Singleton<GameStateManager>.Instance.QueryInventryAfter = true;
                    Singleton<GameStateManager>.Instance.GotoScene(GameScene.Shop, true);
                }
                else
                {
                    // The walk has passed the last purchase, so the shop now receives the merged
                    // and sorted MessageIap.
                    this.SuccessCallback.Invoke(this.MessageIap);
                }
            };

            this.consumePurchaseAfter();
        }
        else
        {
            this.SuccessCallback.Invoke(this.MessageIap);
        }
    }

    /// <summary>
    /// ErrorCallback is optional; without it the failure is only logged and the loading overlay is
    /// not removed.
    /// </summary>
    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
        if (this.ErrorCallback != null)
        {
            LoadingManager.Instance.DestroyObj();
            // Always reported as PRODUCT_ID_NOT_FOUND, whatever the error text says.
            this.ErrorCallback.Invoke(this.MessageIap, Network.ErrorType.Etc, Network.StatusCode.PRODUCT_ID_NOT_FOUND);
        }
    }

    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }

    /// <summary>
    /// Clearing the walk here means later consume events after this purchase do not resume an
    /// earlier inventory walk.
    /// </summary>
    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        this.listPurchases = null;
        this.listPurchasesIndex = 0;
        this.consumePurchaseAfter = null;
        this.NowPurchase = false;
        this.NowDeveloperPayload = null;
        // Analytics run only when FullFunctionEnabled is on and a ProductId is set; IntPrice is
        // used both as the analytics price and as a JPY amount.
        if (NetworkDefine.FullFunctionEnabled && !string.IsNullOrEmpty(this.ProductId))
        {
            FoxPlugin.addParameter("_sku", this.ProductId);
            FoxPlugin.addParameter("_price", this.IntPrice.ToString());
            FoxPlugin.sendLtv(3575);
            Debug.Log("FoxPlugin.addParameter(FoxPlugin.PARAM_SKU, " + this.ProductId + ")");
            Debug.Log("FoxPlugin.addParameter(FoxPlugin.PARAM_PRICE, " + this.IntPrice.ToString() + ")");
            Debug.Log("FoxPlugin.sendLtv(3575)");
            FoxPlugin.sendEventPurchase(
                foxEventName, 
                null, 
                null, 
                null, 
                this.ProductId, 
                this.ProductName, 
                this.IntPrice, 
                1, 
                null);
            Debug.Log("FoxPlugin.sendEventPurchase(" + foxEventName +
                                                    ", null, null, null, " + ProductId + 
                                                    ", " + ProductName + 
                                                    ", " + IntPrice + 
                                                    ", 1, null)");

            LtvSender.sendLtvConsumption((float)this.IntPrice,"JPY");
            Debug.Log("LtvSender.sendLtvConsumption(" + IntPrice + ", 'JPY')");
        }

        // The name is stored only when it is non-empty; otherwise the previously saved name stays.
        if (!string.IsNullOrEmpty(this.ProductName))
        {
            SaveDataManager.Data.shopProductName = this.ProductName;
        }

        // 新たに購入された商品の情報をsaveDataに退避した上で、商品を消費登録を行う。
        // 消費登録処理はconsumePurchaseSucceededEventで行う。
        SaveDataManager.Data.shopOrderId = purchase.orderId;
        SaveDataManager.Data.shopPackageName = purchase.packageName;
        SaveDataManager.Data.shopProductId = purchase.productId;
        SaveDataManager.Data.shopPurchaseTime = purchase.purchaseTime;
        SaveDataManager.Data.shopPurchaseState = (int)purchase.purchaseState;
        SaveDataManager.Data.shopPurchaseToken = purchase.purchaseToken;
        SaveDataManager.Data.shopDeveloperPayload = purchase.developerPayload;
        SaveDataManager.Data.shopSignature = purchase.signature;
        SaveDataManager.Instance.Save();

        // シリアルコード持たない課金形式の場合は、商品が購入された時点で加算サーバに通知する。
        MessageShopAddIapPointAndroid message = new MessageShopAddIapPointAndroid(
            new Message.CallbackSuccess(
                result =>
                {
                    // The server reply names the product to consume. Its IapPoint and
                    // DeveloperPayload are copied into MessagePurchase, which is then passed to
                    // SuccessCallback.
                    MessageShopAddIapPointAndroid msg = result as MessageShopAddIapPointAndroid;
                    GoogleIAB.consumeProduct(msg.ProductId);
                    this.MessagePurchase.IapPoint = msg.IapPoint;
                    this.MessagePurchase.DeveloperPayload = msg.DeveloperPayload;
                    this.SuccessCallback.Invoke(this.MessagePurchase);
                    return true;
                }),
            this.ErrorCallback)
        {
            OrderId = purchase.orderId,
            PackageName = purchase.packageName,
            ProductId = purchase.productId,
            PurchaseTime = purchase.purchaseTime,
            PurchaseState = (int)purchase.purchaseState,
            PurchaseToken = purchase.purchaseToken,
            DeveloperPayload = purchase.developerPayload,
            Signature = purchase.signature
        };
        // If the server request fails, ErrorCallback handles it and no consume is requested here,
        // so the saved purchase record remains.
        message.Send();
    }

    private void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
        // Clearing the flag stops the Update timeout from reissuing this purchase.
        this.NowPurchase = false;
        this.NowDeveloperPayload = null;
        StatusCode status;
        // Checks run in this order: response -1005, which also sends a cancel report; then the
        // "Unable to buy item" error text; then response -1002; anything else counts as
        // PurchaseFailed.
        if (response == -1005)
        {
            //BI送信
            LtvSender.sendCancelConsumption((float)IntPrice, "JPY");
            Debug.Log("LtvSender.sendCancelConsumption(" + IntPrice + ", 'JPY')");
            // 購入キャンセル
            status = Network.StatusCode.PurchaseCancel;
        }
        else if (!string.IsNullOrEmpty(error) && error.Contains("Unable to buy item"))
        {
            // 購入済み
            status = Network.StatusCode.PurchaseAlready;
        }
        else if (response == -1002)
        {
            status = Network.StatusCode.PurchaseAlready;
        }
        else
        {
            status = Network.StatusCode.PurchaseFailed;
        }
        // The loading overlay is removed only when an ErrorCallback is present to receive the
        // status.
        if (this.ErrorCallback != null)
        {
            LoadingManager.Instance.DestroyObj();
            this.ErrorCallback.Invoke(this.MessagePurchase, Network.ErrorType.Etc, status);
        }
    }

    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);

        // 商品の消費登録処理が成功したらsaveData上の購入商品情報を削除する
        SaveDataManager.Data.shopSignature = null;
        SaveDataManager.Data.shopPackageName = null;
        SaveDataManager.Data.shopOrderId = null;
        SaveDataManager.Data.shopProductId = null;
        SaveDataManager.Data.shopDeveloperPayload = null;
        SaveDataManager.Data.shopPurchaseTime = 0L;
        SaveDataManager.Data.shopPurchaseState = 0;
        SaveDataManager.Data.shopPurchaseToken = null;
        SaveDataManager.Instance.Save();

        // On success the saved record is cleared first, then the walk advances, so the next step
        // writes into an empty record.
        if (this.consumePurchaseAfter != null)
        {
            this.consumePurchaseAfter();
        }
    }

    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);

        // 商品の消費登録処理（コンシューム）が失敗したときは録処理を手動で行うため
        // saveData上の購入商品情報の削除は行わず、購入済み商品の消費処理を続ける

        if (this.consumePurchaseAfter != null)
        {
            // After a failure the saved record is kept, but if another unconsumed purchase
            // remains, the next step's save overwrites it.
            this.consumePurchaseAfter();
        }
    }

    #endregion

}
