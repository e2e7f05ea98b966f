/*
 * Opens a dialog with a scale tween and, when the reversed tween finishes, hides it and either
 * changes scene or runs a callback, depending on which of three buttons closed it.
 */
using System;
using UnityEngine;

public class DraftDialog : MonoBehaviour
{	
	#region 変数

	//! 詳細シーン
	[SerializeField]
	private DraftScene			draftScene;
		
	//! 拡縮アニメーション
	[SerializeField, Header("拡縮アニメーション")]
	private TweenScale			TwScale;

	private Action				m_callback;

	#endregion

	#region プロパティ

	public bool Active
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
	#endregion
	
	#region メソッド

	//! 履歴のダイアログ開く
	public void Open( Action in_callback )
	{
		// Kept until the next Open; closing with Right falls back to it when Close gets no
		// callback.
		m_callback = in_callback;
		
		Active	= true;
		TwScale.enabled = true;
		TwScale.PlayForward();
	}

	//! 履歴のダイアログ閉じる
	public void Close( DraftDialogButton in_eDraftDialogButton, Action in_callback = null )
	{
		TwScale.enabled = true;
		TwScale.PlayReverse();
		// The final true registers the handler as one-shot, so it is removed after it runs once.
		EventDelegate.Add( TwScale.onFinished, delegate
			{ 
				Active = false;
				// Left and Center leave for another scene; Right only hides the dialog and runs a
				// callback.
				switch ( in_eDraftDialogButton )
				{
					case DraftDialogButton.Left:
						Singleton<GameStateManager>.Instance.GotoScene( GameScene.Transfer, false );
						break;
					case DraftDialogButton.Center:
						Singleton<GameStateManager>.Instance.GotoScene( GameScene.DeliveryBox, false );
						break;
					case DraftDialogButton.Right:
						Active	= false;
						if ( in_callback != null ) in_callback();
						else if ( m_callback != null ) m_callback();
						break;
				}
				return;
			},
			true );
	}

	#endregion

	#region 外部メソッド

	public void OnLeftClick()
	{
		Close( DraftDialogButton.Left );
	}

	public void OnCenterClick()
	{
		Close( DraftDialogButton.Center );
	}

	public void OnRightClick()
	{
		Close( DraftDialogButton.Right );
	}

	#endregion

	#region 列挙体
	// 履歴ダイアログボタン定義
	public enum DraftDialogButton { Left, Center, Right }
	#endregion
}
