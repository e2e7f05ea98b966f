/*
 * Fetches one page of the player's delivery-box players, filtered by rarity and ordered by the
 * Order value, and is declared as IPagenation. SendContent sends page, rarity and order with the
 * command URL. CallbackNetworkContent reads the totals, the maximum page, the player rows and,
 * last, the delivery-box item count. The results are only meaningful after a successful callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Delivery Box Player 一覧取得
  /// </summary>
  public class MessageDeliveryBoxPlayerGetList : Message, IPagenation
  {
    public MessageDeliveryBoxPlayerGetList(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DeliveryBoxGetPlayerList, callback, callbackError) { }

    public int Page { get; set; }
    public int Rarity { get; set; }
    public int Order { get; set; }
    public int TotalCnt { get; private set; }
    public int ConditionCnt { get; private set; }
    public int MaxPage { get; private set; }
    public List<DeliveryBoxPlayerData> UserDeliveryBoxPlayers { get; private set; }
    public int UserDeliveryBoxItemCnt { get; private set; }

    protected override bool SendContent(
      ref string url,
      ref IDictionary data)
    {
      url = GetUrlWithBaseParam(Command);
      data = new Dictionary<string, object>();
      data["page"] = Page;
      data["rarity"] = Rarity;
      data["order"] = Order;
      return true;
    }

    /// <summary>
    /// Stops at the first missing field or bad row and returns false; values read before that point
    /// stay assigned.
    /// </summary>
    protected override bool CallbackNetworkContent(
      bool success,
      IDictionary data,
      StatusCode statusCode)

    {
      if (!success)
        return false;

      int intTmp;
      if (!GetData(data, "total_cnt", out intTmp))
        return false;
      TotalCnt = intTmp;

      if (!GetData(data, "condition_cnt", out intTmp))
        return false;
      ConditionCnt = intTmp;

      if (!GetData(data, "max_page", out intTmp))
        return false;
      MaxPage = intTmp;

      List<object> list;
      if (!GetData(data, "user_delivery_box_players", out list))
        return false;

      var playersList = new List<DeliveryBoxPlayerData>();
      foreach (var item in list)
      {
        // Any row that is not a dictionary rejects the whole response. UserDeliveryBoxPlayers is
        // assigned only after every row has parsed and had its three timestamps converted.
        var row = item as IDictionary;

        if (row == null)
        {
          Debug.LogWarning("wrong DeliveryBoxPlayerData");
          return false;
        }

        DeliveryBoxPlayerData p;
        if (!JsonHelper.FromJson<DeliveryBoxPlayerData>(row, out p))
          return false;
        p.expires_at_time = Utility.ToDateTime(p.expires_at);
        p.created_at_time = Utility.ToDateTime(p.created_at);
        p.updated_at_time = Utility.ToDateTime(p.updated_at);

        playersList.Add(p);
        Debug.Log("MessageDeliveryBoxPlayerGetList Players=" + p);
      };
      UserDeliveryBoxPlayers = playersList;

      // Read after the player list, so a response lacking this count returns false while
      // UserDeliveryBoxPlayers is already set.
      if (!GetData(data, "user_delivery_box_item_cnt", out intTmp))
        return false;

      UserDeliveryBoxItemCnt = intTmp;

      return true;
    }
  }
}
