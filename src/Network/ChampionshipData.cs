using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// チャンピオンシップデータ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class ChampionshipData
    {
        /// <summary>
        /// 何期のチャンピオンシップ情報か
        /// </summary>
        public int open_number;

        /// <summary>
        /// そのシーズンのエントリー状況
        /// </summary>
        public EntryStatus entry_status;

        /// <summary>
        /// ユーザのリザルトデータ
        /// </summary>
        public ChampionshipUserResultData user_result;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
