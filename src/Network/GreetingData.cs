using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// メンバーのデータ
    /// </summary>
    [JsonSerializable]
    public class GreetingData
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
        /// 挨拶メッセージ(DialogRegisterData
        /// もしくは OtherUserData::greeting_messageと同一)
        /// </summary>
        public int greeting_message_id;
        /// <summary>
        /// 設定日時
        /// </summary>
        public int created_at;
        /// <summary>
        /// Derived from created_at. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime created_at_time;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
