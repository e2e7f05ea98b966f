/*
 * Defines a special match record filled from a CSV row by DataBasis.SetupData, and the
 * SpecialMatches manager that holds the records.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class SpecialMatchData : DataBasis
    {
        /// <summary>
        /// These public fields are not readonly, so code holding a record can change them.
        /// SetupData fills them by reflection all the same.
        /// </summary>
        public int special_match_id;
        public int special_match_group_id;
        public int unlock_id;
        public int sequence;
        public int next_special_match_id;
        public int special_match_team_id;
        public int match_point_cost;
        public int win_player_exp;
        public int lose_player_exp;
        public int win_user_exp;
        public int lose_user_exp;
        public int win_team_point;
        public int win;
        public int lose;
        /// <summary>
        /// This is the only string field. An empty CSV cell leaves it null rather than an empty
        /// string.
        /// </summary>
        public string logo_id;
        public int stadium_id;
        public int stadium_home_and_away_flg;
        public int uniform_home_and_away_flg;
        public int stadium_scroll_id;
        public int ball_id;
        public int event_scene_id;
        public int skill_flg;

        private SpecialMatchData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected SpecialMatchData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class SpecialMatches : ManagerBase<SpecialMatches, SpecialMatchData>
    {
        /// <summary>
        /// The third argument, "special_match_id", matches the record's first field name.
        /// </summary>
        public SpecialMatches() : base("special_matches", 1, "special_match_id")
        {
        }
    }
}
