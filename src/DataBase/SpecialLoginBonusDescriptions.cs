/*
 * A text table of special login bonus descriptions whose rows are keyed by the
 * special_login_bonus_id column.
 */
using System.Collections;

namespace DataBase
{
    public class SpecialLoginBonusDescriptions : TextDataManagerBase<SpecialLoginBonusDescriptions>
    {
        public SpecialLoginBonusDescriptions() : base("special_login_bonus_descriptions", 1) {}
        /// <summary>
        /// The id column is "special_login_bonus_id". The titles table reads the same column.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("special_login_bonus_id", csv, line, columnDic, out idnt, out data); }
    }
}
