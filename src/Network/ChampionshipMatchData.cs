using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// チャンピオンシップマッチデータ
    /// (チャンピオンシップ対戦相手データ)
    /// </summary>
    [JsonSerializable]
    public class ChampionshipMatchData
    {
        /// <summary>
        /// ユーザID
        /// </summary>
        public int user_id;

        /// <summary>
        /// ニックネーム
        /// </summary>
        public string nickname;

        /// <summary>
        /// オリジナルチームID
        /// </summary>
        public int original_team_id;

        /// <summary>
        /// お題
        /// 予選日替わり・本戦ラウンド別特殊ルール
        /// </summary>
        public int category;

        /// <summary>
        /// 順位
        /// </summary>
        public int rank;

        /// <summary>
        /// レベル
        /// </summary>
        public int level;

        /// <summary>
        /// 模擬試合終了時マイチーム該当エントリーのスコア
        /// </summary>
        public int owner_score;

        /// <summary>
        /// 模擬試合終了時相手チーム該当エントリーのスコア
        /// </summary>
        public int opponent_score;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
