/*
 * Fetches game values from server messages and caches them. Each param names a message type and
 * one of its properties. GetServer adds the param to a shared static wait list and sends one
 * message per message type, while other params of that type wait on it. SetupDataAll copies each
 * reply into every waiting param of its type. When no listed param is still executing, the list is
 * emptied and each saved callback runs once.
 */
using Network;

using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// One static wait list, callback list and fail flag are shared by params of every TData, so all
/// requests in flight form a single batch.
/// </summary>
public class GameStateParamManager
{
    // Callback型
    public delegate void CallbackFinish( bool isSuccessAll );

    // 完了通知
    static List<CallbackFinish>	callbackList = new List<CallbackFinish>();

    // 失敗Flag
    protected static bool	isFail = false;

    // 取得待機リスト
    static List<IGameStateParam>	executeList = new List<IGameStateParam>();

    /// <summary>
    /// 完了通知追加
    /// </summary>
    public static void AddFinish( CallbackFinish callback )
    {
        if( callback == null ){
            return;
        }

        // The same delegate is added only once, so it is notified once per batch however often
        // GetServer passes it.
        if( callbackList.IndexOf(callback) >= 0 ){
            return;
        }

        callbackList.Add(callback);
    }

    /// <summary>
    /// 完了通知削除
    /// </summary>
    public static void RemoveFinish( CallbackFinish callback )
    {
        callbackList.Remove(callback);
    }

    /// <summary>
    /// 完了通知全削除
    /// </summary>
    public static void ClearFinish()
    {
        callbackList.Clear();
    }

    /// <summary>
    /// 取得実行中追加
    /// </summary>
    protected static bool AddExecute( IGameStateParam item )
    {
        // 既に登録済みならエラー
        if( executeList.IndexOf(item) >= 0 ){
            return false;
        }

        // 同Request取得中判定
        bool flagGet = false;
        // A param whose message type is already listed joins that request with IsExecute false and
        // sends nothing, and the shared reply fills it. Example: A and B both use M; A sends M, B
        // joins, and one reply sets both.
        System.Type	itemGetMessage = item.TypeGetMessage;
        foreach( IGameStateParam findItem in executeList ){
            if( findItem.TypeGetMessage == itemGetMessage ){
                flagGet = true;
                break;
            }
        }

        item.IsExecute = !flagGet;

        executeList.Add(item);

        return item.IsExecute;
    }
    
    /// <summary>
    /// 取得実行中削除
    /// </summary>
    protected static void RemoveExecute( IGameStateParam item )
    {
        executeList.Remove(item);
    }
    
    /// <summary>
    /// 取得実行中全削除
    /// </summary>
    protected static void ClearExecute()
    {
        executeList.Clear();
    }

    /// <summary>
    /// 実行判定
    /// </summary>
    static public bool IsExecuteAll()
    {
        // Params that joined another's request never count here, so only params with a request of
        // their own keep the batch open.
        foreach( IGameStateParam item in executeList ){
            if( item.IsExecute == true ){
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 取得完了
    /// </summary>
    protected static void FinishExecute( IGameStateParam item )
    {
        item.IsExecute = false;

        // 待機終了判定
        if( IsExecuteAll() == true ){
            return;
        }

        // Callbacks are copied and the list cleared before any is called, so a callback that calls
        // GetServer again starts a new batch.
        List<CallbackFinish>	localCallbackList = new List<CallbackFinish>();

        localCallbackList.AddRange(callbackList);

        // 完了通知設定全クリア
        ClearFinish();

        // 取得待機リストクリア
        ClearExecute();

        // 完了通知
        bool	localIsFail = !isFail;
        // The flag becomes a success value and is reset first, so one failed reply gives every
        // callback in the batch false and the next batch starts clean.
        isFail = false;
        foreach( CallbackFinish callback in localCallbackList ){
            callback(localIsFail);
        }
    }

    /// <summary>
    /// 終了したWebAPIのデータをセットアップし回る
    /// </summary>
    protected static void SetupDataAll( Message message )
    {
        System.Type	messageType = message.GetType();
        foreach( IGameStateParam item in executeList ){
            if( item.TypeGetMessage == messageType ){
                item.SetupData(message);
            }
        }
    }
}


// ゲーム開始時に使われるものをまとめる
public class GameStateParam<TData> : GameStateParamManager, IGameStateParam where TData : class
{
    // Callback型
    public delegate void CallbackSetup( TData value );

    // 値
    TData	value = null;
   
	// SetupDataのイベント
    public event CallbackSetup	OnSetup = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GameStateParam( Type typeGetMessage, string nameGetProperty )
    {
        TypeGetMessage = typeGetMessage;
        NameGetProperty = nameGetProperty;

        ClearData();
    }

    public System.Type	TypeGetMessage{
        get;
        private set;
    }

    string	NameGetProperty{
        get;
        set;
    }

    public bool	IsExecute{
        get;
        set;
    }

    /// <summary>
    /// Marks cached data as stale so GetServer fetches again; each assignment through Value clears
    /// it.
    /// </summary>
    public bool	IsUpdate{
        get;
        set;
    }

	// 値の直接取得
    public TData	Value{
        get{
            return value;
        }
        private set{
            // Every assignment, even of an equal value, moves the old value to PrevValue, clears
            // IsUpdate and raises OnSetup.
            PrevValue = this.value;
            this.value = value;

            IsUpdate = false;

            if( OnSetup != null )
            {
                OnSetup( Value );
            }
        }
    }

    public TData	PrevValue{
        get;
        private set;
    }


    /// <summary>
    /// OnSetupのリセット
    /// </summary>
    public void ResetOnSetup()
    {
        OnSetup = null;
    }

    /// <summary>
    /// データの削除
    /// </summary>
    public void ClearData()
    {
        InitialData(null);
    }

    /// <summary>
    /// データの初期化
    /// </summary>
    public void InitialData( TData value )
    {
        // The field is written first, so the setter also copies the new value into PrevValue;
        // UpdateData instead keeps the old one there.
        this.value = value;

        Value = value;
    }

    /// <summary>
    /// 取得
    /// </summary>
    public void UpdateData( TData value )
    {
        Value = value;
    }

    /// <summary>
    /// WebAPIのデータを取得
    /// </summary>
    public void SetupData( Message message )
    {
        // Reads the property named in the constructor from the reply by reflection; the cast
        // throws if its value is not a TData.
        object resValue = TypeGetMessage.InvokeMember( NameGetProperty,
                                                       BindingFlags.GetProperty,
                                                       null,
                                                       message,
                                                       null );
        Value = (TData)resValue;
    }

    /// <summary>
    /// WebAPIから取得
    /// </summary>
    public void GetServer( CallbackFinish callback = null, bool force = false )
    {
        GetServer( null, callback, force );
    }

    public void GetServer( Message.CallbackError callbackError, CallbackFinish callback = null, bool force = false )
    {
        // The callback is added before any early return, so a caller who joins another request or
        // hits the cache is still notified when the batch ends.
        AddFinish(callback);

        if( AddExecute(this) == false ){
            return;
        }

        // 既にデータがあれば完了
        if( force == false && value != null && IsUpdate == false ){
            // Cached data skips the request but still goes through FinishExecute, so callbacks run
            // now only if no other request is in flight.
            FinishExecute(this);
            return;
        }

        // On success fills every waiting param of this message type; on failure sets the shared
        // fail flag. Either way this param finishes, and the bool is returned to the message.
        Message.CallbackSuccess	localCallbackSuccess = delegate( Message message ){
            bool	localResult = false;
            if( message.IsSuccess == true ){
                SetupDataAll(message);
                localResult = true;
            }else{
                isFail = true;
            }
            FinishExecute(this);
            return localResult;
        };

        // The success-and-error constructor is preferred. The one-argument constructor is used
        // only when that one is missing and no error callback was given; otherwise a missing
        // constructor throws.
        ConstructorInfo	constructor = TypeGetMessage.GetConstructor( new Type[]{ typeof(Message.CallbackSuccess), typeof(Message.CallbackError) } );

        // Messageの作成
        Message	localMessage;
        if( constructor == null && callbackError == null ){
            constructor = TypeGetMessage.GetConstructor( new Type[]{ typeof(Message.CallbackSuccess) } );
            if( constructor == null ){
                throw new Exception( "not found ctor( Message.CallbackSuccess ) type=" + TypeGetMessage.Name );
            }
            localMessage = (Message)( constructor.Invoke( new object[]{
                                            localCallbackSuccess
                                        } ) );
        }else{
            if( constructor == null ){
                throw new Exception( "not found ctor( Message.CallbackSuccess, Message.CallbackError ) type=" + TypeGetMessage.Name );
            }
            localMessage = (Message)( constructor.Invoke( new object[]{
                                            localCallbackSuccess,
                                            callbackError
                                        } ) );
        }

        localMessage.Send();
    }
}
