/*
 * A text table of skill names whose rows are keyed by the skill_id column.
 */
using System.Collections;

namespace DataBase
{
    public class SkillNames : TextDataManagerBase<SkillNames>
    {
        public SkillNames() : base("skill_names", 1) {}
        /// <summary>
        /// The id is read from the "skill_id" column, which is the same name as SkillData's id
        /// field.
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("skill_id", csv, line, columnDic, out idnt, out data); }
    }
}
