/*
 * A text table of shop item names whose rows are keyed by the shop_item_id column.
 */
using System.Collections;

namespace DataBase
{
    public class ShopItemNames : TextDataManagerBase<ShopItemNames>
    {
        public ShopItemNames() : base("shop_item_names", 1) {}
        /// <summary>
        /// The id is read from "shop_item_id". Each row becomes a TextData holding one label per
        /// region column.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("shop_item_id", csv, line, columnDic, out idnt, out data); }
    }
}
