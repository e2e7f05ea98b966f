namespace RENLEZA.DeliveryBox
{
    /// <summary>
    /// 配送BOXで表示するタブの種類
    /// </summary>
    public enum TabType : int
    {
        /// <summary>
        /// Items is explicitly 0, so it is the default tab.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// アイテム一覧
        /// </summary>
        [Label("アイテム一覧")]
        Items = 0,

        /// <summary>
        /// 選手一覧
        /// </summary>
        [Label("選手一覧")]
        Players,
    }
}
