/*
 * Defines special quest group award records and a manager method that returns the first award row
 * found for a group.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class SpecialQuestGroupAwardsData : DataBasis
    {
        /// <summary>
        /// These fields are readonly and are filled by SetupData reflection. Each field name must
        /// be a column key.
        /// </summary>
        public readonly int special_quest_group_award_id;
        public readonly int special_quest_group_id;
        public readonly int player_id;
        public readonly int item_id;
        public readonly int cnt;

        private SpecialQuestGroupAwardsData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected SpecialQuestGroupAwardsData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class SpecialQuestGroupAwards : ManagerBase<SpecialQuestGroupAwards, SpecialQuestGroupAwardsData>
    {
        public SpecialQuestGroupAwards() : base("special_quest_group_awards", 1, "special_quest_group_award_id")
        {
        }

        // 初回報酬の判別を行う
        public static SpecialQuestGroupAwardsData GetFirstAwardData(int _groupId)
        {
            // The result stays null when no record has the group id.
            SpecialQuestGroupAwardsData groupData = null;

            foreach(SpecialQuestGroupAwardsData data in AllData)
            {
                // The scan returns the earliest matching record in AllData order and stops there,
                // so any later rows for the same group are not returned by this method.
                if(data.special_quest_group_id == _groupId)
                {
                    groupData = data;
                    break;
                }
            }

            return groupData;
        }
    }
}
