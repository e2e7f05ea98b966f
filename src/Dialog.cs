/*
 * Drives a one- or two-button message dialog that scales open, waits for input and scales closed.
 * Setting configures the buttons, text, animation style and callbacks. Update advances the open or
 * close animation each frame according to m_State, and in the waiting state maps Escape to a
 * callback. Button presses are ignored until the open animation finishes. When the close animation
 * reaches zero, the end callback runs and the object is destroyed unless SetDestroy(false) was
 * called.
 */
using UnityEngine;
using DataBase;

public class Dialog : MonoBehaviour
{
	public enum ANIM_STATE
	{
		START,
		WAIT,
		END,
	}

	private const float ONE_BUTTON_XPOS = 0f;
	private const float RIGHT_BUTTON_XPOS = 120f;
	private const float LEFT_BUTTON_XPOS = -120f;
	private const float BUTTON_YPOS = -123f;
	/// <summary>
	/// Scale changes by SPEED per second, so opening from 0 to 1 takes about 0.1 seconds. At 60
	/// frames per second each frame adds about 0.167, reaching 1 around the sixth frame.
	/// </summary>
	private const float SPEED = 10f;
	private const float SCALE_MIN = 0f;
	private const float SCALE_MAX = 1f;

	#region Inspector設定項目

	[Header ("--- 各種オブジェクト ---")]
	public GameObject m_LeftButton					; //左ボタン
	public GameObject m_RightButton					; //右ボタン
	public GameObject m_Window						; //ダイアログWindow
	public GameObject m_DisabledArea				; //無効化エリア
	public UIScrollBar m_Scrollbar					; //スクロールバー

	[Header ("--- テキスト ---")]
	public UITextList m_TextList					; //エリア
	public UILabel m_TitleLabel						; //ラベル

	[Header ("--ウィンドウアニメーション情報--")]
	public ANIM_STATE m_State						; //アニメーション状態
	public DialogParam.WINDOW_ANIM m_AnimType		; //アニメーションタイプ
	[SerializeField]
	private float m_ChangeScale						; //加算スケール

	#endregion

	/// <summary>
	/// The flag starts true, so presses are ignored until StartAnim reaches full scale and clears
	/// it. OnButtonClick also sets it while a callback runs, so a nested press is dropped.
	/// </summary>
	[SerializeField, Header ("--ボタンが押されているか--")]
	private bool m_isOnButton = true;					//ボタンOnOffFlag

	//コールバック
	public System.Action right_callback;
	public System.Action left_callback;
	public System.Action key_callback;
	
	public System.Action start_callback;
	public System.Action end_callback;

	private bool mIsDialogDestroy = true;

	#region デフォルト
	
	void Awake()
	{
	}
	
	// Use this for initialization
	public virtual void Start()
	{
		// The window starts at the serialized m_ChangeScale and grows from there once the state is
		// START.
		m_Window.transform.localScale =
			new Vector3(m_ChangeScale, m_ChangeScale, 1.0f);

		// A bar size of 1 means the whole text fits, so the scrollbar is hidden.
		if( m_Scrollbar != null && m_Scrollbar.barSize == 1.0f)
		{
			m_Scrollbar.gameObject.SetActive(false);
		}

		LoadingManager.mIgnoreDestroy = false;
		LoadingManager.Instance.DestroyObj();
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		UpdateAnim();
		
		// Escape acts only while the dialog is waiting. It runs the first callback that is set, in
		// the order key, left, right, so a two-button dialog takes the left (Cancel) action and a
		// one-button dialog confirms.
		if (m_State == ANIM_STATE.WAIT &&
		    Input.GetKeyUp(KeyCode.Escape))
		{
			if (key_callback != null)
			{
				key_callback();
			}
			else if (left_callback != null)
			{
				left_callback();
			}
			else if (right_callback != null)
			{
				right_callback();
			}
		}
	}
	
	#endregion

	#region メソッド
	
	//設定
	public void Setting(DialogParam.BUTTON_NUM _type,DialogParam.WINDOW_ANIM _anim,
	                    string _text = "",System.Action _r_callback = null,System.Action _l_callback = null)
	{
		//ボタンの数で切り替え
		switch(_type)
		{
		// One button reuses the right button, labeled OK and centered. Two buttons place OK on the
		// right and Cancel on the left, at plus and minus 120. Any other value leaves both buttons
		// as they are.
		case DialogParam.BUTTON_NUM.ONE:
			m_RightButton.SetActive(true);
			m_LeftButton.SetActive(false);

			m_RightButton.GetComponentInChildren<UILabel>().text = TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_OK");
			m_RightButton.transform.localPosition = new Vector3(ONE_BUTTON_XPOS,BUTTON_YPOS,0.0f);
			break;
			
		case DialogParam.BUTTON_NUM.TWO:
			m_RightButton.SetActive(true);
			m_LeftButton.SetActive(true);

			m_RightButton.GetComponentInChildren<UILabel>().text = TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_OK");
			m_LeftButton.GetComponentInChildren<UILabel>().text = TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_CANCEL");
			m_RightButton.transform.localPosition = new Vector3(RIGHT_BUTTON_XPOS,BUTTON_YPOS,0.0f);
			m_LeftButton.transform.localPosition = new Vector3(LEFT_BUTTON_XPOS,BUTTON_YPOS,0.0f);
			break;
			
		default:
			break;
		}
		
		//ウィンドウのアニメーションタイプ
		m_AnimType = _anim;
		
		//テキスト
		if( m_TextList != null )
		{
			m_TextList.Clear();
			m_TextList.Add(_text);
		}
		
		//コールバック
		right_callback = _r_callback;
		left_callback = _l_callback;
	}
	
	public void OnClickRight()
	{
		OnButtonClick(right_callback);
	}
	
	public void OnClickLeft()
	{
		OnButtonClick(left_callback);
	}
	
	private void OnButtonClick( System.Action _callback )
    {
        if( m_isOnButton )
        {
			return;
        }
        
        m_isOnButton = true;

		if( _callback != null )
		{
			_callback();
		}

		m_isOnButton = false;
    }
	
	//リスタート
	public void Restart()
	{
		//状態変更
		m_State = ANIM_STATE.START;
		//スケール初期値へ
		m_ChangeScale = 0.0f;
	}
	
	//非表示
	public void Hide()
	{
		//状態変更
		m_State = ANIM_STATE.WAIT;
		//スケール0へ
		ChangeWindowScale(0.0f,0.0f);
	}
	
	//終了準備
	public void Exit()
	{
		//状態変更
		m_State = ANIM_STATE.END;
	}

	//タイトル変更
	public void ChangeTitleLabel( string _text )
	{
		m_TitleLabel.text = _text;
	}

	//メッセージ変更
	public void ChangeMessage( string _text )
	{
		if( m_TextList != null )
		{
			m_TextList.Clear();
			m_TextList.Add(_text);

			if( m_Scrollbar != null )
			{
				if( m_Scrollbar.barSize == 1.0f)
				{
					m_Scrollbar.gameObject.SetActive(false);
				}
				else
				{
					m_Scrollbar.gameObject.SetActive(true);
				}
			}
		}
	}
	
	//ボタンテキスト変更
	public void ChangeButtonLabel( DialogParam.BUTTON_TYPE _type , string _text )
	{
		UILabel ButtonLabel = null;
		
		switch( _type )
		{
		//左ボタン
		case DialogParam.BUTTON_TYPE.LEFT:
			ButtonLabel = m_LeftButton.GetComponentInChildren<UILabel>();
			break;
		//右ボタン
		case DialogParam.BUTTON_TYPE.RIGHT:
			ButtonLabel = m_RightButton.GetComponentInChildren<UILabel>();
			break;
		}

		if( ButtonLabel != null )
		{
			ButtonLabel.text = _text;
		}
	}

	protected void ChangeButtonLabel(string _rightLabel, string _leftLabel)
	{
		if (string.IsNullOrEmpty(_rightLabel) == false)
		{
			m_RightButton.GetComponentInChildren<UILabel>().text = _rightLabel;
		}
		
		if (string.IsNullOrEmpty(_leftLabel) == false)
		{
			m_LeftButton.GetComponentInChildren<UILabel>().text = _leftLabel;
		}
	}

	//アニメーション更新
	void UpdateAnim()
	{
		//開始処理
		if (m_State == ANIM_STATE.START)
		{
			StartAnim();
		}
		//終了処理
		if (m_State == ANIM_STATE.END)
		{
			EndAnim();
		}
	}
	
	//アニメーション準備
	void StartAnim()
	{
		// When the game is paused with a time scale of 0, real time is used so the dialog still
		// animates.
		if( Time.timeScale == 0.0f )
		{
			m_ChangeScale += ( SPEED * RealTime.deltaTime );
		}
		else
		{
			m_ChangeScale += ( SPEED * Time.deltaTime );
		}

		//スケールを制限
		if( m_ChangeScale >= SCALE_MAX )
		{
			m_ChangeScale = SCALE_MAX;
		}
		//スケール変更
		ChangeWindowScale(m_ChangeScale,SCALE_MAX);
		//最大になったとき
		if( m_ChangeScale == SCALE_MAX )
		{
			// The clamp above makes the exact comparison reliable. The state then moves to WAIT,
			// so Update stops calling StartAnim.
			if( start_callback != null )
			{
				start_callback();
			}

			//状態を変更
			m_State = ANIM_STATE.WAIT;
			//ボタンフラグオン

            m_isOnButton = false;
			Debug.Log("DialogWait");
		}
	}
	
	//アニメーション終了処理
	void EndAnim()
	{
		if( Time.timeScale == 0.0f )
		{
			m_ChangeScale -= ( SPEED * RealTime.deltaTime );
		}
		else
		{
			m_ChangeScale -= ( SPEED * Time.deltaTime );
		}

		//スケールを制限
		if( m_ChangeScale <= SCALE_MIN )
		{
			m_ChangeScale = SCALE_MIN;
		}
		//スケール変更
		ChangeWindowScale(m_ChangeScale,SCALE_MIN);
		//最小になったとき
		if( m_ChangeScale == SCALE_MIN )
		{
			if( end_callback != null )
			{
				end_callback();
			}

			// After SetDestroy(false) the object is kept once the dialog has closed.
			if (mIsDialogDestroy)
			{
				Destroy (this.gameObject);
				Debug.Log("ダイアログ終了");
			}
		}
	}
    
	//アニメーションによってスケール変更
	void ChangeWindowScale( float _scale,float _target )
	{
		//アニメーションタイプで切り替え
		switch( m_AnimType )
		{
		// NO jumps straight to the target scale. The other types apply the animated value:
		// VIRTICAL to x only, HORIZONTAL to y only, ALL to x and y, and Hide to all three axes.
		case DialogParam.WINDOW_ANIM.NO:
			m_Window.transform.localScale = new Vector3(_target,_target,_target);
			break;
			
		case DialogParam.WINDOW_ANIM.VIRTICAL:
			m_Window.transform.localScale = new Vector3(_scale,1.0f,1.0f);
			break;
			
		case DialogParam.WINDOW_ANIM.HORIZONTAL:
			m_Window.transform.localScale = new Vector3(1.0f,_scale,1.0f);
			break;
			
		case DialogParam.WINDOW_ANIM.ALL:
			m_Window.transform.localScale = new Vector3(_scale,_scale,1.0f);
			break;
		
		case DialogParam.WINDOW_ANIM.Hide:
			m_Window.transform.localScale = new Vector3(_scale,_scale,_scale);
			break;
		}
	}
	
	#endregion

	public void SetDestroy(bool isDestroy)
	{
		mIsDialogDestroy = isDestroy;
	}
}
