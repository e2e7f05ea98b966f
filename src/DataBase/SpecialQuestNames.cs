/*
 * A text table of special quest names whose rows are keyed by the quest_id column.
 */
using System.Collections;

namespace DataBase
{
    public class SpecialQuestNames : TextDataManagerBase<SpecialQuestNames>
    {
        public SpecialQuestNames() : base("special_quest_names", 1) {}
        /// <summary>
        /// The id is read from the column named "quest_id". Per-region labels start at column 2.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("quest_id", csv, line, columnDic, out idnt, out data); }
    }
}
