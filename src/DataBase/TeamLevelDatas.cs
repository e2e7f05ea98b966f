/*
 * Defines team level records with the caps and the exp for each level, and the TeamLevels manager
 * that holds them.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class TeamLevelData : DataBasis
    {
        /// <summary>
        /// These fields are readonly and are filled by SetupData reflection. Each field name must
        /// be a column key, and an empty cell leaves 0.
        /// </summary>
        public readonly int team_level_id;
        public readonly int level;
        public readonly int exp;
        public readonly int max_match_point;
        public readonly int max_training_point;
        public readonly int max_player_cnt;
        public readonly int max_friend_cnt;
        public readonly int max_rarity_cnt;

        private TeamLevelData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected TeamLevelData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class TeamLevels : ManagerBase<TeamLevels, TeamLevelData>
    {
        /// <summary>
        /// The third argument, "team_level_id", matches the record's first field name.
        /// </summary>
        public TeamLevels() : base("team_levels", 1, "team_level_id")
        {
        }
    }
}
