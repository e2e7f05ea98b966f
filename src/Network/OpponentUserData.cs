using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 対戦データ
    /// </summary>
	[JsonSerializable]
    public class OpponentUserData : ICloneable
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
        /// レベル
        /// </summary>
        public int level;

        /// <summary>
        /// 相手の順位
        /// </summary>
        public int rank;

		/// <summary>
		/// 勝利数
		/// </summary>
		public int win;

		/// <summary>
		/// 敗北数
		/// </summary>
		public int lose;

		/// <summary>
		/// 得失点差
		/// </summary>
		public int goal_diff;

        /// <summary>
        /// Returns a new instance filled by CopyFrom.
        /// </summary>
        public object Clone()
        {
            OpponentUserData dst = new OpponentUserData();
            dst.CopyFrom(this);
            return dst;
        }

        /// <summary>
        /// Copies every field shown. A new field must be added here too.
        /// </summary>
        public void CopyFrom(OpponentUserData src)
        {
            user_id = src.user_id;
            nickname = src.nickname;
            original_team_id = src.original_team_id;
            level = src.level;
            rank = src.rank;
			win = src.win;
			lose = src.lose;
			goal_diff = src.goal_diff;
        }

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
		
    }
}
