/*
 * Shop tabs, payment and purchase kinds, plus a value record describing one shop item for display.
 */
using UnityEngine;

namespace Shop
{
    public enum ShopType
    {
        Ct,
        Item,
        Player,
        History,
    }

    public enum PaymentType
    {
        /// <summary>
        /// Unknown is -1, so a zeroed ShopItemDetailData reports RealMoney, not Unknown.
        /// </summary>
        Unknown = -1,
        RealMoney = 0,
        InAppPurchasePoint,
        InGamePoint,
        Item,
    }

    public enum PurchaseType
    {
        None,					//未選択
        InAppPurchaseItem,		//超転ポイント
        ConsumableItem,			//アイテム
    }

    public struct ShopItemDetailData
    {
        public int shopItemId;
        public int itemId;
        public string itemImagePath;
        public string itemName;
        public string itemInfo;
        public int possessionNum;
        public string itemCenterInfo;
        public PaymentType paymentType;
        /// <summary>
        /// price is text while campaignPrice is an int, so comparing the two needs a parse.
        /// </summary>
        public string price;
        public int campaignPrice;
    }
}
