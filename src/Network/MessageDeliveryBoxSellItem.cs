/*
 * Sells the given delivery-box items and reads back the delivery-box item rows, the team point
 * value and the user record. SendContent sends the id list. CallbackNetworkContent parses the
 * items first, then team_point, then user, and stops at the first failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// Delivery Box Item 売却
  /// </summary>
  public class MessageDeliveryBoxSellItem : Message
  {
    public MessageDeliveryBoxSellItem(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.DeliveryBoxSellItem, callback, callbackError) { }

    public List<int> UserDeliveryBoxItemIds { get; set; }

    public List<DeliveryBoxItemData> UserDeliveryBoxItems { get; private set; }
    public int TeamPoint { get; private set; }
    public UserData User { get; private set; }

    protected override bool SendContent(
      ref string url,
      ref IDictionary data)
    {
      url = GetUrlWithBaseParam(Command);
      data = new Dictionary<string, object>();
      // A null list is stored in the body as null.
      data["user_delivery_box_item_ids"] = UserDeliveryBoxItemIds;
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
      List<DeliveryBoxItemData> itemsTmp;
      if (!GetUserDeliveryBoxItemsFromJson(data, out itemsTmp))
        return false;
      UserDeliveryBoxItems = itemsTmp;

      int intTmp;
      if (!GetData(data, "team_point", out intTmp))
        return false;
      TeamPoint = intTmp;
      Debug.Log("MessageDeliveryBoxSellItem TeamPoint=" + TeamPoint);

      UserData userTemp;
      if (!JsonHelper.FromJson<UserData>(data, out userTemp, "user"))
        return false;
      User = userTemp;
      Debug.Log("MessageDeliveryBoxSellItem User=" + User);

      return true;
    }

    /// <summary>
    /// A missing key gives a null list. A bad row returns false with the rows parsed so far in
    /// items.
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

        // Passed by ref, so the changes made by SetDeliveryBoxItemData are what the list keeps.
        DataBase.Items.Instance.SetDeliveryBoxItemData(ref i);

        items.Add(i);
        Debug.Log("MessageDeliveryBoxSellItem DeliveryBoxItems=" + i);
      };

      return true;
    }
  }
}
