/*
 * Opponent entry for a friendly match: the user, the friendship state and a unix challenge time.
 */
using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// フレンドリーマッチ対戦相手データ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class FriendlyMatchOpponentData
    {
        /// <summary>
        /// ユーザー情報
        /// </summary>
        public FriendData user;
        /// <summary>
        /// 友達状態
        /// </summary>
        public FriendshipState friendship_state;
        /// <summary>
        /// 挑戦日(unixtime)
        /// </summary>
        public System.Int64 challenged_at;
       /// <summary>
       /// Kept out of JSON; this is the DateTime form of challenged_at and is not set by this
       /// class.
       /// </summary>
       [JsonNonSerialized]
        public DateTime challenged_at_time;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
