/*
 * A text table of shop item summaries whose rows are keyed by the shop_item_id column.
 */
using System.Collections;

namespace DataBase
{
    public class ShopItemSummaries : TextDataManagerBase<ShopItemSummaries>
    {
        public ShopItemSummaries() : base("shop_item_summaries", 1) {}
        /// <summary>
        /// The id column is "shop_item_id". All three shop text tables share this id column.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("shop_item_id", csv, line, columnDic, out idnt, out data); }
    }
}
