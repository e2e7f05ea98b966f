/*
 * Defines special quest award records and a manager method that collects the award rows belonging
 * to one special quest.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DataBase
{
    [System.Serializable]
    public class SpecialQuestAwardsData : DataBasis
    {
        /// <summary>
        /// These fields are readonly and are filled by SetupData reflection. Each field name must
        /// be a column key.
        /// </summary>
        public readonly int special_quest_award_id;
        public readonly int special_quest_id;
        public readonly int player_id;
        public readonly int item_id;
        public readonly int cnt;
        public readonly int drop_rate;
        public readonly int clear_drop_rate;

        private SpecialQuestAwardsData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected SpecialQuestAwardsData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class SpecialQuestAwards : ManagerBase<SpecialQuestAwards, SpecialQuestAwardsData>
    {
        public SpecialQuestAwards() : base("special_quest_awards", 1, "special_quest_award_id")
        {
        }

        // 初回報酬の判別を行う
        public static List<SpecialQuestAwardsData> GetFirstAwardDataList(int _questId)
        {
            // The method collects every record whose special_quest_id equals _questId, in AllData
            // order. The result can hold several rows. No match returns an empty list, never null.
            List<SpecialQuestAwardsData> awardList = new List<SpecialQuestAwardsData>();

            foreach(SpecialQuestAwardsData data in AllData)
            {
                if(data.special_quest_id == _questId)
                {
                    awardList.Add(data);
                }
            }

            return awardList;
        }
    }
}
