/*
 * View states of the breakthrough scene; Unknown is -1, so None is 0.
 */
namespace RENLEZA.Breakthrough
{
    /// <summary>
    /// 突破シーンでのビューの状態
    /// </summary>
    public enum ViewType
    {
        Unknown = -1,
        None,
        PlayerSelect,
        Execute,
        Result,
    }
}
