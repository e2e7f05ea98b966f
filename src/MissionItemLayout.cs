using UnityEngine;

/// <summary>
/// Pop-up that shows the reward of one cleared mission (name, icon and count). Show opens it,
/// and it stays open, with isShowed true, until Hide is called (the close button or the back
/// button).
/// </summary>
public class MissionItemLayout : MonoBehaviour
{
	#region Fields

	// ポップアップ本体
	[SerializeField]
	private GameObject window;

	// 商品名
	[SerializeField]
	private UILabel titleLabel;

	// アイコン
	[SerializeField]
	private UITexture iconTexture;

	// 数値
	[SerializeField]
	private UILabel numberLabel;

	// 表示中か
	public bool isShowed
	{
		get;
		private set;
	}

	#endregion

	#region Methods

	//表示
	public void Show(string title, string icon, int item_cnt)
	{
		titleLabel.text = title;
		ItemUtility.UpdateItemIcon(iconTexture, icon);
		// Same count format as the mission list rows.
		numberLabel.text = "×" + item_cnt;

		window.SetActive(true);
		isShowed = true;
	}

	//非表示
	public void Hide()
	{
		window.SetActive(false);
		isShowed = false;
	}

	// 閉じるボタンを押された
	public void OnClickClose()
	{
		Hide();
	}

	#endregion
}
