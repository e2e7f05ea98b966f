/*
 * One row of the shop purchase history list. The list passes a HistoryData to setUpListData, and
 * the row fills the sibling ItemWindow plus its own price, date and payment icon. Rows alternate
 * background sprites by itemDataIndex. Start, Update and OnDestroy hand the row's lifecycle to the
 * base list object's init, visibility check and kill.
 */
using UnityEngine;

namespace Shop {
	[RequireComponent(typeof(ItemWindow))]
	public class BuyHistoryInfo : CListBaseObj {
		#region member
				
		//--------------------
		// UI
		//--------------------
		[SerializeField, Header("UI")]
		private UISprite m_Bg;
		[SerializeField]
		private UISprite m_BuyImage;
		[SerializeField]
		private UILabel m_BuyValue;
		[SerializeField]
		private UILabel m_BuyDateTime;
		
		#endregion member
		#region property

		/// <summary>
		/// Looked up on every access; RequireComponent ensures an ItemWindow sits on the same
		/// object.
		/// </summary>
		public ItemWindow ItemIndicator
		{
			get{ return GetComponent<ItemWindow>(); }
		}

		#endregion property
		#region function

		/// <summary>
		/// 開始メソッドです.
		/// </summary>
		private void Start()
		{
			init();
		}
		/// <summary>
		/// 更新メソッドです.
		/// </summary>
		private void Update()
		{
			if( moveCheck() )
			{
				checkVisibilty();
			}
		}
		/// <summary>
		/// 破棄メソッドです.
		/// </summary>
		private void OnDestroy()
		{
			kill();
		}
		/// <summary>
		/// リストに表示されるアイテムの設定を行うメソッドです。
		/// </summary>
		/// <param name="in_listOneData">リストにセットされた一つのオブジェクト</param>
		public override void setUpListData( object in_listOneData )
		{
			// Null input leaves the row exactly as it was.
			if( in_listOneData == null )
			{
				return;
			}
			
			// ダウンキャスト
			HistoryData data = in_listOneData as HistoryData;
			
			// エントリーデータのセット
			ItemIndicator.Setup(data);
			// Only in-app point purchases override the name and description; for example, 1200
			// points reads "1,200 " followed by the localized point text.
			if(data.type == Shop.PurchaseType.InAppPurchaseItem)
			{
				// ゲーム内容貨幣購入リスト用の各種設定
				ItemIndicator.ItemName = string.Format("{0:N0} {1}", data.iap_point, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("SHOP_BUTTON_CTPOINT"));
				ItemIndicator.ItemDescription = DataBase.ShopIapPointSummaries.Change(data.shop_item_id);
			}
			m_BuyDateTime.text = data.created_date;

			// The icon is switched on first because only the real-money case hides it; the other
			// cases show a coin or point sprite beside the price.
			m_BuyImage.gameObject.SetActive(true);
			switch(data.payment_type)
			{
			case PaymentType.RealMoney:
				m_BuyImage.gameObject.SetActive(false);
				m_BuyValue.text = string.Format("{0}{1}", DataBase.TextDataManagerBase<DataBase.TextResources>.Change("NX_DOLLAR_SIGN"), data.price);
				break;
			case PaymentType.InAppPurchasePoint:
				m_BuyImage.spriteName = "Icon_CTcoin";
				m_BuyValue.text = data.price;
				break;
			case PaymentType.InGamePoint:
				m_BuyImage.spriteName = "Icon_Tpoint";
				m_BuyValue.text = data.price;
				break;
			}
			
			// 背景の設定
			if ( itemDataIndex % 2 == 0 )
			{
				// Backgrounds alternate by list index: even indexes such as 0 and 2 use this
				// sprite, and odd ones use the other.
				m_Bg.spriteName = "Table_bg01";
			}
			else
			{
				m_Bg.spriteName = "Table_bg02";
			}
		}

		#endregion function
	}
}
