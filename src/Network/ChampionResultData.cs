using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// チャンピオンシップ順位結果に使用するデータ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class ChampionResultData
    {
        /// <summary>
        /// ユーザーID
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
        /// レベル
        /// </summary>
        public int level;
        /// <summary>
        /// グループ内勝利数
        /// </summary>
        public int win;
        /// <summary>
        /// グループ内敗北数
        /// </summary>
        public int lose;
        /// <summary>
        /// グループ内得失差
        /// </summary>
        public int goal_diff;
        /// <summary>
        /// グループ内順位
        /// </summary>
        public int rank;
        /// <summary>
        /// メインユーザ―プレイヤー情報
        /// </summary>
        public List<UserPlayerData> user_players;
        /// <summary>
        /// 勝率計算
        /// </summary>
        public float WinningPercentage
        {
            get { return (float)this.win / (float)(this.win + this.lose);}
        }
        /// <summary>
        /// Formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
