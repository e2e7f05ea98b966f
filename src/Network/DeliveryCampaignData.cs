/*
 * Campaign record parsed from JSON, with its start and end times stored as ints.
 */
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 配布キャンペーンデータ
    /// </summary>
    [JsonSerializable]
    public class DeliveryCampaignData
    {
        /// <summary>
        /// 配布キャンペーンID
        /// </summary>
        public int delivery_campaign_id;

        /// <summary>
        /// キャンペーン開始日時
        /// </summary>
        public int start_at;

        /// <summary>
        /// Kept out of JSON; this is the DateTime form of start_at and is not set by this class.
        /// </summary>
        [JsonNonSerialized]
        public System.DateTime start_at_time;

        /// <summary>
        /// キャンペーン終了日時
        /// </summary>
        public int end_at;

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
