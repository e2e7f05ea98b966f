/*
 * Purchase-history screen modes, filter kinds and view kinds; each view maps filters to text
 * resource keys through attributes.
 */
using UnityEngine;

namespace Shop
{
    public enum HistoryMode
    {
        HistoryTop,	    // 購入履歴
        Select,			// 購入履歴（セレクト）
    }
    public enum HistorySelectType
    {
        All,			// 全て
        Money,			// お金
        CTPoint,		// 商店ポイント
        TeamPoint,		// チームポイント

    }
    public enum HistoryViewType
    {
        None   = -1,			

        /// <summary>
        /// Only All and Money get a key; CTPoint and TeamPoint have none on either view.
        /// </summary>
        [TextResourceKeyAttribute(HistorySelectType.All, "SHOP_HISTORY_SUBJECT_ITEM")]
        [TextResourceKeyAttribute(HistorySelectType.Money, "SHOP_BUTTON_ITEM")]
        ConsumableItems = 0,			// 消費アイテム

        [TextResourceKeyAttribute(HistorySelectType.All, "SHOP_HISTORY_SUBJECT_CTPOINT")]
        [TextResourceKeyAttribute(HistorySelectType.Money, "SHOP_BUTTON_CTPOINT")]
        InAppPurchaseItems,		// アプリ内課金アイテム 

        /// <summary>
        /// Max is 2, the count of real views, and None at -1 lies outside that range.
        /// </summary>
        Max,			        
    }
}
