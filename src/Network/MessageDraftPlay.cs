/*
 * Plays a draft and reads back the result. SendContent sends the draft group, payment type, item
 * used, price and play count as ints. CallbackNetworkContent reads the draft result, obtained
 * players, user players, drafts, user record, item stacks, IAP point and add bonuses, in that
 * order, and returns false at the first failure. Only user_players is parsed row by row; the other
 * lists come straight from GetData as typed lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Draft プレイ
  /// </summary>
  public class MessageDraftPlay : Message
  {
    public MessageDraftPlay(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DraftPlay, callback, callbackError) { }

    public int DraftGroupId { get; set; }
    public int PaymentType { get; set; }
    public int UseItemId { get; set; }
    public int Price { get; set; }
    public int PlayCnt { get; set; }
    public int DraftResult { get; private set; }
    public List<LeveledPlayerData> LeveledPlayers { get; private set; }
    public List<DraftData> Drafts { get; private set; }
    public UserData User { get; private set; }
    public List<ItemData> UserItemStacks { get; private set; }
    public List<UserPlayerData> UserPlayers { get; private set; }
    public int IapPoint { get; private set; }
    public List<DraftAddBonus> Add_bonuses { get; private set; }

    /// <summary>
    /// Send用のパラメータをセットする
    /// Bodyを使う場合はオーバーライド必要
    /// </summary>
    protected override bool SendContent(
      ref string url,
      ref IDictionary data)

    {
      url = GetUrlWithBaseParam(Command);

      // The int-only dictionary fits because every request value is an int; a non-int value passed
      // through the IDictionary indexer would throw.
      data = new Dictionary<string, int>();
      data["draft_group_id"] = DraftGroupId;
      data["payment_type"] = PaymentType;
      data["use_item_id"] = UseItemId;
      data["price"] = Price;
      data["play_cnt"] = PlayCnt;

      return true;
    }

    protected override bool CallbackNetworkContent(
      bool success,
      IDictionary data,
      StatusCode statusCode)

    {
      if (!success)
        return false;

      // intTmp is reused later for iap_point.
      int intTmp;
      if (!GetData(data, "draft_result", out intTmp))
        return false;
      DraftResult = intTmp;
      Debug.Log("MessageDraftPlay DraftResult=" + DraftResult);

      // Unlike user_players, get_players is taken straight from GetData as a typed list, without a
      // per-row check.
      List<LeveledPlayerData> players;
      if (!GetData(data, "get_players", out players))
        return false;

      LeveledPlayers = players;

      List<UserPlayerData> userPlayersTmp;
      if (!GetUserPlayersFromJson(data, out userPlayersTmp))
        return false;
      UserPlayers = userPlayersTmp;

      List<DraftData> drfats;
      if (!GetData(data, "drafts", out drfats))
        return false;
      Drafts = drfats;

      UserData userTemp;
      if (!JsonHelper.FromJson<UserData>(data, out userTemp, "user"))
        return false;
      User = userTemp;

      List<ItemData> items;
      if (!GetData(data, "user_item_stacks", out items))
        return false;

      // A null list skips the loop and is stored as null. Otherwise each entry is handed by ref to
      // SetItemData through the local i.
      if (items != null)
      {
        foreach (var item in items)
        {
          ItemData i = item;
          DataBase.Items.Instance.SetItemData(ref i);
        }
      }
      UserItemStacks = items;

      if (!GetData(data, "iap_point", out intTmp))
        return false;
      IapPoint = intTmp;

      List<DraftAddBonus> addBonuses;
      if (!GetData(data, "add_bonuses", out addBonuses))
        return false;
      Add_bonuses = addBonuses;

      return true;
    }

    /// <summary>
    /// Returns false with user_players null on a missing key, or partly filled when a row is not a
    /// dictionary or fails to map.
    /// </summary>
    private bool GetUserPlayersFromJson(IDictionary data, out List<UserPlayerData> user_players)
    {
      List<object> list;
      if (!GetData(data, "user_players", out list))
      {
        user_players = null;
        return false;
      }

      user_players = new List<UserPlayerData>();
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

        user_players.Add(p);
        Debug.Log("MessageDraftPlay UserPlayers=" + p);
      };

      return true;
    }
  }
}
