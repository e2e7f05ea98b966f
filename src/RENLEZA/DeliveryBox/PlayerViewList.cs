/*
 * Drives the player tab of the delivery box, mirroring the item tab: the filter and page become
 * server requests, and callbacks update totals, the shared Model and the view. Filters are rarity
 * levels, sent as a single rarity number. Receiving players appends the returned player data to
 * the game state, while transferring updates the user data. After either, the current page steps
 * back if it emptied and the pending list is fetched again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Network;
using TextDataManager = DataBase.TextDataManager;


namespace RENLEZA.DeliveryBox
{
	public class PlayerViewList : ViewList<DeliveryBoxPlayerData>
	{
		#region 定数

		/// <summary>
		/// Each value's integer is both its position in the filter name list and the rarity sent to
		/// the server: All is 0, and Lv1 through Lv7 are 1 to 7.
		/// </summary>
		public enum FilterType
		{
			[TextResourceKey("DELIVERYBOX_NARROWING_ALL")]
			All,

			[TextResourceKey("COMMON_PLAYER_RARITY_LV1")]
			Lv1,

			[TextResourceKey("COMMON_PLAYER_RARITY_LV2")]
			Lv2,

			[TextResourceKey("COMMON_PLAYER_RARITY_LV3")]
			Lv3,

			[TextResourceKey("COMMON_PLAYER_RARITY_LV4")]
			Lv4,

			[TextResourceKey("COMMON_PLAYER_RARITY_LV5")]
			Lv5,

			[TextResourceKey("COMMON_PLAYER_RARITY_LV6")]
			Lv6,

			[TextResourceKey("COMMON_PLAYER_RARITY_LV7")]
			Lv7,
		}

		/// <summary>
		/// Written as a literal; it equals the eight enum members, and the name loop casts every
		/// index below it to FilterType.
		/// </summary>
		public const int MaxFilterType = 8;

		#endregion 定数


		public PlayerViewList (Model model) : base(model)
		{
		}

		public FilterType Filter { get; set; }

		public override int FilterValue { get { return (int)Filter; } }

		public override string ListName
		{
			get { return DataBase.TextDataManager.Change("DELIVERYBOX_TAB_PLAYER"); }
		}

		public override string TitleText
		{
			get { return GetTitleText(ViewType); }
		}

		public override string NoItemsText
		{
			get { return GetNoPlayersText(ViewType); }
		}

		/// <summary>
		/// Returns null for view types other than the two handled.
		/// </summary>
		public static string GetTitleText (ViewType viewType)
		{
			string text = null;
			switch (viewType)
			{
				case ViewType.NotReceived:	text = DataBase.TextDataManager.Change("DELIVERYBOX_TITLE_PLAYER_RECEIVES");
											break;

				case ViewType.ReceivedHistory:	text = DataBase.TextDataManager.Change("DELIVERYBOX_TITLE_PLAYER_HISTORY");
											break;
			}
			return text;
		}

		public static string GetNoPlayersText (ViewType viewType)
		{
			string text = null;
			switch (viewType)
			{
				case ViewType.NotReceived:	text = DataBase.TextDataManager.Change("DELIVERYBOX_DISPLAY_NON_PLAYER");
											break;

				case ViewType.ReceivedHistory:	text = DataBase.TextDataManager.Change("DELIVERYBOX_DISPLAY_NON_PLAYERRECEIPT");
											break;
			}
			return text;
		}

		/// <summary>
		/// Names come out in enum order, so SetFilter(string) can turn a name's position back into
		/// the FilterType.
		/// </summary>
		public override List<string> GetFilterTypeNames ()
		{
			var names = new List<string>(MaxFilterType);

			for (var i = 0; i < MaxFilterType; ++i)
			{
				var type = (FilterType)i;
				var key = type.GetTextResourceKey();
				names.Add(DataBase.TextDataManager.Change(key));
			}

			return names;
		}

		public override void SetFilter (string newFilterName)
		{
			// Unknown names throw; with duplicate display names the first position wins.
			var index = GetFilterTypeNames().IndexOf(newFilterName);
			if (index < 0)
			{
				throw new ArgumentException("不正な絞り込み名が指定されました: '" + newFilterName + "'");
			}

			SetFilter((FilterType)index);
		}

		public void SetFilter (FilterType newFilter)
		{
			// Only a real change resets to the first page and refetches the visible view; other
			// view types just keep the new filter.
			if (Filter != newFilter)
			{
				Filter = newFilter;
				CurrentPageIndex = 0;

				switch (ViewType)
				{
					case ViewType.NotReceived:	CommunicateToGetNotReceivedList();
												break;

					case ViewType.ReceivedHistory:	CommunicateToGetHistory();
												break;
				}
			}
		}

		public override void CommunicateToGetNotReceivedList ()
		{
			var message = new MessageDeliveryBoxPlayerGetList(res => CallbackGetNotReceivedList(res as MessageDeliveryBoxPlayerGetList), ErrorOnCommunication);
			// Pages are 1-based on the server.
			message.Page = CurrentPageIndex+1;
			message.Order = Order.Descending;
			// FilterValue here and the history request's (int)Filter give the same number; for
			// example, Lv3 sends 3 and All sends 0.
			message.Rarity = FilterValue;
			message.Send();

			Model.IsCommunicating = true;
			Debug.Log("<color=gray>通信開始 選手の未受け取り一覧取得 (" + message.Page + " ページ目)</color>");
		}

		public override void CommunicateToGetHistory ()
		{
			var message = new MessageDeliveryBoxGetPlayerHistory(res => CallbackGetHistory(res as MessageDeliveryBoxGetPlayerHistory), ErrorOnCommunication);
			message.Page = CurrentPageIndex+1;
			message.Rarity = (int)Filter;
			message.Order = Order.Descending;
			message.Send();

			Model.IsCommunicating = true;
			Debug.Log("<color=gray>通信開始 選手の受け取り履歴取得 (" + message.Page + " ページ目)</color>");
		}

		public override void CommunicateToAcquire(int[] deliveryIds)
		{
			var message = new MessageDeliveryBoxReceivePlayer(res => CallbackAcquire(res as MessageDeliveryBoxReceivePlayer), ErrorOnCommunication);
			message.UserDeliveryBoxPlayerIds = new List<int>(deliveryIds);

			// Joins the ids for the log line only; for example, [12, 15] becomes "12, 15". The
			// request itself carries the list set above.
			var idString = new StringBuilder();
			foreach (var id in deliveryIds)
			{
				if (0 < idString.Length)
					idString.Append(", ");
				idString.Append(id.ToString());
			}
			Debug.Log(string.Format("<color=gray>通信開始 選手受け取り( {0} )</color>", idString.ToString()));

			message.Send();

			Model.IsCommunicating = true;
		}

		public override void CommunicateToAcquireAll()
		{
			// An empty page sends nothing.
			if (ItemCount <= 0)
			{
				Debug.LogWarning("<color=yellow>受け取る選手が一人もいない</color>");
				return;
			}

			// Only ids of the entries loaded now are collected, so this receives the current page.
			var ids = new int[ItemCount];
			for (var i = 0; i < ItemCount; ++i)
			{
				ids[i] = Items[i].user_delivery_box_player_id;
			}

			CommunicateToAcquire(ids);
		}

		public override void CommunicateToTransfer(int[] deliveryIds)
		{
			// Sells the given entries; the callback refreshes the user data and refetches the
			// pending list.
			var message = new MessageDeliveryBoxSellPlayer(res => CallbackTransfer(res as MessageDeliveryBoxSellPlayer), ErrorOnCommunication);
			message.UserDeliveryBoxPlayerIds = new List<int>(deliveryIds);

			var idString = string.Empty;
			foreach (var id in deliveryIds)
			{
				if (0 < idString.Length)
					idString += ", ";
				idString += id.ToString();
			}
			Debug.Log(string.Format("<color=gray>通信開始 選手移籍( {0} )</color>", idString));

			message.Send();

			Model.IsCommunicating = true;
		}


		private bool CallbackGetNotReceivedList (MessageDeliveryBoxPlayerGetList message)
		{
			if (message == null) throw new ArgumentNullException("message");

			TotalPageCount = message.MaxPage;
			TotalItemCount = message.ConditionCnt;

			// The player response also carries the item count, which updates the item tab's total.
			Model.GetViewListOf(TabType.Items).TotalItemCount = message.UserDeliveryBoxItemCnt;
			Model.SetupPlayers(message.UserDeliveryBoxPlayers.ToArray());

			EndCommunication();
			return true;
		}

		private bool CallbackGetHistory (MessageDeliveryBoxGetPlayerHistory message)
		{
			if (message == null) throw new ArgumentNullException("message");

			TotalPageCount = message.MaxPage;
			TotalItemCount = message.ConditionCnt;

			Model.SetupPlayers(message.UserDeliveryBoxPlayers.ToArray());

			EndCommunication();
			return true;
		}

		private bool CallbackAcquire (MessageDeliveryBoxReceivePlayer message)
		{
			if (message == null) throw new ArgumentNullException("message");

			// With no returned entries, returns false without touching player data, the page or
			// the list.
			var userPlayerCount = message.UserDeliveryBoxPlayers.Count;
			if (userPlayerCount <= 0)
			{
				return false;
			}

			// Copies the stored players, appends the received ones and stores the result in one
			// UpdateData; no merge by id is done.
			var newUserPlayers = new List<Network.UserPlayerData>(Singleton<GameStateManager>.Instance.UserPlayers.Value);
			newUserPlayers.AddRange(message.UserPlayers);
			Singleton<GameStateManager>.Instance.UserPlayers.UpdateData(newUserPlayers);

			// Steps back a page when the receive took every entry on the current one, clamped at
			// 0. For example, index 1 with 4 entries and 4 received goes to index 0.
			var newIndex = CurrentPageIndex;
			if (ItemCount - userPlayerCount == 0)
			{
				--newIndex;
				if (newIndex < 0)
				{
					newIndex = 0;
				}
			}

			if (newIndex != CurrentPageIndex) {
				CurrentPageIndex = newIndex;
			}

			// 受け取りリストを再取得
			CommunicateToGetNotReceivedList();
			return true;
		}

		private bool CallbackTransfer (MessageDeliveryBoxSellPlayer message)
		{
			if (message == null) throw new ArgumentNullException("message");

			// As with receiving, an empty result returns false with no updates.
			var userPlayerCount = message.UserDeliveryBoxPlayers.Count;
			if (userPlayerCount <= 0)
			{
				return false;
			}

			// Only the user data is refreshed here; the player list in the game state is left as
			// is.
			Singleton<GameStateManager>.Instance.User.UpdateData(message.User);

			// Same page step-back as receiving, before the pending list is reloaded.
			var newIndex = CurrentPageIndex;
			if (ItemCount - userPlayerCount == 0)
			{
				--newIndex;
				if (newIndex < 0)
				{
					newIndex = 0;
				}
			}

			if (newIndex != CurrentPageIndex) {
				CurrentPageIndex = newIndex;
			}

			// 受け取りリストを再取得
			CommunicateToGetNotReceivedList();
			return 0 < userPlayerCount;
		}

		/// <summary>
		/// Clears the busy flag; the view's error display decides the return value.
		/// </summary>
		private bool ErrorOnCommunication (Message message, ErrorType errorType, StatusCode statusCode)
		{
			Debug.LogWarning("<color=red>受け取りボックス 選手 通信エラー: " + message.Command + " ( Error=" + errorType + ", " + statusCode + " )</color>");

			Model.IsCommunicating = false;
			return Model.Scene.View.ShowError(statusCode);
		}
	}
}
