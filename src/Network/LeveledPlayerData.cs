/*
 * Player id and level pair, parsed from JSON and copyable through Clone and CopyFrom.
 */
using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// レベル付きプレイヤー情報データ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class LeveledPlayerData : ICloneable
    {
        /// <summary>
        /// プレイヤーID
        /// </summary>
        public int player_id;

        /// <summary>
        /// プレイヤーレベル
        /// </summary>
        public int level;

        /// <summary>
        /// Creates a fresh instance and fills both fields through CopyFrom.
        /// </summary>
        public object Clone()
        {
            LeveledPlayerData dst = new LeveledPlayerData();
            dst.CopyFrom(this);
            return dst;
        }

        /// <summary>
        /// Overwrites this instance in place.
        /// </summary>
        public void CopyFrom(LeveledPlayerData src)
        {
            player_id = src.player_id;
            level = src.level;
        }

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
