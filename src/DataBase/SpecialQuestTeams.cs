/*
 * Defines the roster record for a special quest team and its manager. Each record is filled from
 * one CSV row by DataBasis.SetupData.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class SpecialQuestTeamsData : DataBasis
    {
        /// <summary>
        /// There are five starter slots and five bench slots, and each slot is a player id paired
        /// with a level. Every field name must be a column key, or SetupData throws. Empty cells
        /// stay 0.
        /// </summary>
        public readonly int special_quest_team_id;
        public readonly int original_team_id;
        public readonly int tactics_id;
        public readonly int player_id1;
        public readonly int player_id1_level;
        public readonly int player_id2;
        public readonly int player_id2_level;
        public readonly int player_id3;
        public readonly int player_id3_level;
        public readonly int player_id4;
        public readonly int player_id4_level;
        public readonly int player_id5;
        public readonly int player_id5_level;
        public readonly int player_id_bench1;
        public readonly int player_id_bench1_level;
        public readonly int player_id_bench2;
        public readonly int player_id_bench2_level;
        public readonly int player_id_bench3;
        public readonly int player_id_bench3_level;
        public readonly int player_id_bench4;
        public readonly int player_id_bench4_level;
        public readonly int player_id_bench5;
        public readonly int player_id_bench5_level;

        /// <summary>
        /// Outside code cannot create a record with new. Fields stay at 0 until they are filled.
        /// </summary>
        private SpecialQuestTeamsData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores all 23 fields.
        /// </summary>
        protected SpecialQuestTeamsData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class SpecialQuestTeams : ManagerBase<SpecialQuestTeams, SpecialQuestTeamsData>
    {
        /// <summary>
        /// The third argument, "special_quest_team_id", matches the record's first field name.
        /// </summary>
        public SpecialQuestTeams() : base("special_quest_teams", 1, "special_quest_team_id")
        {
        }
    }

}
