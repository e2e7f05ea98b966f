/*
 * How a breakthrough is carried out: with a player, with an item, or not set.
 */
namespace RENLEZA.Breakthrough
{
    /// <summary>
    /// 突破の実行方法
    /// </summary>
    public enum ExecutionForm
    {
        None,
        WithPlayer,
        WithItem,
    }
}
