/*
 * Drives the item tab of the delivery box: it turns the chosen filter and page into server
 * requests. Its callbacks write totals and results back through the shared Model, which refills
 * the list and the view. Pending and history views share one filter and page index, and changing
 * the filter restarts at the first page and refetches. Receiving items merges the returned stacks
 * into the game state's inventory, updates the user, then refetches the pending list so the page
 * shows what is left. Transferring is not supported here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Network;
using TextDataManager = DataBase.TextDataManager;


namespace RENLEZA.DeliveryBox
{
	public class ItemViewList : ViewList<DeliveryBoxItemData>
	{
		#region 定数

		/// <summary>
		/// Declaration order matters: each value's integer is used both as its index in the filter
		/// name list and, except for GachaTickets, as the server category id. Max only counts the
		/// filters and has no text key.
		/// </summary>
		public enum FilterType
		{
			[TextResourceKey("DELIVERYBOX_NARROWING_ALL")]
			All,

			[TextResourceKey("DELIVERYBOX_NARROWING_TEAMPOINT")]
			TeamPoints,

			[TextResourceKey("DELIVERYBOX_NARROWING_AID_ITEM")]
			SupportingItems,

			[TextResourceKey("DELIVERYBOX_NARROWING_TICKET")]
			Tickets,

			[TextResourceKey("SPECIAL_MATCH_TICKET_NAME")]
			GachaTickets,

			Max,
		}

		/// <summary>
		/// Five filters, All through GachaTickets; the name loop stops before Max.
		/// </summary>
		public const int MaxFilterType = (int)FilterType.Max;

		/// <summary>
		/// Server category sent for GachaTickets in place of its own enum value 4.
		/// </summary>
		private const int GachaTicketCategoryId = 6;

		#endregion 定数


		public ItemViewList (Model model) : base(model)
		{
		}

		public FilterType Filter { get; set; }

		public override int FilterValue { get { return (int)Filter; } }

		public override string ListName
		{
			get { return DataBase.TextDataManager.Change("DELIVERYBOX_TAB_ITEM"); }
		}

		public override string TitleText
		{
			get { return GetTitleText(ViewType); }
		}

		public override string NoItemsText
		{
			get { return GetNoItemsText(ViewType); }
		}

		/// <summary>
		/// Returns null for any view type other than the two handled here.
		/// </summary>
		public static string GetTitleText (ViewType viewType)
		{
			string text = null;
			switch (viewType)
			{
				case ViewType.NotReceived:	text = DataBase.TextDataManager.Change("DELIVERYBOX_TITLE_ITEM_RECEIVES");
											break;

				case ViewType.ReceivedHistory: text = DataBase.TextDataManager.Change("DELIVERYBOX_TITLE_ITEM_HISTORY");
											break;
			}
			return text;
		}

		public static string GetNoItemsText (ViewType viewType)
		{
			string text = null;
			switch (viewType)
			{
				case ViewType.NotReceived:	text = DataBase.TextDataManager.Change("DELIVERYBOX_DISPLAY_NON_RECEIVES");
											break;

				case ViewType.ReceivedHistory: text = DataBase.TextDataManager.Change("DELIVERYBOX_DISPLAY_NON_RECEIPT");
											break;
			}
			return text;
		}

		/// <summary>
		/// Builds display names in enum order, so a name's position equals its FilterType value;
		/// SetFilter(string) relies on this.
		/// </summary>
		public override List<string> GetFilterTypeNames ()
		{
			var names = new List<string>(MaxFilterType);

			for (var i = 0; i < MaxFilterType; i++)
			{
				var type = (FilterType)i;
				var key = type.GetTextResourceKey();
				names.Add(DataBase.TextDataManager.Change(key));
			}

			return names;
		}

		public override void SetFilter (string newFilterName)
		{
			// Maps a display name back to its enum by position. With duplicate names IndexOf picks
			// the first, and an unknown name throws.
			var index = GetFilterTypeNames().IndexOf(newFilterName);
			if (index < 0)
			{
				throw new ArgumentException("不正な絞り込み名が指定されました: '" + newFilterName + "'");
			}

			SetFilter((FilterType)index);
		}

		public void SetFilter (FilterType newFilter)
		{
			// Reselecting the current filter sends nothing. A change resets to the first page and
			// refetches whichever view is showing; any other view type only stores the filter.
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
			var messageItem = new MessageDeliveryBoxItemGetList(res => CallbackGetNotReceivedList(res as MessageDeliveryBoxItemGetList), ErrorOnCommunication);
			// Server pages are 1-based, so page index 0 is sent as page 1.
			messageItem.Page = CurrentPageIndex+1;
			// The category list holds one id, the filter value: Tickets sends [3] and All sends
			// [0], while GachaTickets sends [6] instead of [4].
			Int32 categoryId = (int)Filter;

			if (Filter == FilterType.GachaTickets)
			{
				categoryId = GachaTicketCategoryId;
			}
			messageItem.CategoryIds = new List<int>(){categoryId};
			messageItem.Order = Order.Descending;
			messageItem.Send();

			// Set after sending; the error handler clears it.
			Model.IsCommunicating = true;
			Debug.Log("<color=gray>通信開始 アイテムの未受け取り一覧取得 (" + messageItem.Page + " ページ目)</color>");
		}

		public override void CommunicateToGetHistory ()
		{
			var messageItem = new MessageDeliveryBoxGetItemHistory(res => CallbackGetHistory(res as MessageDeliveryBoxGetItemHistory), ErrorOnCommunication);
			messageItem.Page = CurrentPageIndex+1;

			Int32 categoryId = (int)Filter;

			if (Filter == FilterType.GachaTickets)
			{
				categoryId = GachaTicketCategoryId;
			}
			messageItem.CategoryIds = new List<int>(){categoryId};
			messageItem.Order = Order.Descending;
			messageItem.Send();

			Model.IsCommunicating = true;
			Debug.Log("<color=gray>通信開始 アイテムの受け取り履歴取得 (" + messageItem.Page + " ページ目)</color>");
		}

		public override void CommunicateToAcquire(int[] deliveryIds)
		{
			var messageItem = new MessageDeliveryBoxReceiveItem(res => CallbackAcquire(res as MessageDeliveryBoxReceiveItem), ErrorOnCommunication);
			messageItem.UserDeliveryBoxItemIds = new List<int>(deliveryIds);
			messageItem.Send();

			Model.IsCommunicating = true;
			Debug.Log("<color=gray>通信開始 アイテム受け取り</color>");
		}

		public override void CommunicateToAcquireAll()
		{
			// With nothing on the current page, no request is made.
			if (ItemCount <= 0)
			{
				Debug.LogWarning("<color=yellow>受け取るアイテムがいっこもない</color>");
				return;
			}

			// Collects only the ids of entries held now, which is the page last loaded, not every
			// pending item on the server.
			var ids = new int[ItemCount];
			for (var i = 0; i < ItemCount; ++i)
			{
				ids[i] = Items[i].user_delivery_box_item_id;
			}

			CommunicateToAcquire(ids);
		}

		public override void CommunicateToTransfer(int[] deliveryIds)
		{
			// Always throws; entries in this tab cannot be transferred.
			throw new InvalidOperationException("アイテムは売却できません。");
		}


		private bool CallbackGetNotReceivedList (MessageDeliveryBoxItemGetList message)
		{
			if (message == null) throw new ArgumentNullException("message");

			TotalPageCount = message.MaxPage;
			TotalItemCount = message.ConditionCnt;

			// One not-received response also carries the player count, so the player tab's total
			// is refreshed without a separate request.
			Model.GetViewListOf(TabType.Players).TotalItemCount = message.UserDeliveryBoxPlayerCnt;
			// Replaces the held entries and redraws the view; EndCommunication then notifies
			// listeners.
			Model.SetupItems(message.UserDeliveryBoxItems.ToArray());

			Debug.Log("<color=gray>リフレッシュ！　アイテム未受け取り一覧 (" + TotalItemCount + " 件)</color>");

			EndCommunication();
			return true;
		}

		private bool CallbackGetHistory (MessageDeliveryBoxGetItemHistory message)
		{
			if (message == null) throw new ArgumentNullException("message");

			TotalPageCount = message.MaxPage;
			TotalItemCount = message.ConditionCnt;
			Model.SetupItems(message.UserDeliveryBoxItems.ToArray());

				Debug.Log("<color=gray>リフレッシュ！　アイテム履歴一覧 (" + TotalItemCount + " 件)</color>");

			EndCommunication();
			return true;
		}

		private bool CallbackAcquire (MessageDeliveryBoxReceiveItem message)
		{
			if (message == null) throw new ArgumentNullException("message");

			// An empty result returns false and skips the inventory, user and page updates as well
			// as the refetch.
			var userItemCount = message.UserDeliveryBoxItems.Count;
			if (userItemCount <= 0)
			{
				Debug.Log("<color=gray>受け取ったアイテムはひとつもありません</color>");
				return false;
			}

			var isUpdateInventories = false;

			// Works on a copy of the stored stacks and writes it back in one UpdateData call.
			var itemDataList = new List<ItemData>(Singleton<GameStateManager>.Instance.UserItemStacks.Value);

			foreach (var itemData in message.UserItemStacks) {
				// A stack with a known item_id overwrites the held entry's data; an unknown one is
				// appended.
				var current = itemDataList.GetItemDataWithItemId (itemData.item_id);
				if (current != null) {
					current.CopyFrom(itemData);
					Debug.Log("<color=gray>" + itemData.name + " " + itemData.cnt + " 個を追加入手した\n" + itemData + "</color>");
				}
				else {
					itemDataList.Add(itemData);
					Debug.Log("<color=gray>" + itemData.name + " " + itemData.cnt + " 個を新しく手持ちに加えた\n" + itemData + "</color>");
				}

				isUpdateInventories = true;
			}

			if (isUpdateInventories)
			{
				// Sorted before storing so the inventory keeps its default ascending order.
				itemDataList = itemDataList.SortByDefault(SortOrder.Ascending).ToList();

				Debug.Log(ItemUtility.ToDebugString(itemDataList));
				Singleton<GameStateManager>.Instance.UserItemStacks.UpdateData(itemDataList);
			}

			Singleton<GameStateManager>.Instance.User.UpdateData(message.User);
			Debug.Log("<color=gray>ユーザー情報の更新\n" + message.User + "</color>");

			// An IapPoint of -1 leaves the stored points and the menu display untouched.
			if(message.IapPoint != -1){
				Singleton<GameStateManager>.Instance.IapPoint = message.IapPoint;
				Singleton<GrandMenuManager>.Instance.UpdateCtPoint(Singleton<GameStateManager>.Instance.IapPoint);
			}

			
			// If the receive emptied the current page, step back one page, clamped at 0. For
			// example, with page index 2 holding 3 entries and 3 received, the refetch asks for
			// page index 1; at index 0 it stays 0. Only an exact match counts, so receiving fewer
			// keeps the page.
			var newIndex = CurrentPageIndex;
			if (ItemCount - userItemCount == 0)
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

		/// <summary>
		/// Clears the busy flag and lets the view's error display decide the handler's return
		/// value.
		/// </summary>
		private bool ErrorOnCommunication (Message message, ErrorType errorType, StatusCode statusCode)
		{
			Debug.LogWarning("<color=red>受け取りボックス アイテム 通信エラー: " + message.Command + " ( Error=" + errorType + ", " + statusCode + " )</color>");

			Model.IsCommunicating = false;
			return Model.Scene.View.ShowError(statusCode);
		}
	}
}
