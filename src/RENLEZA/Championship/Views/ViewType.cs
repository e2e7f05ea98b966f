/*
 * Screens within the championship scene, numbered explicitly from zero to two.
 */
namespace RENLEZA.Championship.Views
{
    public enum ViewType
    {
        CompetitionSelect = 0,
        CompetitionTop = 1,
        MatchResult = 2,
    }
}
