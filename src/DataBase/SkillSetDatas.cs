/*
 * Defines records that place a skill_id in a group, and a manager that collects a group's skill
 * ids.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DataBase
{
    [System.Serializable]
    public class SkillSetData : DataBasis
    {
        public readonly int skill_set_id;
        public readonly int group_id;
        public readonly int skill_id;

        private SkillSetData()
        {
        }

        protected SkillSetData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class SkillSets : ManagerBase<SkillSets, SkillSetData>
    {
        public SkillSets() : base("skill_sets", 1, "skill_set_id")
        {
        }

        /// <summary>
        /// Scans every record in AllData order and keeps the skill_id of each record whose group_id
        /// matches. Duplicates are kept. No match returns an empty list, not null. For example,
        /// records (group 3, skill 10) and (group 3, skill 12) give [10, 12].
        /// </summary>
        public static List<int> GetSkillSet(int _skillGroupId)
        {
            List<int> retList = new List<int>();
            foreach (SkillSetData skillData in AllData)
            {
                if (skillData.group_id == _skillGroupId)
                {
                    retList.Add(skillData.skill_id);
                }
            }
            return retList;
        }
    }

}
