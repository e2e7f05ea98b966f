/*
 * Which list the delivery box scene shows. Each value carries a sprite name, a label and a text
 * key for its tab.
 */
namespace RENLEZA.DeliveryBox
{
    /// <summary>
    /// 配送BOXシーン内が何を表示してるかを判断するための情報
    /// </summary>
    public enum ViewType : int
    {
        /// <summary>
        /// Unknown is -1, so it never collides with the zero-based list values.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// 未受取一覧表示
        /// </summary>
        [Sprite("icon_giftbox")]
        [Label("未受け取り一覧表示")]
		[TextResourceKey("DELIVERYBOX_CHANGES_RECEPT")]
        NotReceived = 0,

        /// <summary>
        /// 受取履歴一覧表示
        /// </summary>
        [Label("受け取り履歴一覧表示")]
		[TextResourceKey("DELIVERYBOX_CHANGES_NON_RECEPT")]
        [Sprite("icon_history")]
        ReceivedHistory,
    }
}
