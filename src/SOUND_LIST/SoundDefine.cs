/*
 * Sound effect and jingle identifiers, each tied through LabelAttribute to a name string. SE
 * numbers its first members by hand from 0 to 27 and lets the rest count on from there, and JINGLE
 * counts from 0 throughout.
 */
using UnityEngine;
using System;

namespace SOUND_LIST
{
    public enum SE
    {
        [LabelAttribute("301_button_go")]     BUTTON_GO           = 0, // ボタン汎用 GO
        [LabelAttribute("303_error")]         ERROR               = 1, // エラー
        [LabelAttribute("308_training_countdown")] MINIGAME_COUNTDOWN  = 2,
        [LabelAttribute("309_training_start")] MINIGAME_START     = 3,
        [LabelAttribute("310_training_miss")]  MINIGAME_MISS      = 4,

        /// <summary>
        /// Sounds with numbered variants have consecutive values, e.g. BALL_CATCH_1 to BALL_CATCH_3
        /// at 5 to 7, so a variant can be picked by adding 0 to 2 to the first one.
        /// </summary>
        [LabelAttribute("400_ball_catch")]    BALL_CATCH_1        = 5, // ボール ゴール下でキャッチ
        [LabelAttribute("401_ball_catch_2")]  BALL_CATCH_2        = 6, // ボール ゴール下でキャッチ
        [LabelAttribute("402_ball_catch_3")]  BALL_CATCH_3        = 7, // ボール ゴール下でキャッチ

        [LabelAttribute("403_ball_bound_one")] BALL_BOUND_1        = 8, // ボール １回バウンド
        [LabelAttribute("404_ball_bound_one_2")] BALL_BOUND_2        = 9, // ボール １回バウンド
        [LabelAttribute("405_ball_bound_one_3")] BALL_BOUND_3        = 10, // ボール １回バウンド

        [LabelAttribute("406_goal_shot")]     GOAL_SHOT           = 11, // ゴール
        [LabelAttribute("407_goal_dunk")]     GOAL_DUNK           = 12,// ゴール

        [LabelAttribute("408_squeal_one")]    SQUEAL_ONE_1        = 13,// 歓声１回
        [LabelAttribute("409_squeal_one_2")]  SQUEAL_ONE_2        = 14,// 歓声１回
        [LabelAttribute("410_squeal_one_3")]  SQUEAL_ONE_3        = 15,// 歓声１回

        [LabelAttribute("411_skill")]         SKILL               = 16,// スキル
        [LabelAttribute("412_heart_sound")]   HEART_SOUND         = 17,// 心音
        [LabelAttribute("413_buzzer")]        BUZZER              = 18,// ブザー
        [LabelAttribute("414_player_dive")]   PLAYER_DIVE_1       = 19,// ダイブ
        [LabelAttribute("415_player_dive_2")]   PLAYER_DIVE_2       = 20,// ダイブ
        [LabelAttribute("416_player_dive_3")]   PLAYER_DIVE_3       = 21,// ダイブ

        [LabelAttribute("417_cheer_point")]   CHEER_POINT         = 22,// 歓声
        [LabelAttribute("418_cheer_buzzer_beater")] CHEER_BUZZER_BEATER = 23,
        [LabelAttribute("419_cheer_normal")]  CHEER_NORMAL        = 24,
        [LabelAttribute("420_cheer_win")]     CHEER_WIN           = 25,

        /// <summary>
        /// GOAL_DUNK at 12 and GOAL_DUNK_2 at 26 are not adjacent, unlike the other variant sets.
        /// </summary>
        [LabelAttribute("421_goal_dunk_2")]   GOAL_DUNK_2         = 26,
        [LabelAttribute("422_goal_ring_bound")] BALL_CRASH_RIM_1    = 27,
        /// <summary>
        /// From here the values are implicit: BALL_CRASH_RIM_2 is 28, BALL_BANK_1 is 29,
        /// BALL_BANK_2 is 30 and PBP_POINT_SELF is 31.
        /// </summary>
        [LabelAttribute("423_goal_ring_bound_2")] BALL_CRASH_RIM_2,
        [LabelAttribute("424_backboard_bound")]  BALL_BANK_1,
        [LabelAttribute("425_backboard_bound_2")]  BALL_BANK_2,

        [LabelAttribute("428_pbp_point_self")]  PBP_POINT_SELF,
        //ゲーム内でのスキル発動用SE
        [LabelAttribute("411_skill")] SKILL_ACTIVE,

        //指示書に記入されているSE
        [LabelAttribute("312_draft_ctpt")] DRAFT_CHARGE,
        /// <summary>
        /// SKILL_ACTIVE above is 32 and shares its label with SKILL at 16; likewise
        /// DRAFT_PLAYER_INTO (38) shares the label of DRAFT_CHARGE (33), so a reverse lookup by
        /// label alone cannot tell those pairs apart.
        /// </summary>
        [LabelAttribute("315_draft_exposure")] DRAFT_FINISH_SCREEN,
        [LabelAttribute("313_limitbreak_luck")] LIMIT_BREAK_SUCCESS,
        [LabelAttribute("314_limitbreak_failed")] LIMIT_BREAK_FAIL,
        [LabelAttribute("316_training_success")] TRAINING_CATCH_THE_BALL,
        [LabelAttribute("312_draft_ctpt")] DRAFT_PLAYER_INTO,
        [LabelAttribute("317_ticket_gacha_shot")] GACHA_BALL_SHOT,
        [LabelAttribute("318_ticket_gacha_exposure")] GACHA_BALL_EXPOSURE,

        /// <summary>
        /// RAID_ALERT is 41, and RAID_ATTACK, the last member, is 44.
        /// </summary>
        [LabelAttribute("500_raid_alert")] RAID_ALERT,
        [LabelAttribute("501_raid_multiply_value")] RAID_MULTIPLY_VALUE,
        [System.Obsolete("will remove at v1.1.3"),LabelAttribute("502_raid_runaway")] RAID_RUNAWAY,
        [LabelAttribute("503_raid_attack")] RAID_ATTACK,
    }

    //ジングル
    public enum JINGLE
    {
        /// <summary>
        /// JINGLE counts from DRAFT at 0 to MATCH_LOSS at 4.
        /// </summary>
        [LabelAttribute("207_draft")] DRAFT,                     // ドラフト
        [LabelAttribute("208_limitbreak")] LIMIT_BREAK,          // 限界突破
        [LabelAttribute("210_cs_finale")] CHAMPION_FINAL_WIN,    // CS決勝
        [LabelAttribute("205_match_win")] MATCH_WIN,             // 試合結果勝ち
        [LabelAttribute("206_match_loss")] MATCH_LOSS,           // 試合結果負け
    }
}
