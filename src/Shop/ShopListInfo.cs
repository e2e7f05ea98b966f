/*
 * Drives one row of the shop grid: it takes an ItemListData, passes it to the sibling ItemWindow,
 * and sets the price labels, currency icon, owned-count label, campaign group and an alternating
 * background. UpdateItemCnt reads the owned count again from GameStateManager and picks its source
 * from m_ItemId and m_PaymentType, so those must already be set. Taps are forwarded through
 * callBack with the row's itemDataIndex.
 */
using UnityEngine;
using Network;

namespace Shop
{
	/// <summary>
	/// 画面に設置しているCGridControllerにアタッチしている各リストコンポーネントのクラスを継承する
	/// CListMonoBase型を使用して汎用性を向上する為のサンプル
	/// </summary>
	[RequireComponent(typeof(ItemWindow))]
	public class ShopListInfo : CListBaseObj
	{
		public int m_ItemId;

		public UISprite		m_Bg;
		public UILabel		m_Count;
		public PaymentType	m_PaymentType = PaymentType.Unknown;

		public UILabel	m_PriceValueLabel;
		public UILabel	m_PriceCampaignValueLabel;  // キャンペーン価格.
		public UISprite	m_PriceIcon;

		[Tooltip("キャンペーンが有効な時だけ表示するオブジェクトを指定します。")]
		public GameObject m_campaignGroup;

		///=====================================----
		/// 公開メソッド.
		///=====================================----
		public ItemWindow ItemIndicator { get { return GetComponent<ItemWindow>(); } }

		public delegate void ButtonCallBack(int _index);
		public ButtonCallBack callBack;



        /// <summary>
        /// m_Count Property is missing in IAP Shop
        /// Add this POSS  Label on Prefab and MonoBehavior
        /// so that this Shop can work .
        /// </summary>
        [SerializeField]
        public UILabel poss;

		// 起動
		void Start()
		{
			init();
		}

		void Update()
		{
			if (moveCheck())
			{
				checkVisibilty();
			}
		}

		void OnDestroy()
		{
			kill();
		}

		//========================================
		// リスト項目情報の設定
		//========================================
		public override void setUpListData(object in_listOneData)
		{
			if (in_listOneData == null)
				return;

			ItemListData data = in_listOneData as ItemListData;

			// These two fields must be set before UpdateItemCnt runs, because it chooses where to
			// read the count from based on them.
			m_ItemId = data.itemId;
			m_PaymentType = data.payment_type;

			ItemIndicator.Setup(data);
			UpdateItemCnt();

			// Both are shown first so that only the RealMoney case hides them; a payment type
			// outside the three cases leaves the price texts from any earlier setup.
			m_PriceIcon.gameObject.SetActive(true);
			m_Count.gameObject.SetActive(true);
			switch (data.payment_type)
			{
				case PaymentType.RealMoney:
					{
						m_PriceIcon.gameObject.SetActive(false);

						m_PriceValueLabel.text = data.stringPrice;
						m_PriceCampaignValueLabel.text = data.campaignPrice.ToString("N0");
						m_Count.gameObject.SetActive(false);


                        // Count: initialized but not used , no associated UILabel text
                        if (null != poss)
                            poss.gameObject.SetActive(false);
					}
					break;
				case PaymentType.InAppPurchasePoint:
					{
						m_PriceIcon.spriteName = "Icon_CTcoin";
						m_PriceValueLabel.text = data.stringPrice;
						m_PriceCampaignValueLabel.text = data.campaignPrice.ToString("N0");
						m_Count.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_POSSESSION_NUMBER");
					}
					break;
				case PaymentType.InGamePoint:
					{
						m_PriceIcon.spriteName = "Icon_Tpoint";
						m_PriceValueLabel.text = data.stringPrice;
						m_PriceCampaignValueLabel.text = data.campaignPrice.ToString("N0");
						m_Count.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_POSSESSION_NUMBER");
					}
					break;
			}
			m_campaignGroup.SetActive(data.IsCampaign);

			// Item 501 replaces the count label text and the count set above with the player's
			// maximum player capacity.
			if (m_ItemId == 501)
			{
				UserData user = Singleton<GameStateManager>.Instance.User.Value;
				m_Count.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYERS_FULL_MOMENT");
				ItemIndicator.PosessionCount = user.MaxPlayerCnt;
			}

			// 背景のスプライトを設定
			if (0 == itemDataIndex % 2)
			{
				m_Bg.spriteName = "Table_bg01";
				m_Bg.GetComponent<UIButton>().normalSprite = "Table_bg01";
			}
			else
			{
				m_Bg.spriteName = "Table_bg02";
				m_Bg.GetComponent<UIButton>().normalSprite = "Table_bg02";
			}
		}

		//========================================
		// アイテムの現在所持数を更新する
		//========================================
		public void UpdateItemCnt()
		{
			int itemCount = 0;

			// Sources are checked in order: the point balance for point-priced rows, then the
			// maximum player capacity for item 501, then the first stack whose item_id matches; a
			// row with no matching stack shows 0.
			if (m_PaymentType == PaymentType.InAppPurchasePoint)
			{
				// CTコイン
				itemCount = Singleton<GameStateManager>.Instance.IapPoint;
			}
			else if (m_ItemId == 501)
			{
				// プレイヤーキャパシティ増加アイテムの場合は、プレイヤーキャパシティを取得
				UserData user = Singleton<GameStateManager>.Instance.User.Value;
				itemCount = user.MaxPlayerCnt;
			}
			else
			{
				// 通常のアイテム
				foreach (ItemData itemData in Singleton<GameStateManager>.Instance.UserItemStacks.Value)
				{
					if (itemData.item_id == m_ItemId)
					{
						itemCount = itemData.cnt;
						break;
					}
				}
			}

			ItemIndicator.PosessionCount = itemCount;
		}

		public void OnListButton()
		{
			if (callBack != null)
			{
				// The row index is passed, not the item id, so the receiver must map it back to
				// its own list.
				callBack(itemDataIndex);
			}
		}

		public void Log()
		{
			Debug.Log("itemDataIndex = " + itemDataIndex + "\nm_PaymentType = " + m_PaymentType + "\nm_CountValue= " + ItemIndicator.PosessionCount);
		}
	}
}
