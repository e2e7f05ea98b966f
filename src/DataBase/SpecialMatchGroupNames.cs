/*
 * A text table of special match group names whose rows are keyed by the special_match_group_id
 * column.
 */
using System.Collections;

namespace DataBase
{
    public class SpecialMatchGroupNames : TextDataManagerBase<SpecialMatchGroupNames>
    {
        public SpecialMatchGroupNames() : base("special_match_group_names", 1) {}
        /// <summary>
        /// The id column is "special_match_group_id". Labels are read per region column from column
        /// 2 onward.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("special_match_group_id", csv, line, columnDic, out idnt, out data); }
    }
}
