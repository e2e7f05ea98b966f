/*
 * Defines special quest records and a manager with two lookups by group: GetQuestsData returns all
 * quests of a group, and GetFirstQuestsData returns the first one met in AllData order.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DataBase
{
    [System.Serializable]
    public class SpecialQuestsData : DataBasis
    {
        /// <summary>
        /// These fields are readonly and are set only through reflection in SetupData or the
        /// serialization constructor. Each field name must match a column.
        /// </summary>
        public readonly int special_quest_id;
        public readonly int special_quest_group_id;
        public readonly int unlock_id;
        public readonly int next_special_quest_id;
        public readonly int special_quest_team_id;
        public readonly int match_point_cost;
        public readonly int win_player_exp;
        public readonly int lose_player_exp;
        public readonly int win_user_exp;
        public readonly int lose_user_exp;
        public readonly int win_team_point;
        public readonly int win;
        public readonly int lose;
        /// <summary>
        /// An empty cell leaves this field null, because SetupData skips empty sources.
        /// </summary>
        public readonly string logo_id;
        public readonly int difficulty;
        public readonly int stadium_id;
        public readonly int stadium_home_and_away_flg;
        public readonly int uniform_home_and_away_flg;
        public readonly int stadium_scroll_id;
        public readonly int ball_id;
        public readonly int event_scene_id;
        public readonly int skill_flg;

        private SpecialQuestsData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected SpecialQuestsData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class SpecialQuests : ManagerBase<SpecialQuests, SpecialQuestsData>
    {
        public SpecialQuests() : base("special_quests", 1, "special_quest_id")
        {
        }

        /// <summary>
        /// The method keeps every record whose special_quest_group_id matches, in AllData order. No
        /// match returns an empty list.
        /// </summary>
        public static List<SpecialQuestsData> GetQuestsData(int _groupId)
        {
            List<SpecialQuestsData> questList = new List<SpecialQuestsData>();

            foreach(SpecialQuestsData data in AllData)
            {
                if(data.special_quest_group_id == _groupId)
                {
                    questList.Add(data);
                }
            }

            return questList;
        }

        // 初回クエストを取得する
        public static SpecialQuestsData GetFirstQuestsData(int _groupId)
        {
            // The method stays null when no record matches, so callers must check for null.
            SpecialQuestsData questData = null;

            foreach(SpecialQuestsData data in AllData)
            {
                // The scan stops at the first match, so "first" means first in AllData enumeration
                // order, not by sequence or id. For example, if group 5 yields quests 52 then 51,
                // the result is quest 52.
                if(data.special_quest_group_id == _groupId)
                {
                    questData = data;
                    break;
                }
            }

            return questData;
        }
    }
}
