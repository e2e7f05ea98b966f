/*
 * Receives the given delivery-box items and reads back the delivery-box item rows, the user's item
 * stacks, the user record and the IAP point balance. SendContent sends the id list.
 * CallbackNetworkContent parses the four response parts in that order, using two private list
 * helpers, JsonHelper and GetData. Every parsed item passes through DataBase.Items.Instance before
 * it is stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Delivery Box Item 受取
  /// </summary>
  public class MessageDeliveryBoxReceiveItem : Message
  {
    public MessageDeliveryBoxReceiveItem(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DeliveryBoxReceiveItem, callback, callbackError) { }

    /// <summary>
    /// Placed in the request unchanged; a null list is stored in the body as null.
    /// </summary>
    public List<int> UserDeliveryBoxItemIds { get; set; }

    public List<DeliveryBoxItemData> UserDeliveryBoxItems { get; private set; }
    public List<ItemData> UserItemStacks { get; private set; }
    public UserData User { get; private set; }
    public int IapPoint { get; private set; }

    protected override bool SendContent(
      ref string url,
      ref IDictionary data)
    {
      url = GetUrlWithBaseParam(Command);
      data = new Dictionary<string, object>();
      data["user_delivery_box_item_ids"] = UserDeliveryBoxItemIds;
      return true;
    }

    protected override bool CallbackNetworkContent(
      bool success,
      IDictionary data,
      StatusCode statusCode)

    {
      // Each part is assigned as soon as it parses, so a failure in a later part returns false and
      // leaves the earlier properties set.
      if (!success)
        return false;

      List<DeliveryBoxItemData> itemsTmp;
      if (!GetUserDeliveryBoxItemsFromJson(data, out itemsTmp))
        return false;
      UserDeliveryBoxItems = itemsTmp;

      List<ItemData> userItemsTmp;
      if (!GetUserItemStacksFromJson(data, out userItemsTmp))
        return false;
      UserItemStacks = userItemsTmp;

      UserData userTemp;
      if (!JsonHelper.FromJson<UserData>(data, out userTemp, "user"))
        return false;
      User = userTemp;
      Debug.Log("MessageDeliveryBoxReceiveItem User=" + User);

      int intTmp;
      if (!GetData(data, "iap_point", out intTmp))
        return false;
      IapPoint = intTmp;

      return true;
    }

    /// <summary>
    /// If the key is missing, items is null. If a row is bad, the method returns false with items
    /// holding the rows parsed so far.
    /// </summary>
    private bool GetUserDeliveryBoxItemsFromJson(IDictionary data, out List<DeliveryBoxItemData> items)
    {
      List<object> list;
      if (!GetData(data, "user_delivery_box_items", out list))
      {
        items = null;
        return false;
      }

      items = new List<DeliveryBoxItemData>();
      foreach (var item in list)
      {
        var row = item as IDictionary;

        if (row == null)
        {
          Debug.LogWarning("wrong DeliveryBoxItemData");
          return false;
        }

        DeliveryBoxItemData i;
        if (!JsonHelper.FromJson<DeliveryBoxItemData>(row, out i))
          return false;

        // Passed by ref, so whatever SetDeliveryBoxItemData changes on i is what goes into the
        // list.
        DataBase.Items.Instance.SetDeliveryBoxItemData(ref i);

        items.Add(i);
        Debug.Log("MessageDeliveryBoxReceiveItem DeliveryBoxItems=" + i);
      };

      return true;
    }

    private bool GetUserItemStacksFromJson(IDictionary data, out List<ItemData> items)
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

        // Same ref pattern as the delivery-box items, using SetItemData for the stack entries.
        DataBase.Items.Instance.SetItemData(ref i);

        items.Add(i);
        Debug.Log("MessageDeliveryBoxReceiveItem Items=" + i);
      };

      return true;
    }
  }
}
