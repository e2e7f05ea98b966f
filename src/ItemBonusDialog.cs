/*
 * Fills a dialog with a title, a message and up to one entry per slot in mBonusItemObjects, then
 * reports the first screen click through a one-shot callback. Initial must run before any click,
 * because it stores the callback and clears the guard that lets exactly one click through. The
 * scale tween, dialog scale and backdrop alpha are exposed so a caller can drive the open and
 * close animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Network;
using DataBase;

//================================================================================
/// <summary>
/// 賞与アイテムのダイアログ
/// </summary>
//================================================================================
public class ItemBonusDialog : MonoBehaviour
{
	#region [SerializeField]でインスペクタでの設定

	/// <summary>
	/// Reposition runs at the end of every Initial so the layout follows the slots that were just
	/// shown or hidden.
	/// </summary>
	[SerializeField] UIGrid mGrid;
	[SerializeField] TweenScale mTweenScale;		// スケールのトゥイーン
	[SerializeField] UILabel mTitleLabel;			// ダイアログのタイトルラベル(獲得したアイテム、賞与アイテム、全てのアイテム)
	[SerializeField] UILabel mMessageLabel;			// メッセージラベル
	[SerializeField] BonusItemObject[] mBonusItemObjects;	// アイテムオブジェクトポインタ
	[SerializeField] GameObject mDialogObject;			// ダイアログのオブジェクト
	[SerializeField] UISprite mDisalbeArea;				// 透明オブジェクト
	#endregion; //

	#region 各クラス(メンバー)の宣言

	// コールバック用変数
	private System.Action mOnClickScreenCallback;
	// 初期化判定
	private bool mIsClickScreen;

	#endregion; //

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="bonusDatas">アイテムのリスト</param>
	/// <param name="title">ダイアログのタイトル</param>
	/// <param name="message">ダイアログのメッセージ</param>
	/// <param name="clickScreenCallback">コールバック</param>
	public void Initial
	(
		List<BonusItemData> bonusDatas,
		string title,
		string message,
		Action clickScreenCallback
	)
	{
		// 判定初期化
		mIsClickScreen = false;
		// コールバック
		mOnClickScreenCallback = clickScreenCallback;

		// 文字列データをセット
		mTitleLabel.text = title;
		mMessageLabel.text = message;

		// アイテムオブジェクトのセットアップ
		for (int i = 0; i < mBonusItemObjects.Length; i++)
		{
			// A null slot is skipped, and the entry at the same index is never shown; later
			// entries are not shifted into it.
			if (mBonusItemObjects[i] != null)
			{
				// Slots past the end of bonusDatas are hidden; with 5 slots and 3 entries, slots 3
				// and 4 are turned off.
				if (i < bonusDatas.Count)
				{
					// アイテムのセットアップ
					mBonusItemObjects[i].gameObject.SetActive (true);

					// itemId wins over playeId, and an entry with both at 0 hides its slot while
					// keeping its index, so [item, empty, player] shows slots 0 and 2.
					if (bonusDatas[i].itemId != 0) {
						mBonusItemObjects[i].SetupItem(bonusDatas[i].itemId, bonusDatas[i].count);
					}
					else if (bonusDatas[i].playeId != 0) {
						mBonusItemObjects[i].PlayerItem(bonusDatas[i].playeId, bonusDatas[i].count);
					}
					else {
						mBonusItemObjects[i].gameObject.SetActive(false);	
					}
				}
				else
				{
					// アイテムが足りない場合非表示
					mBonusItemObjects[i].gameObject.SetActive(false);
				}
			}
		}

		// グリッドを並び替え
		mGrid.Reposition();
	}

	/// <summary>
	/// 半透明オブジェクトのアルファセット
	/// </summary>
	/// <param name="alpha">アルファ値</param>
	public void SetAlphaDisableArea(float alpha)
	{
		this.mDisalbeArea.alpha = alpha;
	}

	/// <summary>
	/// ダイアログトランスフォームにスケールをセット
	/// </summary>
	/// <param name="scale">スケール値</param>
	public void SetDailogTransformScale(Vector3 scale)
	{
		mDialogObject.transform.localScale = scale;
	}


	//==================================================
	// スケール関連
	//==================================================

	public void PlayForwardScale()
	{
		this.mTweenScale.PlayForward();
	}

	public void PlayReverseScale()
	{
		this.mTweenScale.PlayReverse();
	}

	//==================================================
	// その他のメソッド
	//==================================================

	/// <summary>
	/// 画面をクリックされたとき
	/// </summary>
	private void OnClickScreen()
	{
		// Only the first click after Initial reaches the callback; later clicks return here until
		// Initial clears the flag again.
		if (mIsClickScreen)
		{
			return;
		}

		mIsClickScreen = true;

		if (mOnClickScreenCallback != null)
		{
			mOnClickScreenCallback();
		}
	}
}
