/*
 * Receives the given delivery-box players and reads back the delivery-box player rows and the
 * user's player rows. SendContent sends the id list. CallbackNetworkContent runs two private
 * helpers in turn, each turning one array of dictionaries into typed records through JsonHelper.
 * The parsed records are stored exactly as JsonHelper returns them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Delivery Box Player 受取
  /// </summary>
  public class MessageDeliveryBoxReceivePlayer : Message
  {
    public MessageDeliveryBoxReceivePlayer(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DeliveryBoxReceivePlayer, callback, callbackError) { }

    /** Delivery Box Player Ids */
    public List<int> UserDeliveryBoxPlayerIds { get; set; }

    public List<DeliveryBoxPlayerData> UserDeliveryBoxPlayers { get; private set; }
    public List<UserPlayerData> UserPlayers { get; private set; }

    /// <summary>
    /// Send用のパラメータをセットする
    /// Bodyを使う場合はオーバーライド必要
    /// </summary>
    protected override bool SendContent(
      ref string url,
      ref IDictionary data)

    {
      url = GetUrlWithBaseParam(Command);

      data = new Dictionary<string, object>();
      // A null id list is stored in the body as null.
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

      // UserDeliveryBoxPlayers is assigned before user_players is parsed, so a failure there
      // returns false with that property already set.
      List<DeliveryBoxPlayerData> playersTmp;
      if (!GetUserDeliveryBoxPlayersFromJson(data, out playersTmp))
        return false;
      UserDeliveryBoxPlayers = playersTmp;

      List<UserPlayerData> userPlayersTmp;
      if (!GetUserPlayersFromJson(data, out userPlayersTmp))
        return false;

      UserPlayers = userPlayersTmp;

      return true;
    }

    #region Private方法

    /// <summary>
    /// Returns false with players null when the key is missing. When a row is not a dictionary or
    /// fails to map, it returns false with the rows parsed so far.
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

        DeliveryBoxPlayerData p;
        if (!JsonHelper.FromJson<DeliveryBoxPlayerData>(row, out p))
          return false;

        players.Add(p);
        Debug.Log("MessageDeliveryBoxReceivePlayer DeliveryBoxPlayers=" + p);
      };

      return true;
    }

    /// <summary>
    /// Same contract as the delivery-box helper, applied to the user_players array.
    /// </summary>
    private bool GetUserPlayersFromJson(IDictionary data, out List<UserPlayerData> players)
    {
      List<object> list;
      if (!GetData(data, "user_players", out list))
      {
        players = null;
        return false;
      }

      players = new List<UserPlayerData>();
      foreach (var item in list)
      {
        var row = item as IDictionary;

        if (row == null)
        {
          Debug.LogWarning("wrong UserPlayerData");
          return false;
        }

        UserPlayerData p;
        if (!JsonHelper.FromJson<UserPlayerData>(row, out p))
          return false;

        players.Add(p);
        Debug.Log("MessageDeliveryBoxReceivePlayer Players=" + p);
      };

      return true;
    }

    #endregion
  }
}
