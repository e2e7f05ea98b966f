using UnityEngine;

/// <summary>
/// LTV送信 スクリプト
/// <para>カスタムイベントを送信するプラグインを使用したサンプルになります。</para>
/// <para>AndroidManifest.xmlに書いてある、「com.appanalyzerseed.LtvSender」内の関数を</para>
/// <para>呼び出しております。</para>
/// </summary>
public class LtvSender : MonoBehaviour
{
    // ==============================
    //  定数宣言
    // ==============================
    /// <summary>
    /// プラグイン呼び出し用クラス名
    /// </summary>
    private const string UNITY_PLAYER = "com.unity3d.player.UnityPlayer";

    /// <summary>
    /// プラグイン呼び出し用Activity名
    /// </summary>
    private const string CURRENT_ACTIVITY = "currentActivity";

    /// <summary>
    /// プラグイン呼び出し用LTV送信クラス名
    /// </summary>
    private const string LTV_SENDER = "com.appanalyzerseed.LtvSender";

    /// <summary>
    /// プラグイン呼び出し用消費イベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_CONSUMPTION = "sendLtvConsumption";
    /// <summary>
    /// プラグイン呼び出し用消費イベント送信キャンセルメソッド名
    /// </summary>
    private const string SEND_LTV_CONSUMPTION_CANCEL = "sendCancelConsumption";

    /// <summary>
    /// プラグイン呼び出し用永続イベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_PERMANENCE = "sendLtvPermanence";
    /// <summary>
    /// プラグイン呼び出し用永続イベント送信キャンセルメソッド名
    /// </summary>
    private const string SEND_LTV_PERMANENCE_CANCEL = "sendCancelPermanence";

    /// <summary>
    /// プラグイン呼び出し用サブスクリプションイベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_SUBSCRIPTION = "sendLtvSubscription";
    /// <summary>
    /// プラグイン呼び出し用サブスクリプションイベント送信キャンセルメソッド名
    /// </summary>
    private const string SEND_LTV_SUBSCRIPTION_CANCEL = "sendCancelSubscription";

    /// <summary>
    /// プラグイン呼び出し用登録イベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_REGISTRATION = "sendLtvRegistration";
    /// <summary>
    /// プラグイン呼び出し用登録イベント送信キャンセルメソッド名
    /// </summary>
    private const string SEND_LTV_REGISTRATION_CANCEL = "sendCancelRegistration";

    /// <summary>
    /// プラグイン呼び出し用入会イベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_ENTRY = "sendLtvEntry";
    /// <summary>
    /// プラグイン呼び出し用入会イベント送信キャンセルメソッド名	
    /// </summary>
    private const string SEND_LTV_ENTRY_CANCEL = "sendCancelEntry";

    /// <summary>
    /// プラグイン呼び出し用資料請求イベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_INQUIRY = "sendLtvInquiry";
    /// <summary>
    /// プラグイン呼び出し用資料請求イベント送信キャンセルメソッド名	
    /// </summary>
    private const string SEND_LTV_INQUIRY_CANCEL = "sendCancelInquiry";

    /// <summary>
    /// プラグイン呼び出し用電話申し込みイベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_TELEPHONE = "sendLtvTelephone";
    /// <summary>
    /// プラグイン呼び出し用電話申し込みイベント送信キャンセルメソッド名	
    /// </summary>
    private const string SEND_LTV_TELEPHONE_CANCEL = "sendCancelTelephone";

    /// <summary>
    /// プラグイン呼び出し用問合せイベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_REQUEST = "sendLtvRequest";
    /// <summary>
    /// プラグイン呼び出し用問合せイベント送信キャンセルメソッド名	
    /// </summary>
    private const string SEND_LTV_REQUEST_CANCEL = "sendCancelRequest";

    /// <summary>
    /// プラグイン呼び出し用その他1申し込みイベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_OTHER1 = "sendLtvOther1";
    /// <summary>
    /// プラグイン呼び出し用その他1申し込みイベント送信キャンセルメソッド名	
    /// </summary>
    private const string SEND_LTV_OTHER1_CANCEL = "sendCancelOther1";

    /// <summary>
    /// プラグイン呼び出し用その他2申し込みイベント送信メソッド名
    /// </summary>
    private const string SEND_LTV_OTHER2 = "sendLtvOther2";
    /// <summary>
    /// プラグイン呼び出し用その他2申し込みイベント送信キャンセルメソッド名	
    /// </summary>
    private const string SEND_LTV_OTHER2_CANCEL = "sendCancelOther2";


    // ==============================
    //  パブリックメソッド
    // ==============================

    /// <summary>
    /// プラグイン呼び出し用関数
    /// </summary>
    /// <param name="method">メソッド名</param>
    private static void call(string method)
    {
        // Each call looks up the UnityPlayer class and its current activity again, and the using
        // blocks release the Java references when the call returns.
        using (AndroidJavaClass jc = new AndroidJavaClass(UNITY_PLAYER))
        {
            // The current activity is fetched on every call, so it is always the activity in front
            // at that moment, not one cached earlier.
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(CURRENT_ACTIVITY))
            {
                // The LtvSender Java class is looked up by its full name; that name has to match
                // the plugin class declared in the Android manifest.
                using (AndroidJavaClass jp = new AndroidJavaClass(LTV_SENDER))
                {
                    // The activity always goes first, so the Java static method must take it as
                    // its first parameter. If the method name or signature does not match, the
                    // call fails at runtime.
                    jp.CallStatic(method, jo);
                }
            }
        }
    }

    /// <summary>
    /// プラグイン呼び出し用関数
    /// </summary>
    /// <param name="method">メソッド名</param>
    /// <param name="amount">金額</param>
    private static void call(string method, float amount)
    {
        // Same lookup steps as the method with no amount; only the arguments passed on differ.
        using (AndroidJavaClass jc = new AndroidJavaClass(UNITY_PLAYER))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(CURRENT_ACTIVITY))
            {
                using (AndroidJavaClass jp = new AndroidJavaClass(LTV_SENDER))
                {
                    // The amount is passed as a C# float, so the Java side needs a static overload
                    // that takes (activity, float).
                    jp.CallStatic(method, jo, amount);
                }
            }
        }
    }

    /// <summary>
    /// プラグイン呼び出し用関数
    /// </summary>
    /// <param name="method">メソッド名</param>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    private static void call(string method, float amount, string currencyCode)
    {
        // Same lookup steps as the other call overloads.
        using (AndroidJavaClass jc = new AndroidJavaClass(UNITY_PLAYER))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(CURRENT_ACTIVITY))
            {
                using (AndroidJavaClass jp = new AndroidJavaClass(LTV_SENDER))
                {
                    // The Java side needs an (activity, float, String) overload. The currency code
                    // is passed through as it is, with no check here.
                    jp.CallStatic(method, jo, amount, currencyCode);
                }
            }
        }
    }

    /// <summary>
    /// LTV消費イベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvConsumption()
    {
        // Consumption event with no amount or currency; the plugin receives only the activity.
        call(SEND_LTV_CONSUMPTION);
    }

    /// <summary>
    /// LTV消費イベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvConsumption(float amount)
    {
        // Consumption event with an amount only; the currency is whatever the plugin picks when
        // none is given.
        call(SEND_LTV_CONSUMPTION, amount);
    }

    /// <summary>
    /// LTV消費イベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvConsumption(float amount, string currencyCode)
    {
        // Consumption event with both an amount and a currency code.
        call(SEND_LTV_CONSUMPTION, amount, currencyCode);
    }

    /// <summary>
    /// LTV消費キャンセルイベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelConsumption()
    {
        // Cancels a consumption event; it is sent through the same path as the event itself.
        call(SEND_LTV_CONSUMPTION_CANCEL);
    }

    /// <summary>
    /// LTV消費キャンセルイベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelConsumption(float amount)
    {
        // Cancel carrying an amount, so it can match a consumption event that was sent with an
        // amount.
        call(SEND_LTV_CONSUMPTION_CANCEL, amount);
    }

    /// <summary>
    /// LTV消費キャンセルイベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelConsumption(float amount, string currencyCode)
    {
        // Cancel carrying both an amount and a currency code.
        call(SEND_LTV_CONSUMPTION_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTV永続イベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvPermanence()
    {
        // Permanence event with no amount or currency.
        call(SEND_LTV_PERMANENCE);
    }

    /// <summary>
    /// LTV永続イベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvPermanence(float amount)
    {
        // Permanence event with an amount only.
        call(SEND_LTV_PERMANENCE, amount);
    }

    /// <summary>
    /// LTV永続イベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvPermanence(float amount, string currencyCode)
    {
        // Permanence event with an amount and a currency code.
        call(SEND_LTV_PERMANENCE, amount, currencyCode);
    }

    /// <summary>
    /// LTV永続キャンセルイベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelPermanence()
    {
        // Cancels a permanence event with no amount.
        call(SEND_LTV_PERMANENCE_CANCEL);
    }

    /// <summary>
    /// LTV永続キャンセルイベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelPermanence(float amount)
    {
        // Cancels a permanence event with an amount.
        call(SEND_LTV_PERMANENCE_CANCEL, amount);
    }

    /// <summary>
    /// LTV永続キャンセルイベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelPermanence(float amount, string currencyCode)
    {
        // Cancels a permanence event with an amount and a currency code.
        call(SEND_LTV_PERMANENCE_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTVサブスクリプションイベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvSubscription()
    {
        // Subscription event with no amount or currency.
        call(SEND_LTV_SUBSCRIPTION);
    }

    /// <summary>
    /// LTVサブスクリプションイベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvSubscription(float amount)
    {
        // Subscription event with an amount only.
        call(SEND_LTV_SUBSCRIPTION, amount);
    }

    /// <summary>
    /// LTVサブスクリプションイベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvSubscription(float amount, string currencyCode)
    {
        // Subscription event with an amount and a currency code.
        call(SEND_LTV_SUBSCRIPTION, amount, currencyCode);
    }

    /// <summary>
    /// LTVサブスクリプションキャンセルイベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelSubscription()
    {
        // Cancels a subscription event with no amount.
        call(SEND_LTV_SUBSCRIPTION_CANCEL);
    }

    /// <summary>
    /// LTVサブスクリプションキャンセルイベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelSubscription(float amount)
    {
        // Cancels a subscription event with an amount.
        call(SEND_LTV_SUBSCRIPTION_CANCEL, amount);
    }

    /// <summary>
    /// LTVサブスクリプションキャンセルイベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelSubscription(float amount, string currencyCode)
    {
        // Cancels a subscription event with an amount and a currency code.
        call(SEND_LTV_SUBSCRIPTION_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTV登録イベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvRegistration()
    {
        // Registration event; every event kind differs only in the Java method name it passes.
        call(SEND_LTV_REGISTRATION);
    }

    /// <summary>
    /// LTV登録イベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvRegistration(float amount)
    {
        // Registration event with an amount.
        call(SEND_LTV_REGISTRATION, amount);
    }

    /// <summary>
    /// LTV登録イベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvRegistration(float amount, string currencyCode)
    {
        // Registration event with an amount and a currency code.
        call(SEND_LTV_REGISTRATION, amount, currencyCode);
    }

    /// <summary>
    /// LTV登録イベントキャンセルベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelRegistration()
    {
        // Cancels a registration event.
        call(SEND_LTV_REGISTRATION_CANCEL);
    }

    /// <summary>
    /// LTV登録イベントキャンセルベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelRegistration(float amount)
    {
        // Cancels a registration event with an amount.
        call(SEND_LTV_REGISTRATION_CANCEL, amount);
    }

    /// <summary>
    /// LTV登録イベントキャンセルベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelRegistration(float amount, string currencyCode)
    {
        // Cancels a registration event with an amount and a currency code.
        call(SEND_LTV_REGISTRATION_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTV入会イベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvEntry()
    {
        // Entry event with no amount.
        call(SEND_LTV_ENTRY);
    }

    /// <summary>
    /// LTV入会イベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvEntry(float amount)
    {
        // Entry event with an amount.
        call(SEND_LTV_ENTRY, amount);
    }

    /// <summary>
    /// LTV入会イベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvEntry(float amount, string currencyCode)
    {
        // Entry event with an amount and a currency code.
        call(SEND_LTV_ENTRY, amount, currencyCode);
    }

    /// <summary>
    /// LTV入会イベントキャンセルベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelEntry()
    {
        // Cancels an entry event.
        call(SEND_LTV_ENTRY_CANCEL);
    }

    /// <summary>
    /// LTV入会イベントキャンセルベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelEntry(float amount)
    {
        // Cancels an entry event with an amount.
        call(SEND_LTV_ENTRY_CANCEL, amount);
    }

    /// <summary>
    /// LTV入会イベントキャンセルベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelEntry(float amount, string currencyCode)
    {
        // Cancels an entry event with an amount and a currency code.
        call(SEND_LTV_ENTRY_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTV資料請求イベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvInquiry()
    {
        // Inquiry event with no amount.
        call(SEND_LTV_INQUIRY);
    }

    /// <summary>
    /// LTV資料請求イベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvInquiry(float amount)
    {
        // Inquiry event with an amount.
        call(SEND_LTV_INQUIRY, amount);
    }

    /// <summary>
    /// LTV資料請求イベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvInquiry(float amount, string currencyCode)
    {
        // Inquiry event with an amount and a currency code.
        call(SEND_LTV_INQUIRY, amount, currencyCode);
    }

    /// <summary>
    /// LTV資料請求イベントキャンセルベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelInquiry()
    {
        // Cancels an inquiry event.
        call(SEND_LTV_INQUIRY_CANCEL);
    }

    /// <summary>
    /// LTV資料請求イベントキャンセルベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelInquiry(float amount)
    {
        // Cancels an inquiry event with an amount.
        call(SEND_LTV_INQUIRY_CANCEL, amount);
    }

    /// <summary>
    /// LTV資料請求イベントキャンセルベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelInquiry(float amount, string currencyCode)
    {
        // Cancels an inquiry event with an amount and a currency code.
        call(SEND_LTV_INQUIRY_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTV電話申し込みイベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvTelephone()
    {
        // Telephone event with no amount.
        call(SEND_LTV_TELEPHONE);
    }

    /// <summary>
    /// LTV電話申し込みイベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvTelephone(float amount)
    {
        // Telephone event with an amount.
        call(SEND_LTV_TELEPHONE, amount);
    }

    /// <summary>
    /// LTV電話申し込みイベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvTelephone(float amount, string currencyCode)
    {
        // Telephone event with an amount and a currency code.
        call(SEND_LTV_TELEPHONE, amount, currencyCode);
    }

    /// <summary>
    /// LTV電話申し込みイベントキャンセルベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelTelephone()
    {
        // Cancels a telephone event.
        call(SEND_LTV_TELEPHONE_CANCEL);
    }

    /// <summary>
    /// LTV電話申し込みイベントキャンセルベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelTelephone(float amount)
    {
        // Cancels a telephone event with an amount.
        call(SEND_LTV_TELEPHONE_CANCEL, amount);
    }

    /// <summary>
    /// LTV電話申し込みイベントキャンセルベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelTelephone(float amount, string currencyCode)
    {
        // Cancels a telephone event with an amount and a currency code.
        call(SEND_LTV_TELEPHONE_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTV問合せイベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvRequest()
    {
        // Request event with no amount.
        call(SEND_LTV_REQUEST);
    }

    /// <summary>
    /// LTV問合せイベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvRequest(float amount)
    {
        // Request event with an amount.
        call(SEND_LTV_REQUEST, amount);
    }

    /// <summary>
    /// LTV問合せイベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvRequest(float amount, string currencyCode)
    {
        // Request event with an amount and a currency code.
        call(SEND_LTV_REQUEST, amount, currencyCode);
    }

    /// <summary>
    /// LTV問合せイベントキャンセルベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelRequest()
    {
        // Cancels a request event.
        call(SEND_LTV_REQUEST_CANCEL);
    }

    /// <summary>
    /// LTV問合せイベントキャンセルベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelRequest(float amount)
    {
        // Cancels a request event with an amount.
        call(SEND_LTV_REQUEST_CANCEL, amount);
    }

    /// <summary>
    /// LTV問合せイベントキャンセルベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelRequest(float amount, string currencyCode)
    {
        // Cancels a request event with an amount and a currency code.
        call(SEND_LTV_REQUEST_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTVその他1申し込みイベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvOther1()
    {
        // Other1 event with no amount.
        call(SEND_LTV_OTHER1);
    }

    /// <summary>
    /// LTVその他1申し込みイベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvOther1(float amount)
    {
        // Other1 event with an amount.
        call(SEND_LTV_OTHER1, amount);
    }

    /// <summary>
    /// LTVその他1申し込みイベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvOther1(float amount, string currencyCode)
    {
        // Other1 event with an amount and a currency code.
        call(SEND_LTV_OTHER1, amount, currencyCode);
    }

    /// <summary>
    /// LTVその他1申し込みイベントキャンセルベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelOther1()
    {
        // Cancels an Other1 event.
        call(SEND_LTV_OTHER1_CANCEL);
    }

    /// <summary>
    /// LTVその他1申し込みイベントキャンセルベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelOther1(float amount)
    {
        // Cancels an Other1 event with an amount.
        call(SEND_LTV_OTHER1_CANCEL, amount);
    }

    /// <summary>
    /// LTVその他1申し込みイベントキャンセルベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelOther1(float amount, string currencyCode)
    {
        // Cancels an Other1 event with an amount and a currency code.
        call(SEND_LTV_OTHER1_CANCEL, amount, currencyCode);
    }

    /// <summary>
    /// LTVその他2申し込みイベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendLtvOther2()
    {
        // Other2 event with no amount.
        call(SEND_LTV_OTHER2);
    }

    /// <summary>
    /// LTVその他2申し込みイベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendLtvOther2(float amount)
    {
        // Other2 event with an amount.
        call(SEND_LTV_OTHER2, amount);
    }

    /// <summary>
    /// LTVその他2申し込みイベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendLtvOther2(float amount, string currencyCode)
    {
        // Other2 event with an amount and a currency code.
        call(SEND_LTV_OTHER2, amount, currencyCode);
    }

    /// <summary>
    /// LTVその他2申し込みイベントキャンセルベント(金額/通貨の指定なし) を送信
    /// </summary>
    public static void sendCancelOther2()
    {
        // Cancels an Other2 event.
        call(SEND_LTV_OTHER2_CANCEL);
    }

    /// <summary>
    /// LTVその他2申し込みイベントキャンセルベント(指定金額 通貨の指定なし) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    public static void sendCancelOther2(float amount)
    {
        // Cancels an Other2 event with an amount.
        call(SEND_LTV_OTHER2_CANCEL, amount);
    }

    /// <summary>
    /// LTVその他2申し込みイベントキャンセルベント (指定金額 通貨指定あり) を送信
    /// </summary>
    /// <param name="amount">金額</param>
    /// <param name="currencyCode">通貨コード</param>
    public static void sendCancelOther2(float amount, string currencyCode)
    {
        // Cancels an Other2 event with an amount and a currency code.
        call(SEND_LTV_OTHER2_CANCEL, amount, currencyCode);
    }
}   // LtvSender
