/*
 * Defines a skill record whose fields are filled from a CSV row by DataBasis.SetupData, and the
 * Skills manager that holds those records.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class SkillData : DataBasis
    {
        /// <summary>
        /// These fields are readonly, so only reflection (SetupData's FieldInfo.SetValue) or the
        /// serialization constructor fills them. Each field name must be a column key, or SetupData
        /// throws.
        /// </summary>
        public readonly int skill_id;
        public readonly string name;
        public readonly int skill_type_id;
        public readonly int level;
        public readonly int range_id;
        public readonly int weight;
        public readonly int inside_shoot;
        public readonly int outside_shoot;
        public readonly int dribble;
        public readonly int pass;
        public readonly int rebound;
        public readonly int block;
        public readonly int steal;
        public readonly int passcut;
        public readonly int stamina;
        public readonly int team_point;
        public readonly int level_up_ratio;
        public readonly int next_skill_id;

        /// <summary>
        /// Outside code cannot create a record with new. Fields stay at 0 or null until they are
        /// filled.
        /// </summary>
        private SkillData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. Field restoration goes to
        /// SerializeHelper.Constructor, the counterpart of DataBasis.GetObjectData.
        /// </summary>
        protected SkillData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class Skills : ManagerBase<Skills, SkillData>
    {
        /// <summary>
        /// The third argument, "skill_id", matches the name of the record's first field.
        /// </summary>
        public Skills() : base("skills", 1, "skill_id")
        {
        }
    }
}
