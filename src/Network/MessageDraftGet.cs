/*
 * Fetches the draft list together with the user record, the user's item stacks and the IAP point
 * balance. SendContent sets only the URL. CallbackNetworkContent parses drafts, user, item stacks
 * and iap_point in that order, returning false at the first failure. Item stacks pass through
 * DataBase.Items.Instance, while drafts are stored as mapped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Draft 情報取得
  /// </summary>
  public class MessageDraftGet : Message
  {
    public MessageDraftGet(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DraftGet, callback, callbackError) { }

    public List<DraftData> Drafts { get; private set; }
    public UserData User { get; private set; }
    public List<ItemData> UserItemStacks { get; private set; }
    public int IapPoint { get; private set; }

    protected override bool SendContent(
      ref string url,
      ref IDictionary data)
    {
      // No body fields are set; data is left as the caller passed it.
      url = GetUrlWithBaseParam(Command);
      return true;
    }

    protected override bool CallbackNetworkContent(
      bool success,
      IDictionary data,
      StatusCode statusCode)

    {
      if (!success)
        return false;

      // Each property is set once its part parses, so a later failure leaves the earlier ones
      // assigned.
      List<DraftData> draftsTmp;
      if (!GetDraftsFromJson(data, out draftsTmp))
        return false;
      Drafts = draftsTmp;

      UserData userTemp;
      if (!JsonHelper.FromJson<UserData>(data, out userTemp, "user"))
        return false;
      User = userTemp;

      List<ItemData> userItemsTmp;
      if (!GetItemsFromJson(data, out userItemsTmp))
        return false;

      UserItemStacks = userItemsTmp;

      int intTmp;
      if (!GetData(data, "iap_point", out intTmp))
        return false;
      IapPoint = intTmp;

      return true;
    }

    /// <summary>
    /// Gives null on a missing drafts key. On a bad row it returns false with the drafts parsed so
    /// far.
    /// </summary>
    private bool GetDraftsFromJson(IDictionary data, out List<DraftData> drafts)
    {
      List<object> list;
      if (!GetData(data, "drafts", out list))
      {
        drafts = null;
        return false;
      }

      drafts = new List<DraftData>();
      foreach (var item in list)
      {
        var row = item as IDictionary;

        if (row == null)
        {
          Debug.LogWarning("wrong DraftData");
          return false;
        }

        DraftData i;
        if (!JsonHelper.FromJson<DraftData>(row, out i))
          return false;

        drafts.Add(i);
        Debug.Log("MessageDraftGet Drafts=" + i);
      };

      return true;
    }

    /// <summary>
    /// A missing key gives null; a bad row returns false with items partly filled.
    /// </summary>
    private bool GetItemsFromJson(IDictionary data, out List<ItemData> items)
    {
      List<object> list;
      if (!GetData(data, "user_item_stacks", out list))
      {
        items = null;
        return false;
      }

      items = new List<ItemData>();
      foreach (var item in list)
      {
        var row = item as IDictionary;

        if (row == null)
        {
          Debug.LogWarning("wrong ItemData");
          return false;
        }

        ItemData i;
        if (!JsonHelper.FromJson<ItemData>(row, out i))
          return false;

        // Passed by ref, so the changes made by SetItemData are what the list keeps.
        DataBase.Items.Instance.SetItemData(ref i);

        items.Add(i);
        Debug.Log("MessageDraftGet Items=" + i);
      };

      return true;
    }
  }
}
