/*
 * Shows the login bonus summary window. Awake hides it, and when the popup animation calls
 * OnTweenCompleted, that method reads and clears the special and daily ids in GameStateManager,
 * fills the cumulative-bonus labels and the special-bonus item, and activates only the sections
 * that apply. Reward rows are built from four fixed slot columns in master data by
 * GetLoginBonusDatas. Layout settles through itemGrid's reposition event, which runs
 * SetWindowHeight, repositions the outer grid and resets the scroll view. Escape, or a click
 * routed to this object, runs FinishCallback and hides the window.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DataBase;
using Network;
using LoginBonus;

public class LoginBonusView : MonoBehaviour
{

	#region 定数
	/// <summary>
	/// The window can grow by at most 90 units (490 - 400) beyond its base size; GridOffset is
	/// padding added to the measured section heights.
	/// </summary>
	private const int MinWindowHeight = 400;
	private const int MaxWindowHeight = 490;
	private const int GridOffset = 16;
	#endregion

	#region SerializeField
	[SerializeField, Header("スクロールビュー")]
	private UIScrollView scrollView;
	[SerializeField, Header("ログインボーナスのグリッド")]
	private UIGrid windowGrid;
	[SerializeField, Header("ログインボーナスのウィンドウ")]
	private GameObject backgroundWindow;
	[SerializeField, Header("累積ログインボーナス")]
	private GameObject dailyLoginBonus;
	[SerializeField]
	private UILabel dailyTitle;
	[SerializeField]
	private UILabel dailyDesc;
	[SerializeField, Header("Nextスペシャルボーナス")]
	private UILabel nextSpecialBonus;
	[SerializeField, Header("特定日ログインボーナス")]
	private LoginBonusItem specialLoginBonus;
	[SerializeField, Header("特定日ボーナスの取得アイテム管理するグリッド")]
	private UIGrid itemGrid;
	#endregion
	#region プロパティ
	public System.Action FinishCallback { get; set; }
	public SpecialLoginBonusData spBonusData { get; set; }
	#endregion

	#region メソッド

	private void Awake()
	{
		this.gameObject.SetActive(false);
		windowGrid.gameObject.SetActive(false);

		// Starts at zero scale so the popup animation can grow it; the grid stays hidden until
		// OnTweenCompleted.
		backgroundWindow.transform.localScale = Vector3.zero;
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			this.OnClick();
		}
	}

	/// <summary>
	/// ログインボーナスポップアップアニメーションが完了した際に実行されるコールバック処理です
	/// </summary>
	public void OnTweenCompleted()
	{
		this.windowGrid.gameObject.SetActive(true);

		// Both ids are read and zeroed up front, so the local copies drive the rest of the method,
		// and a second call would find no bonuses.
		int sbId = Singleton<GameStateManager>.Instance.SpecialLoginBonusId;
		int dbId = Singleton<GameStateManager>.Instance.DailyLoginBonusId;

		Singleton<GameStateManager>.Instance.SpecialLoginBonusId = 0;
		Singleton<GameStateManager>.Instance.DailyLoginBonusId = 0;

		bool existSpecialBonus = sbId > 0;
		bool existDailyBonus = dbId > 0;

		// Each reposition of itemGrid re-measures the window, lays out windowGrid again and snaps
		// the scroll view back to its start.
		itemGrid.onReposition += () =>
			{
				this.SetWindowHeight();
				this.windowGrid.Reposition();
				this.scrollView.ResetPosition();
			};

		if (existDailyBonus)
		{
			// 累積ボーナスデータの取得
			DailyLoginBonusData data = DataBase.DailyLoginBonuses.Get(dbId);
			// 累積ボーナスの内容を取得
			LoginBonusData[] bonuses = GetDailyBonusDatas(dbId);

			// The plural text key is used when more than one reward slot is filled.
			string type = "LOGINBONUS_TOTAL_PRESENT_SOLO";
			if (bonuses.Length > 1)
			{
				type = "LOGINBONUS_TOTAL_PRESENT_PLURAL";
			}

			// 受け取る累積ボーナスの日数
			int recieveDay = Singleton<GameStateManager>.Instance.User.Value.login_days;
			// 現在の累積ボーナスの日数
			int day = Singleton<GameStateManager>.Instance.User.Value.daily_login_bonus_day;

			dailyTitle.text = string.Format(TextDataManagerBase<TextResources>.Change("LOGINBONUS_TOTAL_MESSAGE_TITLE"), recieveDay);
			dailyDesc.text = GetDailyBonusText(bonuses, recieveDay, TextDataManagerBase<TextResources>.Change(type));
			
			// 次の「PICKED UP」を検索
			DailyLoginBonusData special = DataBase.DailyLoginBonuses.AllDataToArray.FirstOrDefault(n => 
				n.special_flg == 1 && n.day > day);
			var dayValue = recieveDay;
			if (special == null)
			{
				// なかったら一番初めの「PICKED UP」まで戻ってから再検索
				special = DataBase.DailyLoginBonuses.AllDataToArray.FirstOrDefault(n => n.special_flg == 1);
				// 「スペシャルボーナスまであと 15日」
				if (special != null)
				{
					// Wraps around the cycle by adding the days left to the end of the table plus
					// the special's day. For example, with Count 30, data.day 28 and special.day
					// 5, the result is recieveDay + 7.
					dayValue += ((int)DataBase.DailyLoginBonuses.Count - data.day) + special.day;
				}
			}
			else
			{
				// For example, data.day 3 and special.day 7 add 4 days to recieveDay.
				dayValue += (special.day - data.day);
			}

			// 次の「PICKED UP」が見つかったら（見つからない場合はnull）
			if (special != null)
			{
				// 累積ボーナスの内容を取得
				bonuses = GetDailyBonusDatas(special.daily_login_bonus_id);

				if (bonuses.Length > 1)
				{ 
					type = "LOGINBONUS_TOTAL_NEXT_PRESENT_PLURAL";
				}
				else
				{
					type = "LOGINBONUS_TOTAL_NEXT_PRESENT_SOLO";
				}
				nextSpecialBonus.text = GetDailyBonusText(bonuses, dayValue, TextDataManagerBase<TextResources>.Change(type));

				// The caption is a sibling named "TitleLabel" under nextSpecialBonus's parent, and
				// it is set only when a next special exists.
				UILabel title = nextSpecialBonus.transform.parent.Find("TitleLabel").GetComponent<UILabel>();
				title.text = TextDataManagerBase<TextResources>.Change("LOGINBONUS_TOTAL_NEXT");
			}
		}
		if (existSpecialBonus)
		{
			// spBonusData must be assigned before this runs; its four slots are read the same way
			// as the daily rows.
			int[] counts = new int[4] { spBonusData.cnt1, spBonusData.cnt2, spBonusData.cnt3, spBonusData.cnt4 };
			int[] itemIds = new int[4] { spBonusData.item_id1, spBonusData.item_id2, spBonusData.item_id3, spBonusData.item_id4 };
			int[] playerIds = new int[4] { spBonusData.player_id1, spBonusData.player_id2, spBonusData.player_id3, spBonusData.player_id4 };

			string title = TextDataManagerBase<SpecialLoginBonusTitles>.Change(sbId);
			string desc = TextDataManagerBase<SpecialLoginBonusDescriptions>.Change(sbId);

			specialLoginBonus.Setup(title, desc, GetLoginBonusDatas(counts, playerIds, itemIds), 
				() => 
				{
					// The item reports its height once laid out, and repositioning itemGrid then
					// fires the onReposition handler above through NGUI's UIGrid.
					itemGrid.cellHeight = specialLoginBonus.getBonusHeight(18f);
					itemGrid.Reposition();
				});
		}

		// NGUI sends a copy of every UI event to this object, so a click anywhere reaches OnClick.
		UICamera.genericEventHandler = this.gameObject;

		dailyLoginBonus.gameObject.SetActive(existDailyBonus);
		specialLoginBonus.gameObject.SetActive(existSpecialBonus);
	}

	/// <summary>
	/// Format arguments are {0} the day, {1} the first reward's name, {2} its count and {3} how
	/// many more rewards follow. The array needs at least one entry, because _bonuses[0] is read.
	/// </summary>
	private string GetDailyBonusText(LoginBonusData[] _bonuses, int day, string _format)
	{
		if (_bonuses[0].isPlayer)
		{ 
			return string.Format(_format, day, PlayerNames.ChangeFromSamePlayerId(_bonuses[0].player.same_player_id), _bonuses[0].num, _bonuses.Length-1);
		}
		else
		{
			return string.Format(_format, day, ItemNames.Change(_bonuses[0].item.item_id), _bonuses[0].num, _bonuses.Length-1);
		}
	}

	/// <summary>
	/// 累積ログインボーナスの詳細データを取得します
	/// </summary>
	/// <param name="dailyId">Daily bonus identifier.</param>
	private LoginBonusData[] GetDailyBonusDatas(int dailyId)
	{
		// 累積ログインボーナスデータ
		DailyLoginBonusData data = DataBase.DailyLoginBonuses.Get(dailyId);

		// 累積ログインボーナスのデータを取得します
		int[] counts = new int[4] { data.cnt1, data.cnt2, data.cnt3, data.cnt4 };
		int[] itemIds = new int[4] { data.item_id1, data.item_id2, data.item_id3, data.item_id4 };
		int[] playerIds = new int[4] { data.player_id1, data.player_id2, data.player_id3, data.player_id4 };

		return GetLoginBonusDatas(counts, playerIds, itemIds);
	}

	/// <summary>
	/// ログインボーナスの詳細データを取得します
	/// </summary>
	/// <param name="_counts">Counts.</param>
	/// <param name="_playerId">Player identifier.</param>
	/// <param name="_itemId">Item identifier.</param>
	private LoginBonusData[] GetLoginBonusDatas(int[] _counts, int[] _playerId, int[] _itemId)
	{
		List<LoginBonusData> list = new List<LoginBonusData>();
		for (int i = 0; i < _counts.Length; ++i)
		{
			// A zero count ends the list, so slots after the first empty one are ignored; counts
			// {3,1,0,5} yield two entries.
			if (_counts[i] == 0)
			{
				break;
			}

			LoginBonusData item = new LoginBonusData();
			// An item id of 0 marks the slot as a player reward, looked up by player id instead.
			item.isPlayer = _itemId[i] == 0;
			item.num = _counts[i];
			if (item.isPlayer)
			{
				item.player = DataBase.Players.Get(_playerId[i]);
			}
			else
			{
				item.item = DataBase.Items.Get(_itemId[i]);
			}
			list.Add(item);
		}

		return list.ToArray();
	}

	private void SetWindowHeight()
	{

		// Adding a widget collider to each section gives a box whose size is used as that
		// section's height.
		BoxCollider total = NGUITools.AddWidgetCollider(this.dailyLoginBonus.gameObject);
		BoxCollider special = NGUITools.AddWidgetCollider(this.specialLoginBonus.gameObject);

		int height = (int)(total.size.y + special.size.y) + GridOffset;

		scrollView.contentPivot = height >= MaxWindowHeight ? UIWidget.Pivot.Top : UIWidget.Pivot.Center;

		// For example, sections totalling 434 plus 16 give 450, so every sprite grows by 50 and
		// the label's parent moves up 25. At 600 the growth caps at 90 and the content pivots to
		// the top.
		int extraHeight = Mathf.Clamp(height, MinWindowHeight, MaxWindowHeight) - MinWindowHeight;
		foreach (UISprite s in backgroundWindow.GetComponentsInChildren<UISprite>(true))
		{
			s.height += extraHeight;
		}

		this.backgroundWindow.GetComponentInChildren<UILabel>().transform.parent.localPosition += Vector3.up * (float)extraHeight * 0.5f;
		// Each windowGrid cell is sized from the special section's height plus the padding.
		this.windowGrid.cellHeight = special.size.y + GridOffset;
	}

	private void OnClick()
	{
		// Acts only while the window is visible, and the callback runs before the window hides.
		if (this.gameObject.activeSelf)
		{
			if (this.FinishCallback != null)
			{
				this.FinishCallback();
			}
			this.gameObject.SetActive(false);
		}
	}
	#endregion
}
