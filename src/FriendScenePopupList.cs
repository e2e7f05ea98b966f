/*
 * Turns a two-entry pull-down (user ID or team name) into a search mode for the friend scene.
 * Start finds the FriendScene on the SceneState object, wraps its list callback and fills the
 * pull-down. When the pull-down fires, the chosen index switches the scene to its popup state and
 * opens FriendDialog in that mode. The dialog's results come back through OnInitListCallback and
 * are forwarded to the scene.
 */
using UnityEngine;
using DataBase;


public class FriendScenePopupList : MonoBehaviour
{
	public FriendDialogController FriendDialog
	{
		get{ return _FriendDialog; }
	}

	private CallbackInitList					m_callbackInitList		= null;
	[Header("---フレンド用のダイアログ")]
	[SerializeField] private FriendDialogController 	_FriendDialog	= null;
	
	[Header("---プルダウンリスト")]
	[SerializeField] private CTPopupList 				CTPopup 		= null;

	private	FriendScene									m_friendScene	= null;
	private int											m_selectItemIndex	 = 0;
	/// <summary>
	/// Stays false until the first Update, so OnChangeSpriteEnable returns early for any pull-down
	/// event that arrives before then.
	/// </summary>
	private bool										m_isRun = false;

	public bool Active
	{
		get{ return this.gameObject.activeSelf;}
		set{ this.gameObject.SetActive( value );}
	}

	public int Selectindex
	{
		get{ return m_selectItemIndex; }
	}

	private void  Start()
	{
		// フレンドシーンのスクリプト
		m_friendScene 	  = (GameObject.Find( "SceneState" )).GetComponent<FriendScene>();

		// Saved so OnInitListCallback can forward dialog results to the scene; until Start runs it
		// is null and results are dropped.
		m_callbackInitList = new CallbackInitList( m_friendScene.OnInitListCallback );

		// プルダウンの中身を変更してみる
		CTPopup.items.Clear(); 																		// 一旦消してみる
		CTPopup.items.Add( DataBase.TextResources.Change( "COMMON_USER_ID" ) );						// ユーザーIDにする
		CTPopup.items.Add( DataBase.TextResources.Change( "COMMON_USER_TEAM" ) );					// チーム名にする
		CTPopup.value = TextResources.Change( "COMMON_USER_ID" );									// デフォルトをユーザーIDにする;
	}

	private void Update()
	{
		if( !m_isRun )
		{
			m_isRun = true;
		}
	}

	/// <summary>
	/// プルダウンの実行時に呼ばれるコールバック
	/// </summary>
	public void OnChangeSpriteEnable()
	{
		if( !m_isRun )
		{
			return;
		}

		// 現在のUIを取る。
		CTPopupList targetUI = CTPopupList.current;

		// ユーザーIDでサーチする
		if( targetUI.value == TextResources.Change( "COMMON_USER_ID" ) )
		{
			m_selectItemIndex = 0;
		}
		// チーム名でサーチする
		else if( targetUI.value == TextResources.Change( "COMMON_USER_TEAM" ) )
		{
			// If the value matches neither entry, m_selectItemIndex keeps its previous value and
			// the dialog searches in the last mode used.
			m_selectItemIndex = 1;
		}

		// サーチ切り替え
		m_friendScene.FriendSceneState = FriendScene.EFriendSceneState.Popup;

		// ダイアログを表示する
		this.FriendDialog.Active = true;

		// その場のリストインデックスでサーチさせる
		this.FriendDialog.Init( m_selectItemIndex, new FriendDialogController.CallbackInitList( OnInitListCallback ) );
	}

	/// <summary>
	/// フレンドダイアログのサーチ結果を返すコールバック
	/// </summary>
	public void OnInitListCallback( Network.Message in_msg )
	{
		if( m_callbackInitList != null )
		{
			m_callbackInitList( in_msg );
		}
	}

	/// <summary>
	/// Cancelタグが付いているダイアログのボタンを
	/// 押した際に呼ばれるコールバック
	/// </summary>
	public void PopupCancel()
	{
		this.FriendDialog.Close();
	}
	
	public delegate void CallbackInitList( Network.Message in_msg );
}
