/*
 * Dialog subclass that fills one message label and lays out one or two buttons. It labels the
 * buttons from text resources and stores the right and left callbacks in the inherited fields.
 * Start sets the animation type to ALL after base setup, and Update only defers to the base class.
 * The overload that takes labels runs the basic setup first and then replaces the button labels
 * through the inherited ChangeButtonLabel.
 */
using UnityEngine;
using System;

public class SimpleDialog : Dialog
{
	[Header("--- シンプルダイアログのテキスト ---")]
	public UILabel	m_SimpleText;

	[Header("--- 光Sprite ---")]
	public GameObject m_LightSprite;

	void Awake()
	{}

	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		// Assigned after base.Start has run.
		m_AnimType = DialogParam.WINDOW_ANIM.ALL;
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update();
	}

	/// <summary>
	/// シンプルダイアログセットアップ
	/// </summary>
	/// <param name="_num">ボタン数</param>
	/// <param name="_text">テキスト文章</param>
	/// <param name="_rightCallback">右ボタンが押されたときのコールバック</param>
	/// <param name="_leftCallback">左ボタンが押されたときのコールバック</param>
	public void SetSimpleDialog( DialogParam.BUTTON_NUM _num , string _text="" , Action _rightCallback = null , Action _leftCallback = null )
	{
		m_SimpleText.text = _text;
        // Any BUTTON_NUM value other than ONE or TWO leaves the buttons' visibility, labels and
        // positions unchanged.
        switch ( _num )
		{
			case DialogParam.BUTTON_NUM.ONE:
			m_RightButton.SetActive(true);
			m_LeftButton.SetActive(false);
            m_RightButton.GetComponentInChildren<UILabel>().text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_BUTTON_OK");
			// A single button is centred at x 0; with two, they sit at x +130 and x -130, all at y
			// -90.
			m_RightButton.transform.localPosition = new Vector3( 0 , -90f , 0);
			break;
			case DialogParam.BUTTON_NUM.TWO:
			m_RightButton.SetActive(true);
			m_LeftButton.SetActive(true);
            m_RightButton.GetComponentInChildren<UILabel>().text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_BUTTON_YES");
            m_LeftButton.GetComponentInChildren<UILabel>().text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_BUTTON_NO");
			m_RightButton.transform.localPosition = new Vector3(130f , -90f , 0);
			m_LeftButton.transform.localPosition = new Vector3( -130f , -90f , 0);
			break;
		}

		// Both callbacks are replaced on every call, so passing null clears a callback left from
		// an earlier popup.
		right_callback = _rightCallback;
		left_callback = _leftCallback;
	}

	/// <summary>
	/// シンプルダイアログセットアップ
	/// </summary>
	/// <param name="_num">ボタン数</param>
	/// <param name="_text">テキスト文章</param>
	/// <param name="_rightCallback">右ボタンが押されたときのコールバック</param>
	/// <param name="_leftCallback">左ボタンが押されたときのコールバック</param>
	/// <param name="_rightButtonLabel">右ボタンのラベル名</param>
	/// <param name="_leftButtonLabel">左ボタンのラベル名</param>
	public void SetSimpleDialog( DialogParam.BUTTON_NUM _num , string _text = "", string _rightButtonLabel = "", string _leftButtonLabel = "", Action _rightCallback = null , Action _leftCallback = null )
	{
		SetSimpleDialog( _num , _text , _rightCallback , _leftCallback );
		// Runs after the default OK, YES or NO labels are written, so the given labels take their
		// place.
		ChangeButtonLabel(_rightButtonLabel , _leftButtonLabel);
	}

	/// <summary>
	/// ライトオンオフ
	/// </summary>
	/// <param name="_flg">オブジェクトを表示する場合はtrue, 非表示にする場合はfalse</param>
	public void SetLightSprite( bool _flg )
	{
		m_LightSprite.SetActive(_flg);
	}

    public void Hide()
    {
        base.Hide();
    }
}
