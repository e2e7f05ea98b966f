using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// クエスト報酬データ
    /// </summary>
    [JsonSerializable]
    public class QuestAwardData
    {
        /// <summary>
        /// プレイヤーID
        /// </summary>
        public int player_id;

        /// <summary>
        /// アイテムID
        /// </summary>
        public int item_id;

        /// <summary>
        /// アイテム数
        /// </summary>
        public int cnt;

        /// <summary>
        /// ToString formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
