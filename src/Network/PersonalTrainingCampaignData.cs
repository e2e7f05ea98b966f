/*
 * Training campaign record from JSON, with an experience scale and Int64 start and end times.
 */
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 個別育成キャンペーンデータ
    /// </summary>
    [JsonSerializable]
    public class PersonalTrainingCampaignData
    {
        /// <summary>
        /// 個別育成キャンペーンID
        /// </summary>
        public int personal_training_campaign_id;
        /// <summary>
        /// 経験値倍率 3～
        /// </summary>
        public int scale;
        /// <summary>
        /// キャンペーン開始日時
        /// </summary>
        public System.Int64 start_at;
        /// <summary>
        /// The DateTime form of start_at; it is kept out of JSON and not set by this class.
        /// </summary>
        [JsonNonSerialized]
        public System.DateTime start_at_time;
        /// <summary>
        /// キャンペーン終了日時
        /// </summary>
        public System.Int64 end_at;
        /// <summary>
        /// The same pairing, for end_at.
        /// </summary>
        [JsonNonSerialized]
        public System.DateTime end_at_time;
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
