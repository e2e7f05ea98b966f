/*
 * Turns two kinds of server shop records, in-app point packs and purchasable items, into one row
 * model that the shop list displays. Each constructor sets the purchase type, copies ids and
 * prices, and looks up localized summary and description texts keyed by the record id. It also
 * fills display fields for the item id, owned count and campaign price. The price is kept both as
 * an int and as a string ready to show.
 */
using UnityEngine;
using Network;

namespace Shop
{
    public class ItemListData
    {
        //-----------------------------
        // データ管理用
        //-----------------------------
        public readonly PurchaseType type;

        //-----------------------------
        // サーバーパルメータ
        //-----------------------------
        public int id;           // IPhoneIAPPointResult, IAndroidIAPPointResult
        public int sequence;     // IPhoneIAPPointResult, IAndroidIAPPointResult
        public string product_id;// IPhoneIAPPointResult, IAndroidIAPPointResult
        public string icon_id;         // IPhoneIAPPointResult, IAndroidIAPPointResult, ShopItemData
        public string name;      // IPhoneIAPPointResult, IAndroidIAPPointResult, ShopItemData
        public string summary;   // IPhoneIAPPointResult,
        public string description;     // IPhoneIAPPointResult

        //-----------------------------
        // ShopItemData
        //-----------------------------
        public PaymentType payment_type;
        public int intPrice;        // 数量が不明確になる為に、int , stringそれぞれで設定する用
        public string stringPrice;  // 数量が不明確になる為に、int , stringそれぞれで設定する用

        //-----------------------------
        // 表示用パルメータ
        //-----------------------------
        public int itemId;
        public int possessionNum;
        public int campaignPrice;


        // アイテムをショップで表示する用に生成する
        public ItemListData(ShopIapPointData _data)
        {
            // Point packs are always priced in real money, carry no item id, and show the player's
            // current point balance as their owned count; a campaignPrice of 0 makes IsCampaign
            // false.
            type = PurchaseType.InAppPurchaseItem;

            id = _data.shop_iap_point_id;
            sequence = _data.sequence;
            product_id = _data.product_id;
            icon_id = _data.icon;
            name = _data.name;
            summary = DataBase.TextDataManagerBase<DataBase.ShopIapPointSummaries>.Change(_data.shop_iap_point_id);
            description = DataBase.TextDataManagerBase<DataBase.ShopIapPointDescriptions>.Change(_data.shop_iap_point_id);

            payment_type = PaymentType.RealMoney;
            intPrice = (int)_data.iap_point_price;
            // The display string is the server's own price text, not one built from intPrice.
            stringPrice = _data.price;

            itemId = 0;
            possessionNum = Singleton<GameStateManager>.Instance.IapPoint;
            campaignPrice = 0;
        }

        public ItemListData(ShopItemData _data)
        {
            type = PurchaseType.ConsumableItem;

            id = _data.shop_item_id;
            sequence = _data.sequence;
            icon_id = _data.icon;
            name = DataBase.TextDataManagerBase<DataBase.ShopItemNames>.Change(_data.shop_item_id);
            summary = DataBase.TextDataManagerBase<DataBase.ShopItemSummaries>.Change(_data.shop_item_id);
            description = DataBase.TextDataManagerBase<DataBase.ShopItemDescriptions>.Change(_data.shop_item_id);

            payment_type = (PaymentType)_data.payment_type;
            intPrice = _data.price;
            // N0 adds group separators and drops decimals, so 12000 shows as 12,000 under an
            // English culture.
            stringPrice = _data.price.ToString("N0");

            itemId = 1;
            possessionNum = 1;
            campaignPrice = _data.campaign_price;

            // Each content entry overwrites both fields, so the last entry wins; with no contents,
            // itemId and possessionNum keep their defaults of 1 and 1.
            foreach (ShopItemData.Content content in _data.shop_item_contents)
            {
                itemId = content.item_id;
                possessionNum = content.cnt;
            }
        }


        /// <summary>
        /// Any nonzero campaign price counts as a campaign, including a negative one.
        /// </summary>
        public bool IsCampaign { get { return campaignPrice != 0; } }
    }
}   // Shop
