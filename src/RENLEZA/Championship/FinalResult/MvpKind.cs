/*
 * MVP kinds in the order they are presented, each tied to a text key. The values 0 to 4 also serve
 * as bit positions in MvpKindFlags.
 */
namespace RENLEZA.Championship.FinalResult
{
    /// <summary>
    /// 優勝演出の対象となるMVP種別
    /// </summary>
    public enum MvpKind
    {
		// 上から演出する順
		[TextResourceKey("COMMON_POINTS_JAPANESE")]
        Point = 0,
		[TextResourceKey("COMMON_ASSIST")]
        Assist,
		[TextResourceKey("COMMON_REBOUND")]
        Rebound,
		[TextResourceKey("COMMON_STEEL")]
        Steal,
		[TextResourceKey("COMMON_BLOCK")]
        Block,
    }
}
