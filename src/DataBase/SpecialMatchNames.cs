/*
 * A text table of special match names whose rows are keyed by the special_match_id column.
 */
using System.Collections;

namespace DataBase
{
    public class SpecialMatchNames : TextDataManagerBase<SpecialMatchNames>
    {
        public SpecialMatchNames() : base("special_match_names", 1) {}
        /// <summary>
        /// The id is read from "special_match_id", the same name as SpecialMatchData's id field.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("special_match_id", csv, line, columnDic, out idnt, out data); }
    }
}
