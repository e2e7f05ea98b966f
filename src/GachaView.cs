/*
 * Shows a gacha screen for the selected raid or special-match group and sends draw requests for
 * it. Setup fills the labels from the selected gacha and the player's ticket stack, works out how
 * many draws the multi button offers, shows either a 3D player model or a fallback logo, and fills
 * a reused list of award rows. The two play methods send a GachaPlay request. PlayCallback copies
 * the returned items, gachas and targets into shared scene state and moves to the production view.
 * PlayCallbackError shows a dialog for an out-of-span or changed-price status. PlayMultiGacha
 * reads the gachaCnt that Setup computed, so Setup must run before a draw.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using DataBase;
using Network;

public class GachaView : MatchViewBase
{
	[SerializeField] private UIGrid         grid = null;
	[SerializeField] private UIGrid         buttonGrid = null;
	[SerializeField] private UIScrollView   scrollview = null;
	[SerializeField] private GameObject     gachaAward = null;

	[SerializeField] private UIButton       multiGachaButton = null;
	[SerializeField] private UIButton       singleGachaButton = null;

	[SerializeField] private UILabel        groupName = null;
	[SerializeField] private UILabel        gachaName = null;
	[SerializeField] private UILabel        gachaLimit = null;
	[SerializeField] private UILabel        gachaType = null;
	[SerializeField] private UISprite       gachaTypeBg = null;
	[SerializeField] private UILabel        singleGachaCnt = null;
	[SerializeField] private UILabel        multiGachaCnt = null;
	[SerializeField] private UILabel        haveTicket = null;
	[SerializeField] private UILabel        needTicket = null;
	[SerializeField] private UILabel        needMultiGachaTicket = null;
	[SerializeField] private UILabel        caution = null;

	[SerializeField] private UITexture      teamLogo = null;
	[SerializeField] private UISprite       ctLogo = null;
	[SerializeField] private UITexture      navi = null;
	[SerializeField] private Camera         playerCamera = null;

	[SerializeField] private GameObject     newsButton = null;

	/// <summary>
	/// Model made by Setup; it is destroyed before a new one is generated and after a successful
	/// draw, and only hidden by Back.
	/// </summary>
	private GameObject playerModel = null;

	/// <summary>
	/// Award rows kept across Setup calls; rows past the current target count are hidden rather
	/// than destroyed.
	/// </summary>
	private List<GachaAward> awards = null;

	/// <summary>
	/// Number of draws the multi button requests; set in Setup and read by PlayMultiGacha.
	/// </summary>
	private int gachaCnt = 0;

	/// <summary>
	/// Holds "0" when no news URL constant exists for this gacha, which hides the news button.
	/// </summary>
	private string NewsUrl { get; set; }

	public override IEnumerator Setup()
	{
		var gacha		= scene.SelectGacha;

		groupName.text	= scene.SelectGroup is RaidGroupData ? DataBase.RaidGroupNames.Change(scene.SelectGroup.group_id) : DataBase.SpecialMatchGroupNames.Change(scene.SelectGroup.group_id);
		gachaName.text	= DataBase.GachaNames.Change(gacha.name_key);

		gachaLimit.text = MatchUtility.GetTimeCount(gacha.end_at_time - DateTime.Now);

		gachaTypeBg.spriteName	= scene.IsSpecialGacha ? "cost_bg2" : "cost_bg1";

		if (scene.SelectGroup is RaidGroupData)
		{
			gachaType.text      = DataBase.TextResources.Change(scene.IsSpecialGacha ? "RAID_SP_GACHA_NAME" : "RAID_GACHA_NAME");
			caution.text        = DataBase.TextResources.Change("RAID_GACHA_MESSAGE");
		}
		else
		{
			gachaType.text      = DataBase.TextResources.Change(scene.IsSpecialGacha ? "SPECIAL_MATCH_SP_GACHA_NAME" : "SPECIAL_MATCH_GACHA_NAME");
			caution.text		= DataBase.TextResources.Change("SPECIAL_MATCH_GACHA_MESSAGE");
		}

		// With no stack for the payment item, the ticket count is 0.
		var ticket = scene.ItemStack.FirstOrDefault((n) => n.item_id == gacha.payment_item_id);
		int ticketNum = ticket == null ? 0 : ticket.cnt;

		haveTicket.text = ticketNum + DataBase.TextResources.Change("COMMON_TICKETS");

		bool firstRunLimited= gacha.campaign_status == 3;
		bool isFree         = gacha.price <= 0;
		// A price of 0 or less counts as one free draw and skips the division; otherwise, for
		// example, 10 tickets at price 3 give 3 draws.
		gachaCnt            = isFree ? 1 : ticketNum / gacha.price;
		// A campaign_status of 3 caps the count at 1, which also keeps the multi button hidden.
		gachaCnt			= (gachaCnt > 1) && firstRunLimited ? 1 : gachaCnt;

		// Button state is decided before the cap below, so it reflects the affordable count, not
		// the capped one.
		multiGachaButton.gameObject.SetActive((gachaCnt > 1));
		singleGachaButton.isEnabled = (gachaCnt > 0);
		needTicket.color = singleGachaCnt.color = (gachaCnt > 0 ? Color.white : Color.gray);

		var constants		= ManagerBase<GameConstants, GameConstantData>.Get("MAX_CONTINUATION_GACHA");

		// 連続ガチャ回数
		// 通信するまで実数が分からないので見た目だけ、サーバー上限更新に合わせて訂正
		// データベースに値がない場合は今の実装値で補完
		var gachaCntMax = constants != null ? constants.intValue : 10;

		// Caps the count; for example, 25 tickets at price 1 with a maximum of 10 gives a 10-draw
		// button costing 10.
		if (gachaCnt > gachaCntMax)
		{
			gachaCnt= gachaCntMax;
		}

		multiGachaCnt.text			= gachaCnt + DataBase.TextResources.Change("COMMON_TRIAL_NUMBER");
		singleGachaCnt.text			= 1 + DataBase.TextResources.Change("COMMON_TRIAL_NUMBER");

		needMultiGachaTicket.text	= (gacha.price * gachaCnt) + DataBase.TextResources.Change("COMMON_TICKETS");
		needTicket.text				= (gacha.price) + DataBase.TextResources.Change("COMMON_TICKETS");

		// A normal price above the current price marks a campaign discount, so both cost labels
		// are recolored.
		var campaignPrice			= gacha.normal_price > gacha.price;

		needTicket.text				= campaignPrice ? MatchUtility.GetCampaignColorString(needTicket.text) : needTicket.text;
		needMultiGachaTicket.text	= campaignPrice ? MatchUtility.GetCampaignColorString(needMultiGachaTicket.text) : needMultiGachaTicket.text;

		// Re-lays out the buttons after the multi button may have been hidden.
		buttonGrid.Reposition();

		var gachaNews = ManagerBase<GameConstants, GameConstantData>.Get(gacha.name_key + "_URL");
		NewsUrl = gachaNews != null ? gachaNews.stringValue : "0";
		newsButton.SetActive(NewsUrl != "0");

		// The first target with a non-zero player_id drives the model; with none, the item-only
		// layout shows the logo and navi images instead.
		var mainTarget      = gacha.get_targets == null ? null : gacha.get_targets.FirstOrDefault((n) => n.player_id != 0);
		bool itemOnly       = mainTarget == null;

		if (!itemOnly)
		{
			// Setup can run again on the same view, so the previous model is removed first.
			if (playerModel)
			{
				UnityEngine.Object.Destroy(playerModel);
			}

			var player      = ManagerBase<Players, PlayerData>.Get(mainTarget.player_id);
			var team        = ManagerBase<OriginalTeams, OriginalTeamData>.Get(player.original_team_id);

			// Waits for the model data check to finish before Generate uses it.
			yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(player.player_id, player.original_team_id));

			playerModel = CT_ModelManager.Generate(player.player_id, player.original_team_id, player.uniform_number, true);
			AnimationControll.ChangeAnim(this.playerModel, "idle_02");

			playerCamera.gameObject.SetActive(true);

			// The team logo loads in its own coroutine and is not awaited.
			StartCoroutine(CacheManager.Instance.TeamLogo.LoadLogo(team.original_team_id, 256, (t) => teamLogo.mainTexture = t));
		}

		playerCamera.gameObject.SetActive(!itemOnly);
		teamLogo.gameObject.SetActive(!itemOnly);
		ctLogo.gameObject.SetActive(itemOnly);
		navi.gameObject.SetActive(itemOnly);

		awards				= awards ?? new List<GachaAward>();

		if (gacha.get_targets != null)
		{
			// Rows follow the targets' sequence order.
			var getTarget = gacha.get_targets.OrderBy((n) => n.sequence).ToArray();

			// Loops to the larger of the target count and the row count, so surplus rows from an
			// earlier Setup get hidden.
			for (int i = 0; i < getTarget.Length || i < awards.Count; i++)
			{
				// Even indices flag the alternate row background.
				var isTableBgChange = (i % 2) == 0;

				if (getTarget.Length <= i)
				{
					if (awards.Count > i)
					{
						awards[i].gameObject.SetActive(false);
					}

					continue;
				}

				// Rows are created only when the pool is too short.
				if (awards.Count <= i)
				{
					var obj = Instantiate(gachaAward) as GameObject;
					Utility.SetParent(obj, grid);

					var award = obj.GetComponent<GachaAward>();
					awards.Add(award);
				}

				// The index is used as the name so the custom sort below orders rows by it.
				awards[i].name = (i).ToString();
				awards[i].gameObject.SetActive(true);
				awards[i].Setup(getTarget[i], isTableBgChange);
			}
		}

		grid.sorting			= UIGrid.Sorting.Custom;
		// Parses every child's name as an integer, so any child added to this grid must carry a
		// numeric name.
		grid.onCustomSort		= (left, right) => int.Parse(left.gameObject.name) - int.Parse(right.gameObject.name);
		// Resets the scroll position each time the grid repositions.
		grid.onReposition		= scrollview.ResetPosition;

		grid.Reposition();

		var now                 = System.DateTime.Now;
		// True when any raid group is inside its time span and the user has a raid boss for that
		// group that has not expired. The double-negated null check keeps only RaidGroupData
		// entries.
		scene.ShowRaidEffect    = scene.Groups.Where((n) => !( (null != n as Network.RaidGroupData) == false )).Where((n) => n.start_at_time <= now && n.end_at_time >= now).Any((n) => scene.UserRaidBosses.Any((m) => m.raid_group_id == n.group_id && m.expires_at > now));

		// The dialog is shown after the view is fully built, and dismissing it leads to the Quest
		// scene.
		if (scene.SelectGacha.end_at_time < DateTime.Now)
		{
			// エラー：ガチャ期間外で開いたときは下位類似処理に合わせてエラーポップアップを表示する
			var err_message = scene.SelectGroup is RaidGroupData ?
				DataBase.TextResources.Change("RAID_MESSAGE_OUT_OF_SPAN")
				:DataBase.TextResources.Change("SPECIAL_MATCH_ERROR_NOCHALLENGE_MESSAGE");

			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, err_message, () =>
			{	// エラー後は戻る。異常データなので他状態までは管理しない
				SimpleDialogManager.Instance.Exit(() =>{
					Singleton<GameStateManager>.Instance.GotoScene(GameScene.Quest, true);
				});
			}, null);
		}

		yield return true;
	}

	/// <summary>
	/// Hides the model rather than destroying it; a later Setup destroys and regenerates it.
	/// </summary>
	public override void Back()
	{
		if (playerModel)
		{
			playerModel.SetActive(false);
		}

		playerCamera.gameObject.SetActive(false);

		scene.PrevView<MatchDetailView>();
	}

	/// <summary>
	/// Sends one draw at the single price.
	/// </summary>
	public void PlaySingleGacha()
	{
		// API : GachaPlay
		new Network.MessageGachaPlay(PlayCallback, PlayCallbackError)
		{
			GachaGroupId	= scene.SelectGacha.gacha_group_id,
			PaymentType		= scene.SelectGacha.payment_type,
			UseItemId		= scene.SelectGacha.payment_item_id,
			Price			= scene.SelectGacha.price,
			PlayCnt			= 1,
		}.Send();
	}

	/// <summary>
	/// Sends the capped gachaCnt, with a total price equal to the multi-cost label.
	/// </summary>
	public void PlayMultiGacha()
	{
		// API : GachaPlay
		new Network.MessageGachaPlay(PlayCallback, PlayCallbackError)
		{
			GachaGroupId	= scene.SelectGacha.gacha_group_id,
			PaymentType		= scene.SelectGacha.payment_type,
			UseItemId		= scene.SelectGacha.payment_item_id,
			Price			= scene.SelectGacha.price * gachaCnt,
			PlayCnt			= gachaCnt,
		}.Send();
	}

	/// <summary>
	/// Replaces the scene's items, gachas and targets with the response, and stores the refreshed
	/// gacha in Gacha2 or Gacha1 depending on IsSpecialGacha. If the selected group is missing from
	/// the response, the stored gacha stays unchanged.
	/// </summary>
	public bool PlayCallback(Message _result)
	{
		var data                = _result as MessageGachaPlay;

		scene.ItemStack         = data.UserItemStacks;
		scene.Gachas			= data.Gachas;
		scene.UserGetTargets	= data.GetTargets;

		Singleton<GameStateManager>.Instance.UserPlayers.UpdateData(data.UserPlayers);

		var gacha			= data.Gachas.FirstOrDefault(n => n.gacha_group_id == scene.SelectGacha.gacha_group_id);

		if(gacha != null)
		{
			if(scene.IsSpecialGacha)
			{
				scene.Gacha2	= gacha;
			}
			else
			{
				scene.Gacha1	= gacha;
			}
		}

		playerCamera.gameObject.SetActive(false);

		if (playerModel)
		{
			UnityEngine.Object.Destroy(playerModel);
		}

		scene.NextView<GachaProductionView>();

		return true;
	}
	/// <summary>
	/// Returns true only for the two statuses given their own dialog, each of which leads to the
	/// Top scene; every other status returns false.
	/// </summary>
	public bool PlayCallbackError(Message _message, ErrorType _error, StatusCode _status)
	{
		switch (_status)
		{
			case StatusCode.GACHA_NOT_OPEN:	// ガチャ期間外
				DialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DialogParam.WINDOW_ANIM.ALL
					, DataBase.TextResources.Change("SPECIAL_MATCH_ERROR_NOCHALLENGE_SUBJECT")
					, DataBase.TextResources.Change("SPECIAL_MATCH_ERROR_NOCHALLENGE_MESSAGE")
				, () =>
				{	// エラー後は戻る。異常データなので他状態までは管理しない
					DialogManager.Instance.SetEndCallback(() =>
						{
							Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top, false);
						});
					DialogManager.Instance.Exit();

				}, null);
				return true;
			case StatusCode.INVALID_REQUEST_PRICE:	// 支払い金額が変わったとき
				DialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DialogParam.WINDOW_ANIM.ALL
					, DataBase.TextResources.Change("SPECIAL_MATCH_ERROR_PRICECHANGE_SUBJECT")
					, DataBase.TextResources.Change("SPECIAL_MATCH_ERROR_PRICECHANGE_MESSAGE")
				, () =>
				{	// エラー後は戻る。異常データなので他状態までは管理しない
					DialogManager.Instance.SetEndCallback(() =>
						{
							Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top, false);
						});
					DialogManager.Instance.Exit();

				}, null);
				return true;
			case StatusCode.UNKOWN_PAYMENT_TYPE:	// 未定義の支払い方法
			case StatusCode.NOT_ENOUGH_POINT:
				return false;
		}
		return false;
	}

	public void ShowGachaNews()
	{
		// The stored key is passed through DraftNews_url before the web view loads and shows it.
		var newsUrl = Network.NetworkDefine.DraftNews_url(this.NewsUrl);
		CTWebView.Instance.LoadUrl(newsUrl);
		CTWebView.Instance.Show();
	}
}
