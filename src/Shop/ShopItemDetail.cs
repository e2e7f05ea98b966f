/*
 * Shows the purchase confirmation panel for a shop item. SetItemDetail fills the image, name,
 * descriptions, price and owned count from a ShopItemDetailData and adjusts the labels by payment
 * type. The Yes and No buttons run callbacks set by the caller. A TweenPosition is required on the
 * same object and is fetched on first use.
 */
using UnityEngine;
using System;
using Network;
using DataBase;

namespace Shop
{
    [RequireComponent(typeof(TweenPosition))]
    public class ShopItemDetail : MonoBehaviour
    {
        [SerializeField][Header("--- 購入アイテム情報 ---")]
        private UITexture m_ItemImage;
        [SerializeField]
        private UILabel m_ItemName;
        [SerializeField]
        private UILabel m_ItemInfo;
        [SerializeField]
        private UILabel m_PossessionNum;
        [SerializeField]
        private UILabel m_PossessionNumValue;
        [SerializeField]
        private UILabel m_ItemCenterInfo;
        [SerializeField][Header("--- 購入確認 ---")]
        private UISprite m_PriceImage;
        [SerializeField]
        private UILabel m_PriceValue;
        [SerializeField]
        private UILabel m_PriceCampaignValue;
        [SerializeField]
        private GameObject m_CampaignGroup;

        private bool mIsClickButton;

        public Action YesCallback;
        public Action NoCallback;

        private TweenPosition m_tweenPosition;
        /// <summary>
        /// Looked up once and cached; RequireComponent ensures the component exists.
        /// </summary>
        public TweenPosition TweenPosition
        {
            get
            {
                if (this.m_tweenPosition == null)
                {
                    this.m_tweenPosition = GetComponent<TweenPosition>();
                }
                return this.m_tweenPosition;
            }
        }

        void Start()
        {
        
        }
    
        void Update()
        {
        
        }

        public void SetItemDetail(ShopItemDetailData _data)
        {
            // Resets the click guard so a reused panel accepts clicks for the new item.
            mIsClickButton = false;

            var user = GameStateManager.Instance.User.Value;
            
            ItemUtility.UpdateItemIcon(m_ItemImage, _data.itemImagePath);
            m_ItemName.text = _data.itemName;
            m_ItemInfo.text = _data.itemInfo;
            // The owned count is set first; the payment switch and the 501 check below may clear
            // or replace it.
            m_PossessionNumValue.text = UserDataUtility.GetUserItemStack(_data.itemId).ToString();
            // Center text comes from the item descriptions, keyed by shopItemId; the real-money
            // case replaces it with the data's own text.
            m_ItemCenterInfo.text = TextDataManagerBase<ShopItemDescriptions>.Change(_data.shopItemId);

            switch (_data.paymentType)
            {
                // Real money hides the coin icon, blanks both possession labels and uses
                // itemCenterInfo.
                case PaymentType.RealMoney:
                    m_PriceImage.gameObject.SetActive(false);
                    m_PriceValue.text = _data.price;
                    // "N0" formats with group separators and no decimals; for example, 1200
                    // becomes "1,200" in a culture that uses commas.
                    m_PriceCampaignValue.text = _data.campaignPrice.ToString("N0");
                    m_PossessionNum.text = string.Empty;
                    m_PossessionNumValue.text = string.Empty;
                    m_ItemCenterInfo.text = _data.itemCenterInfo;
                    break;
                case PaymentType.InAppPurchasePoint:
                    m_PriceImage.gameObject.SetActive(true);
                    m_PriceImage.spriteName = "Icon_CTcoin";
                    m_PriceValue.text = _data.price;
                    m_PriceCampaignValue.text = _data.campaignPrice.ToString("N0");
                    m_PossessionNum.text = TextDataManager.Change(TextResources.COMMON_POSSESSION_NUMBER);
                    break;
                case PaymentType.InGamePoint:
                    m_PriceImage.gameObject.SetActive(true);
                    m_PriceImage.spriteName = "Icon_Tpoint";
                    m_PriceValue.text = _data.price;
                    m_PriceCampaignValue.text = _data.campaignPrice.ToString("N0");
                    m_PossessionNum.text = TextDataManager.Change(TextResources.COMMON_POSSESSION_NUMBER);
                      break;
                // For any other payment type the price labels keep whatever the previous item set.
                default:
                    break;
            }

            if (this.m_CampaignGroup != null)
            {
                // The campaign group is shown only when campaignPrice is above zero.
                this.m_CampaignGroup.SetActive(0 < _data.campaignPrice);
            }
            //USER_MAX_PLAYERS_NUM追加のドキュンだけは画像ではなく文字載せで対応。
            if (_data.itemId == 501)
            {
                // Item 501 shows the user's MaxPlayerCnt in the possession labels, overriding them
                // even after the real-money case blanked them.
                m_PossessionNum.text = TextDataManager.Change(TextResources.COMMON_PLAYERS_FULL_MOMENT);
                m_PossessionNumValue.text = user.MaxPlayerCnt.ToString();
            }

        }

        public void OnClickYesButton()
        {
            // The flag is set before the callback and cleared after it, so only a click that
            // arrives while the callback is still running is ignored. If the callback throws, the
            // flag stays set.
            if (mIsClickButton)
            {
                return;
            }
            mIsClickButton = true;

            if (this.YesCallback != null)
            {
                this.YesCallback();
            }

            mIsClickButton = false;
        }

        public void OnClickNoButton()
        {
            // Uses the same guard as the Yes button and shares its flag, so neither button
            // responds while the other's callback is running.
            if (mIsClickButton)
            {
                return;
            }
            mIsClickButton = true;

            if (this.NoCallback != null)
            {
                this.NoCallback();
            }

            mIsClickButton = false;
        }
    }
}
