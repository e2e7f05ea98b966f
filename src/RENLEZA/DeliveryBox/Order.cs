namespace RENLEZA.DeliveryBox
{
    /// <summary>
    /// 一覧の並び順 : the "order" value of the delivery box list requests (1 oldest first, 2
    /// newest first).
    /// </summary>
    public static class Order
    {
        /// <summary>
        /// 新しい順
        /// </summary>
        public const int Descending = 2;
    }
}
