/*
 * Display states of the user-versus-user match scene, starting at Main = 0.
 */
namespace RENLEZA.UserMatch
{
    // 対人戦シーンでの表示管理用enum
    public enum ViewType
    {
        Main = 0,
        Result,
        Owner,
        MatchInfo,
        MatchResult
    }
}
