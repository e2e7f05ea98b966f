/*
 * Sends a friend-accept command naming one target user. The request carries only target_user_id.
 * The response body is not read, so the callback result is just the success flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
  /// <summary>
  /// フレンド承認設定
  /// </summary>
  public class MessageFriendAccept : Message
  {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MessageFriendAccept(CallbackSuccess callback, CallbackError callbackError = null)
      : base(Command.FriendAccept, callback, callbackError) { }

    /// <summary>
    /// Sent as target_user_id; if never set, it goes out as 0.
    /// </summary>
    public int TargetUserId { get; set; }

    /// <summary>
    /// Send用のパラメータをセットする（オーバーライド実装用）
    /// </summary>
    protected override bool SendContent(
      ref string url,
      ref IDictionary data)
    {
      url = GetUrlWithBaseParam(Command);

      data = new Dictionary<string, int>();
      data["target_user_id"] = TargetUserId;

      return true;
    }

    protected override bool CallbackNetworkContent(
      bool success,
      IDictionary data,
      StatusCode statusCode)

    {
      if (!success)
        return false;

      return true;
    }
  }
}
