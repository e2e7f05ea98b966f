/*
 * Requests one page of delivery-box player history, filtered by rarity and ordered by the Order
 * value. SendContent puts the command URL and the page, rarity and order values into the request.
 * CallbackNetworkContent reads the totals, the page count and the player rows from the response
 * into the get-only properties. Set Page, Rarity and Order before sending; the results hold values
 * only after a callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Delivery Box History Player 获取
  /// </summary>
  public class MessageDeliveryBoxGetPlayerHistory : Message
  {
    public MessageDeliveryBoxGetPlayerHistory(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DeliveryBoxGetPlayerHistory, callback, callbackError) { }

    public int Page { get; set; }
    public int Rarity { get; set; }
    public int Order { get; set; }
    public int TotalCnt { get; private set; }
    public int ConditionCnt { get; private set; }
    public int MaxPage { get; private set; }
    public List<DeliveryBoxPlayerData> UserDeliveryBoxPlayers { get; private set; }

    protected override bool SendContent(
      ref string url,
      ref IDictionary data)
    {
      // Always returns true; request properties that were never set go out as their default of 0.
      url = GetUrlWithBaseParam(Command);
      data = new Dictionary<string, object>();
      data["page"] = Page;
      data["rarity"] = Rarity;
      data["order"] = Order;
      return true;
    }

    protected override bool CallbackNetworkContent(
      bool success,
      IDictionary data,
      StatusCode statusCode)

    {
      if (!success)
        return false;

      // Each field is stored as soon as it is read, so if a later field is missing the method
      // returns false with the earlier totals already set.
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
        var row = item as IDictionary;

        if (row == null)
        {
          Debug.LogWarning("wrong DeliveryBoxPlayerData");
          return false;
        }

        DeliveryBoxPlayerData p;
        if (!JsonHelper.FromJson<DeliveryBoxPlayerData>(row, out p))
          return false;
        // The raw expires, created and updated values are turned into DateTime fields with
        // Utility.ToDateTime before the row is kept.
        p.expires_at_time = Utility.ToDateTime(p.expires_at);
        p.created_at_time = Utility.ToDateTime(p.created_at);
        p.updated_at_time = Utility.ToDateTime(p.updated_at);

        playersList.Add(p);
        Debug.Log("MessageDeliveryBoxGetPlayerHistory Players=" + p);
      };
      UserDeliveryBoxPlayers = playersList;

      return true;
    }
  }
}
