/*
 * A text table of special login bonus titles whose rows are keyed by the special_login_bonus_id
 * column.
 */
using System.Collections;

namespace DataBase
{
    public class SpecialLoginBonusTitles : TextDataManagerBase<SpecialLoginBonusTitles>
    {
        public SpecialLoginBonusTitles() : base("special_login_bonus_titles", 1) {}
        /// <summary>
        /// The id is read from "special_login_bonus_id". Per-region labels come from column 2
        /// onward.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("special_login_bonus_id", csv, line, columnDic, out idnt, out data); }
    }
}
