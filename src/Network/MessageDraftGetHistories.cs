/*
 * Requests one page of draft history. SendContent sends only the page number.
 * CallbackNetworkContent reads max_page, count_per_page and the history rows, converting each
 * played_at into a DateTime. Nothing is assigned to the public properties until every part has
 * parsed, so a failed response leaves them as they were.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Draft 履歴取得
  /// </summary>
  public class MessageDraftGetHistories : Message
  {
    public MessageDraftGetHistories(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DraftGetHistories, callback, callbackError) { }

    public int Page { get; set; }
    public int MaxPage { get; private set; }
    public int CountPerPage { get; private set; }
    public List<DraftHistoryData> DraftHistories { get; private set; }

    /// <summary>
    /// Send用のパラメータをセットする
    /// Bodyを使う場合はオーバーライド必要
    /// </summary>
    protected override bool SendContent(
      ref string url,
      ref IDictionary data)

    {
      url = GetUrlWithBaseParam(Command);

      // Values go through the non-generic IDictionary indexer, which accepts only int here; any
      // other value type would throw at run time.
      data = new Dictionary<string, int>();
      data["page"] = Page;

      return true;
    }

    protected override bool CallbackNetworkContent(
      bool success,
      IDictionary data,
      StatusCode statusCode)

    {
      if (!success)
        return false;

      int maxpageTmp;
      if (!GetData(data, "max_page", out maxpageTmp))
        return false;
      int countPerPageTmp;
      if (!GetData(data, "count_per_page", out countPerPageTmp))
        return false;
      List<object> list;
      if (!GetData(data, "draft_histories", out list))
        return false;

      var draftHistories = new List<DraftHistoryData>();
      foreach (var item in list)
      {
        var row = item as IDictionary;

        if (row == null)
        {
          Debug.LogWarning("wrong DraftPlayerHistoryData");
          return false;
        }

        DraftHistoryData h;
        if (!JsonHelper.FromJson<DraftHistoryData>(row, out h))
          return false;
        h.played_at_time = Utility.ToDateTime(h.played_at);

        draftHistories.Add(h);
      }

      // Assigned together only after the loop, so a bad row or a missing field never leaves a
      // half-updated page.
      MaxPage = maxpageTmp;
      CountPerPage = countPerPageTmp;
      DraftHistories = draftHistories;

      return true;
    }

    /// <summary>
    /// One history row as mapped by JsonHelper. played_at_time is kept out of JSON by
    /// JsonNonSerialized and filled from played_at after parsing.
    /// </summary>
    [JsonSerializable]
    public class DraftHistoryData
    {
      public int draft_group_id;
      public string name_key;
      public int player_id;
      public int rarity_id;
      public int level;
      public int payment_type;
      public int payment_item_id;
      public int price;
      public long played_at;
      [JsonNonSerialized]
      public DateTime played_at_time;
    }
  }
}
