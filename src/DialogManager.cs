/*
 * Lazily created singleton that forwards every dialog call to the Dialog component on its own
 * GameObject. GetInstance loads the prefab from Resources and instantiates it, and it relies on
 * that copy's Awake to fill the static instance field before it returns. Any later copy destroys
 * itself in Awake. Every read through Instance or GetInstance sets the static mActive flag to
 * true. Exit clears it only after marking the Dialog for destruction and telling it to exit.
 */
using UnityEngine;
using System;

public class DialogManager : MonoBehaviour {
	private const string PREFAB_PATH = "Dialog/DialogManager";
    private static DialogManager instance;

    /// <summary>
    /// Set to true on every instance lookup, not only when a window pops up, and set back to false
    /// only by Exit.
    /// </summary>
    public static bool mActive = false;
	public static DialogManager Instance 
	{
		get
		{
			return	GetInstance(); 
		}
	}

	void Awake()
	{
		Debug.Log("DialogManager Awake");
		// A second copy, for example from a repeated prefab load or scene duplication, removes
		// itself so the first registered instance stays authoritative.
		if( instance != null )
		{
			Debug.Log("破棄");
			Destroy( this.gameObject );
			return ;
		}
		instance = this;
	}
	
	public static DialogManager GetInstance()
	{
		if( instance == null )
		{			
			// The instance field is not assigned here; the new object's Awake sets it during
			// Instantiate, which is why the field can be returned just after.
			UnityEngine.Object prefab = Resources.Load(PREFAB_PATH);
			UnityEngine.Object.Instantiate(prefab);
            Debug.Log("Dialog生成");
            prefab = null;
            // The local prefab reference is dropped first so the unload pass can free the loaded
            // prefab asset.
            Resources.UnloadUnusedAssets();
		}
        mActive = true;
		return instance;
	}

    /// <summary>
    /// ITEM_BUTTON_PRESENT DialogWindow表示
    /// </summary>
    /// <param name="_num">ボタン数</param>
    /// <param name="_anim">アニメーションタイプ</param>
    /// <param name="_text">テキスト</param>
    /// <param name="_r_callback">右ボタンコールバック</param>
    /// <param name="_l_callback">左ボタンコールバック</param>
    public void PopUp(DialogParam.BUTTON_NUM _num, DialogParam.WINDOW_ANIM _anim , string _text , System.Action _r_callback = null , System.Action _l_callback = null)
    {
        // The right and left callbacks default to null, and Dialog.Setting receives them exactly
        // as given.
        this.gameObject.GetComponent<Dialog>().Setting(_num , _anim , _text , _r_callback , _l_callback);
    }

    /// <summary>
    /// ITEM_BUTTON_PRESENT DialogWindow表示
    /// </summary>
    /// <param name="_num">ボタン数</param>
    /// <param name="_anim">アニメーションタイプ</param>
    /// <param name="_text">テキスト</param>
    /// <param name="_r_callback">右ボタンコールバック</param>
    /// <param name="_l_callback">左ボタンコールバック</param>
    /// <param name="_title">title</param>
    public void PopUp(DialogParam.BUTTON_NUM _num, DialogParam.WINDOW_ANIM _anim, string _title, string _text, System.Action _r_callback = null , System.Action _l_callback = null )
    {
        // The title is written first and the rest is delegated to the five-argument overload, so
        // both overloads share the same setup path.
        ChangeTitleLabel(_title);
        PopUp(_num, _anim, _text, _r_callback, _l_callback);
    }

	/// <summary>
	/// メッセージ変更
	/// </summary>
	/// <param name="_text">_text.</param>
	public void ChangeMessage(string _text)
	{
		if(this.gameObject != null)
		{
			this.gameObject.GetComponent<Dialog>().ChangeMessage(_text);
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
			this.gameObject.GetComponent<Dialog>().ChangeButtonLabel(_type , _text);
		}
	}

  /// <summary>
  /// タイトルのテキスト変更
  /// </summary>
  /// <param name="_text">_text.</param>
  public void ChangeTitleLabel(string _text)
  {
    // Writes straight into the Dialog's title label; unlike the other setters here, it has no
    // gameObject check.
    this.gameObject.GetComponent<Dialog>().m_TitleLabel.text = _text;
  }

	/// <summary>
	/// 左ボタンのコールバック変更
	/// </summary>
	/// <param name="_callback"> 関数 <c>Callback</c>.</param>
	public void SetLeftCallBack( Action _callback )
	{
		if(this.gameObject != null)
		{
			this.gameObject.GetComponent<Dialog>().left_callback = _callback;
		}
	}

  /// <summary>
  /// 右ボタンのコールバック変更
  /// </summary>
  /// <param name="_callback"> 関数 <c>Callback</c>.</param>
  public void SetRightCallBack( Action _callback )
	{
		if(this.gameObject != null)
		{
			this.gameObject.GetComponent<Dialog>().right_callback = _callback;
		}
	}

	/// <summary>
	/// Stores a callback on the Dialog's start_callback field; when it runs is decided by Dialog.
	/// </summary>
	public void SetStartCallback( Action _callback )
	{
		if(this.gameObject != null)
		{
			this.gameObject.GetComponent<Dialog>().start_callback = _callback;
		}
	}

	public void SetEndCallback( Action _callback )
	{
		if(this.gameObject != null)
		{
			this.gameObject.GetComponent<Dialog>().end_callback = _callback;
		}
	}

	//DialogWindowの終了
	public void Exit()
	{
		if(this.gameObject != null)
		{
			// The destroy flag is set before Exit is called. mActive is cleared at once, not when
			// the closing finishes.
			this.gameObject.GetComponent<Dialog>().SetDestroy(true);
            this.gameObject.GetComponent<Dialog>().Exit();
            mActive = false;
		}
	}
}
