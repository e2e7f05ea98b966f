/*
 * Fills one row of the mission list from an Info record and opens that mission's hint page when
 * the hint button is pressed. setUpListData receives one Info per row. It sets the title, the item
 * icon and the count, alternates the background by row index, and dims the row when the mission is
 * cleared. The lifecycle overrides only pass through to CListBaseObj, and Update re-checks
 * visibility only while moveCheck reports movement.
 */
using UnityEngine;
using Network;

public class MissionListItem : CListBaseObj 
{
	#region Classes

	/// <summary>
	/// Plain data for one row, built by the mission scene; is_clear picks the dimmed or normal
	/// look.
	/// </summary>
	public class Info 
	{
		public int mission_id;
		public string title;
		public string icon;
		public int item_cnt;
		public bool is_clear;
		public string url;
	}

	#endregion

	#region Fields
	
	//背景
	[SerializeField]
	private UISprite backgroundSprite;

	//アイコン
	[SerializeField]
	private UITexture iconSprite;

	//数値
	[SerializeField]
	private UILabel numberLabel;

	//クリアマーク
	[SerializeField]
	private GameObject ClearSprite;

	//未クリアマーク
	[SerializeField]
	private GameObject notClearSprite;

	//ミッションラベル
	[SerializeField]
	private UILabel missionLabel;

	#endregion

	#region Methods

	//初期設定
	protected override void init()
	{
		base.init();
	}

	void Start ()
	{
		init();
	}
	
	void Update ()
	{
		if (moveCheck() == true) {
			checkVisibilty();
		}
	}

	protected override void checkVisibilty()
	{
		base.checkVisibilty();
	}

	public override bool verifyVisibility()
	{
		return base.verifyVisibility();
	}

	protected override void kill()
	{
		base.kill();
	}

	public override void setUpListData( object list_data )
	{
		if (list_data == null) {
			return;
		}

		Info _info = list_data as Info;


		//商品名
		m_baseLabel.text = _info.title;

		//アイコン
		ItemUtility.UpdateItemIcon(iconSprite, _info.icon);

		//数値
		numberLabel.text = "×" + _info.item_cnt;

		// Even indexes (0, 2, 4…) get Table_bg01 and odd ones get Table_bg02, so the rows
		// alternate in stripes.
		if (itemDataIndex % 2 == 0)
		{
			backgroundSprite.spriteName = "Table_bg01";
		}
		else
		{
			backgroundSprite.spriteName = "Table_bg02";
		}

		// Both branches set both marks and both colours, so nothing from an earlier setup remains.
		// Cleared rows are greyed to half brightness and uncleared rows are reset to white.
		if (_info.is_clear == true)
		{
			ClearSprite.gameObject.SetActive(true);
			notClearSprite.gameObject.SetActive(false);
			backgroundSprite.color = new Color(0.5f, 0.5f, 0.5f, 1);
			missionLabel.color = new Color(0.5f, 0.5f, 0.5f, 1);
		}
		else
		{
			notClearSprite.gameObject.SetActive(true);
			ClearSprite.gameObject.SetActive(false);
			backgroundSprite.color = new Color(1, 1, 1, 1);
			missionLabel.color = new Color(1, 1, 1, 1);
		}
	}

	//クリック時の収集要求
	void OnClick()
	{
	}

	//ヒントボタン押下
	public void OnClickHintButton()
	{
		Debug.Log("Hint:" + itemDataIndex);

		// Looks up the master mission by row position plus one, the same 1-based key
		// CreateMissionList uses to build the rows. Its url is joined to the static base url and
		// opened in the shared web view.
		DataBase.MissionData missionData = DataBase.Missions.Get(itemDataIndex + 1);
		string url = NetworkDefine.CombineStaticUrl(missionData.url);

		Debug.Log (url);

		CTWebView.Instance.LoadUrl(url);
		CTWebView.Instance.Show();
	}

	#endregion
}
