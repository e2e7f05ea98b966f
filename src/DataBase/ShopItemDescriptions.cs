/*
 * A text table of shop item descriptions whose rows are keyed by the shop_item_id column.
 */
using System.Collections;

namespace DataBase
{
    public class ShopItemDescriptions : TextDataManagerBase<ShopItemDescriptions>
    {
        public ShopItemDescriptions() : base("shop_item_descriptions", 1) {}
        /// <summary>
        /// The id column is "shop_item_id". Region labels come from column 2 onward, as
        /// TextData.MakeData reads them.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("shop_item_id", csv, line, columnDic, out idnt, out data); }
    }
}
