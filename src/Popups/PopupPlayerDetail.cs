/*
 * Close callback type and the titles a player popup can show; each titled member carries a sprite
 * name and a literal display label through attributes.
 */
using UnityEngine;

using DataBase;

namespace Popups
{
    public delegate void OnCloseHandler(bool isPositive);

    public enum PlayerPopupTitle
    {
        /// <summary>
        /// None carries neither attribute, so looking up either one on it finds nothing.
        /// </summary>
        None,
        [SpriteAttribute("text_level_up")]
        [LabelAttribute("LEVEL UP!")]
        LevelUp,            //レベルアップ完了

        [SpriteAttribute("text_limit_break")]
        [LabelAttribute("LIMIT BREAK!")]
        LimitBreak,        //限界突破完了
        
        [SpriteAttribute("text_login_bonus")]
        [LabelAttribute("LOGIN BONUS")]
        LoginBonus,             //ログインボーナス

        /// <summary>
        /// Label comes before Sprite here and on TeamLevelUp; the order has no effect when
        /// attributes are fetched by type.
        /// </summary>
        [LabelAttribute("SKILL UP!")]
        [SpriteAttribute("text_skill_up")]
        SkillUp,            //スキルレベルアップ完了

        [SpriteAttribute("text_failed")]
        [LabelAttribute("FAILED...")]
        Failed,             //失敗

        [LabelAttribute("TEAM LEVEL UP!")]
        [SpriteAttribute("text_team_level_up")]
        TeamLevelUp,        //チームレベルアップ

        [SpriteAttribute("text_training_result")] 
        [LabelAttribute("TRAINING RESULT")]
        TrainingResult             //トレーニング結果
    }
}
