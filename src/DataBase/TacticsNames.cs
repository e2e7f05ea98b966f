/*
 * A text table of tactics names whose rows are keyed by the tactics_id column.
 */
using System.Collections;

namespace DataBase
{
    public class TacticsNames : TextDataManagerBase<TacticsNames>
    {
        public TacticsNames() : base("tactics_names", 1) {}
        /// <summary>
        /// The id is read from "tactics_id", the same name as TacticData's id field.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("tactics_id", csv, line, columnDic, out idnt, out data); }
    }
}
