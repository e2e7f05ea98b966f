/*
 * What a breakthrough raises: the maximum level or a skill level; None means unset.
 */
namespace RENLEZA.Breakthrough
{
    /// <summary>
    /// 突破対象
    /// </summary>
    public enum Subject
    {
        None,
        MaxLevelUp,
        SkillLevelUp,
    }
}
