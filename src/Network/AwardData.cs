using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 報酬データ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class AwardData
    {
        /// <summary>
        /// プレイヤーID
        /// </summary>
        public int player_id;
        /// <summary>
        /// 付加ID
        /// </summary>
        public int item_id;
        /// <summary>
        /// 付加数
        /// </summary>
        public int cnt;
        /// <summary>
        /// Formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
