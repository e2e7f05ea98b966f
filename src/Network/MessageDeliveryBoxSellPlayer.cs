/*
 * Sells the given delivery-box players and reads back the delivery-box player rows, the team point
 * value and the user record. SendContent sends the id list. CallbackNetworkContent parses the
 * players, then team_point, then user, and returns false at the first missing or malformed part.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Delivery Box Player 売却
  /// </summary>
  public class MessageDeliveryBoxSellPlayer : Message
  {
    public MessageDeliveryBoxSellPlayer(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DeliveryBoxSellPlayer, callback, callbackError) { }

    public List<int> UserDeliveryBoxPlayerIds { get; set; }

    public List<DeliveryBoxPlayerData> UserDeliveryBoxPlayers { get; private set; }
    public int TeamPoint { get; private set; }
    public UserData User { get; private set; }

    protected override bool SendContent(
      ref string url,
      ref IDictionary data)
    {
      url = GetUrlWithBaseParam(Command);
      data = new Dictionary<string, object>();
      // A null list is stored in the body as null.
      data["user_delivery_box_player_ids"] = UserDeliveryBoxPlayerIds;
      return true;
    }

    protected override bool CallbackNetworkContent(
      bool success,
      IDictionary data,
      StatusCode statusCode)

    {
      if (!success)
        return false;

      // Properties are set part by part, so a later failure leaves the earlier ones assigned.
      List<DeliveryBoxPlayerData> playersTmp;
      if (!GetUserDeliveryBoxPlayersFromJson(data, out playersTmp))
        return false;
      UserDeliveryBoxPlayers = playersTmp;

      int intTmp;
      if (!GetData(data, "team_point", out intTmp))
        return false;
      TeamPoint = intTmp;
      Debug.Log("MessageDeliveryBoxSellPlayer TeamPoint=" + TeamPoint);

      UserData userTemp;
      if (!JsonHelper.FromJson<UserData>(data, out userTemp, "user"))
        return false;
      User = userTemp;
      Debug.Log("MessageDeliveryBoxSellPlayer User=" + User);

      return true;
    }

    /// <summary>
    /// A missing key gives a null list. A bad row returns false with the rows parsed so far in
    /// players.
    /// </summary>
    private bool GetUserDeliveryBoxPlayersFromJson(IDictionary data, out List<DeliveryBoxPlayerData> players)
    {
      List<object> list;
      if (!GetData(data, "user_delivery_box_players", out list))
      {
        players = null;
        return false;
      }

      players = new List<DeliveryBoxPlayerData>();
      foreach (var item in list)
      {
        var row = item as IDictionary;

        if (row == null)
        {
          Debug.LogWarning("wrong DeliveryBoxPlayerData");
          return false;
        }

        // Records are kept exactly as JsonHelper maps them; no database step or timestamp
        // conversion is applied.
        DeliveryBoxPlayerData p;
        if (!JsonHelper.FromJson<DeliveryBoxPlayerData>(row, out p))
          return false;

        players.Add(p);
        Debug.Log("MessageDeliveryBoxSellPlayer DeliveryBoxPlayers=" + p);
      };

      return true;
    }
  }
}
