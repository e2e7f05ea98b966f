/*
 * A text table of tactics descriptions whose rows are keyed by the tactics_id column.
 */
using System.Collections;

namespace DataBase
{
    public class TacticsDescriptions : TextDataManagerBase<TacticsDescriptions>
    {
        public TacticsDescriptions() : base("tactics_descriptions", 1) {}
        /// <summary>
        /// The id column is "tactics_id". TacticsNames reads the same column.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("tactics_id", csv, line, columnDic, out idnt, out data); }
    }
}
