/*
 * A text table of special quest group names whose rows are keyed by the quest_group_id column.
 */
using System.Collections;

namespace DataBase
{
    public class SpecialQuestGroupNames : TextDataManagerBase<SpecialQuestGroupNames>
    {
        public SpecialQuestGroupNames() : base("special_quest_group_names", 1) {}
        /// <summary>
        /// The id is read from the column named "quest_group_id". If the CSV lacks that column, the
        /// int unboxing in TextData.MakeData throws.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("quest_group_id", csv, line, columnDic, out idnt, out data); }
    }
}
