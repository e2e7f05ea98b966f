namespace RENLEZA.DeliveryBox
{
    /// <summary>
    /// 受取状態
    /// </summary>
    public enum ReceiveState : int
    {
        /// <summary>
        /// Unknown is -1; NotReceived is the default value 0.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// 未受取
        /// </summary>
        [Label("未受取")]
        NotReceived,

        /// <summary>
        /// 受取済
        /// </summary>
        [Label("受取済")]
        Received,

        /// <summary>
        /// 売却済
        /// </summary>
        [Label("売却済")]
        Sold,
    }
}
