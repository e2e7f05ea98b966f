/*
 * Lazily created singleton around a SimpleDialog on its own GameObject. GetInstance instantiates
 * the prefab from Resources, and the new object's Awake registers itself and clears Active; a
 * second copy destroys itself. Each PopUp variant sets Active, writes text, labels and callbacks
 * into the SimpleDialog, and then calls Restart; the mini-game variants also set the key and start
 * callbacks. Active is a static view of a per-instance flag: reading it with no instance gives
 * false and writing is ignored. None of the methods shown here sets it back to false, not even
 * Exit.
 */
using UnityEngine;
using System;
using DataBase;

/// <summary>
/// ダイアログマネージャ
/// </summary>
public class SimpleDialogManager : MonoBehaviour
{    
    // シンプルダイアログプレハブのパス
    private const string	PREFAB_PATH = "Dialog/SimpleDialogManager";

    // シンプルダイアログマネージャのインスタンス
    private static SimpleDialogManager instance	= null;

    // シンプルダイアログの開閉中状態
    public static bool Active
    {
        // Without an instance, the flag reads as false instead of throwing.
        get
        {
            if(instance == null)
                return false;

            return instance.ActiveInner;
        }
        set
        {
            // Writes before any instance exists are dropped, not queued.
            if(instance != null)
                instance.ActiveInner = value;
        }
    }

    private bool ActiveInner { get; set; }    
    
    /// <summary>
    /// インスタンスを返す
    /// </summary>
    public static SimpleDialogManager Instance	{
        get {
            return GetInstance();
        }
    }

    /// <summary>
    /// 立ち上げ時
    /// </summary>
    void Awake()
    {
        Debug.Log ("SimpleDialogManager Awake");
        // Keeps the first registered manager; a later copy removes itself before touching instance
        // or Active.
        if (instance != null) {
            Debug.Log ("破棄");
            Destroy (gameObject);
            return;
        }
        instance = this;
        // instance is set on the line above, so this write reaches the new object's flag.
        Active = false;
    }

    /// <summary>
    /// インスタンスを返す
    /// </summary>
    public static SimpleDialogManager GetInstance() {
        if (instance == null) {
            // Awake of the spawned copy fills instance during Instantiate, which is what this
            // method returns.
            UnityEngine.Object prefab = Resources.Load (PREFAB_PATH);
            UnityEngine.Object.Instantiate (prefab);
            Debug.Log ("生成");

            prefab = null;
            Resources.UnloadUnusedAssets ();
        }
        return instance;
    }
    #region PopUp
    /// <summary>
    /// ダイアログ表示
    /// </summary>
    /// <param name="_num">ボタン数</param>
    /// <param name="_text">テキスト</param>
    /// <param name="_rightCallback">右ボタンコールバック</param>
    /// <param name="_leftCallback">左ボタンコールバック</param>
    public void PopUp(DialogParam.BUTTON_NUM _num, string _text = "", Action _rightCallback = null, Action _leftCallback = null)
    {
        // Active is raised before setup, and Restart comes only after the text and callbacks are
        // in place.
        SimpleDialogManager.Active = true;
        base.gameObject.GetComponent<SimpleDialog>().SetSimpleDialog(_num, _text, _rightCallback, _leftCallback);
        this.gameObject.GetComponent<SimpleDialog>().Restart();
    }

    /// <summary>
    /// ※ミニゲームポーズダイアログを表示
    /// </summary>
    /// <param name="_rightCallback">右ボタンコールバック</param>
    /// <param name="_leftCallback">左ボタンコールバック</param>
    public void PopUpForMiniGamePause(Action _rightCallback = null, Action _leftCallback = null, Action _appearFinishCallback = null)
    {
        SimpleDialogManager.Active = true;

        SimpleDialog simpleDialog = base.gameObject.GetComponent<SimpleDialog>();
        // Uses the overload that takes labels, so the two buttons show the pause-specific texts
        // instead of YES and NO.
        simpleDialog.SetSimpleDialog(DialogParam.BUTTON_NUM.TWO, TextDataManagerBase<TextResources>.Change("TRAINING_MINI_GAME_PAUSE_DIALOG_MESSAGE"), TextDataManagerBase<TextResources>.Change("TRAINING_MINI_GAME_PAUSE_DIALOG_RIGHT_BUTTON"), TextDataManagerBase<TextResources>.Change("TRAINING_MINI_GAME_PAUSE_DIALOG_LEFT_BUTTON"), _rightCallback, _leftCallback);
		// The right button's action is also bound to key_callback, so key input can trigger the
		// same action.
		simpleDialog.key_callback = _rightCallback;
        simpleDialog.Restart();
        // The start callback is assigned after Restart, through the same setter used by outside
        // callers.
        this.SetStartCallback(_appearFinishCallback);
    }

    /// <summary>
    /// ※ミニゲーム終了確認ダイアログを表示
    /// </summary>
    /// <param name="_rightCallback">右ボタンコールバック</param>
    /// <param name="_leftCallback">左ボタンコールバック</param>
    public void PopUpForMiniGamePauseConfirm(Action _rightCallback = null, Action _leftCallback = null, Action _appearFinishCallback = null)
    {
        SimpleDialogManager.Active = true;
        SimpleDialog simpleDialog = base.gameObject.GetComponent<SimpleDialog>();
		// The right button reuses the pause dialog's left-button text and the left button shows
		// Cancel.
		simpleDialog.SetSimpleDialog(DialogParam.BUTTON_NUM.TWO, TextDataManagerBase<TextResources>.Change("TRAINING_MINI_GAME_PAUSE_DIALOG_GAME_END_CAPTION"), TextDataManagerBase<TextResources>.Change("TRAINING_MINI_GAME_PAUSE_DIALOG_LEFT_BUTTON"), TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_CANCEL"), _rightCallback, _leftCallback);
		// Cleared so a key callback left by the pause dialog cannot fire on this confirmation.
		simpleDialog.key_callback = null;
        simpleDialog.Restart();
		SetStartCallback(_appearFinishCallback);
    }

    public void PopUpUseExpiredItem(Action _rightCallback)
    {
        SimpleDialogManager.Active = true;
        // One-button form with only a right callback; the left callback is set to null.
        base.gameObject.GetComponent<SimpleDialog>().SetSimpleDialog(DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("ITEM_OUTSIDE_OF_TERM"), _rightCallback);
        this.gameObject.GetComponent<SimpleDialog>().Restart();
    }

    /// <summary>
    /// ユーザーアイテム所持数フルダイアログを表示
    /// </summary>
    /// <param name="_rightCallback">右ボタンコールバック</param>
    public void PopUpUserItemfull(Action _rightCallback)
    {
        SimpleDialogManager.Active = true;
        // The MAX_ITEM_COUNT constant's intValue is substituted into the message template through
        // String.Format.
        base.gameObject.GetComponent<SimpleDialog>().SetSimpleDialog(DialogParam.BUTTON_NUM.ONE, String.Format(TextDataManagerBase<TextResources>.Change("USER_ITEM_COUNT_FULL_MESSAGE"), ManagerBase<GameConstants, GameConstantData>.Get("MAX_ITEM_COUNT").intValue), _rightCallback);
        this.gameObject.GetComponent<SimpleDialog>().Restart();
    }	
    #endregion
    #region  ボタン表示変更
    /// <summary>
    /// メッセージ変更
    /// </summary>
    /// <param name="_text">_text.</param>
    public void ChangeMessage(string _text)
    {
        if (this.gameObject != null)
        {
            this.gameObject.GetComponent<SimpleDialog>().ChangeMessage(_text);
        }
    }

    /// <summary>
    /// 表示ボタン名変更
    /// </summary>
    /// <param name="_type">ボタンタイプ</param>
    /// <param name="_text">変更テキスト</param>
    public void ChangeButtonText(DialogParam.BUTTON_TYPE _type , string _text)
    {
        if(this.gameObject != null)
        {
            this.gameObject.GetComponent<SimpleDialog>().ChangeButtonLabel(_type , _text);
        }
    }
    #endregion
    #region コールバック系
    /// <summary>
    /// 左ボタンのコールバック変更
    /// </summary>
    /// <param name="_callback">関数</param>
    public void SetLeftCallBack(Action _callback)
    {
        if (this.gameObject != null)
        {
            this.gameObject.GetComponent<SimpleDialog>().left_callback = _callback;
        }
    }

    /// <summary>
    /// 右ボタンのコールバック変更
    /// </summary>
    /// <param name="_callback">関数</param>
    public void SetRightCallBack(Action _callback)
    {
        if (this.gameObject != null)
        {
            this.gameObject.GetComponent<SimpleDialog>().right_callback = _callback;
        }
    }

	/// <summary>
	/// スタート時のコールバック変更
	/// </summary>
	/// <param name="_callback">関数</param>
	public void SetStartCallback(Action _callback)
	{
		if (this.gameObject != null)
		{
			this.gameObject.GetComponent<SimpleDialog>().start_callback = _callback;
		}
	}

	/// <summary>
	/// シンプルダイアログ終了時コールバック変更
	/// 終了時にオブジェクトを消去する
	/// </summary>
	/// <param name="_callback"> 関数 <c>Callback</c>.</param>
	public void SetEndCallback(Action _callback)
	{
		// The one-argument form always marks the dialog for destruction after it closes.
		SetEndCallback( _callback , true );
	}
	/// <summary>
	/// シンプルダイアログ終了時コールバック変更
	/// </summary>
	/// <param name="_callback"> 関数 <c>Callback</c>.</param>
	/// <param name="isDestroy">オブジェクトを消去するフラグ true消去 false消さない</param>
	public void SetEndCallback(Action _callback , bool isDestroy )
	{
		if (this.gameObject != null)
		{
			this.gameObject.GetComponent<SimpleDialog>().end_callback = _callback;
			// The callback and the destroy flag are written together, so this call always replaces
			// an earlier destroy setting.
			this.gameObject.GetComponent<SimpleDialog>().SetDestroy( isDestroy );
		}
	}
    #endregion

    /// <summary>
    /// シンプルダイアログ非表示
    /// </summary>
    public void HideWindow()
    {
        if (this.gameObject != null)
        {
            // Calls Hide only; unlike Exit, it does not set the destroy flag.
            this.gameObject.GetComponent<SimpleDialog>().Hide();
        }
    }

    /// <summary>
    /// シンプルダイアログ終了
    /// </summary>
    public void Exit()
	{
		// The destroy flag is set before Exit, and Active is left unchanged here.
		this.gameObject.GetComponent<SimpleDialog>().SetDestroy(true);
        this.gameObject.GetComponent<SimpleDialog>().Exit();
	}

	public void Exit( Action _disappearFinishCallback )
	{
		// The callback is registered with destroy set to true, and Exit then sets the same flag
		// again before closing.
		SetEndCallback( _disappearFinishCallback );
		Exit();
	}
}
