/*
 * Mirrors match-simulation settings between stored values and on-screen controls.
 * InitGameConstants copies each named game constant into the input whose index is a SettingType
 * value. InitOtherSetting shows the panel and copies the static settings kept on
 * LogicTestStateManager into one numeric input and five toggles. The Set methods write those
 * controls back into the same static fields one at a time. OnClickOkButton commits only the match
 * count before hiding the panel, so each toggle reaches LogicTestStateManager only through its own
 * Set method.
 */
using UnityEngine;

namespace GameLogicTest
{
    public class LogicTestSetting : MonoBehaviour
    {
        public GameObject m_SettingRoot = null;
        /// <summary>
        /// Indexed by casting a SettingType value to int. The scene array must follow the enum
        /// order and hold at least 18 inputs, one per member, or the writes in InitGameConstants
        /// land in the wrong box or go out of range.
        /// </summary>
        public ParamInput[] m_Settings = null;
        /// <summary>
        /// Only element 0 is read or written here, and it holds LogicTestStateManager.m_MatchNum.
        /// </summary>
        public ParamInput[] m_CommonSettings = null;
        public UIToggle m_UserTiredness = null;
        public UIToggle m_OppTiredness = null;
        public UIToggle m_LogWindow = null;
        public UIToggle m_SkillCheck = null;
        public UIToggle m_FoulCheck = null;

        /// <summary>
        /// A member's position is the m_Settings index InitGameConstants writes to, so inserting or
        /// reordering members shifts which input shows which constant.
        /// </summary>
        private enum SettingType
        {
            ActionStamina,      //!<行動時の疲労度の減少値
            LoseStamina,        //!<ディフェンスに敗北した時の疲労度の減少値
            StaminaRecovery,    //!<スタミナから疲労度の回復値
            MenberStaminaRecovery,  //!<ベンチから出た直後の疲労度の回復値
            FastBreak,  //!<ファストブレイクの初期値に近いランダム値の重み(%)
            Rebound,    //!<リバウンドの初期値に近いランダム値の重み(%)
            OneQuarter, //!<1Qの攻撃回数
            TwoQuarter, //!<2Qの攻撃回数
            ThreeQuarter, //!<3Qの攻撃回数
            FourQuarter,  //!<4Qの攻撃回数
            OverTime,   //!<OTの攻撃回数
            Coefficient,//!<ドライブ時のファール発生確率にかける(1.0 = 100%)
            FoulDiff,   //!<ドライブ時のファール発生確率の能力補正値
            ParamBase,  //!<最大50点のパラメーターを100点満点に調整する値
            ClutchTime, //!<勝敗を決める抽選（デフォルト値：500）－クラッチポイントの数cliamp（0,50）
            TacticsAdd, //!<オフェンス戦術各加算値
            SkillTurn,  //!<スキル発動抽選チェックのターンインターバル
            TacticsSkillAdd,//!<戦術発動抽選加算値
        }

	    // Use this for initialization
	    void Start ()
        {
        }
	
	    // Update is called once per frame
	    void Update ()
        {
	    }

        /// <summary>
        /// Each line pairs one SettingType slot with one constant key and pushes that constant's
        /// intValue into the input, so a key and its enum member must be changed together.
        /// </summary>
        public void InitGameConstants()
        {
            m_Settings[(int)SettingType.ActionStamina].SetInputValue(DataBase.GameConstants.Get("ACTION_STAMINA_DOWN").intValue);
            m_Settings[(int)SettingType.LoseStamina].SetInputValue(DataBase.GameConstants.Get("LOSE_STAMINA_DOWN").intValue);
            m_Settings[(int)SettingType.StaminaRecovery].SetInputValue(DataBase.GameConstants.Get("STAMINA_RECOVERY_POINT").intValue);
            m_Settings[(int)SettingType.MenberStaminaRecovery].SetInputValue(DataBase.GameConstants.Get("STARTING_MEMBER_STAMINA_RECOVERY_POINT").intValue);
            m_Settings[(int)SettingType.FastBreak].SetInputValue(DataBase.GameConstants.Get("FAST_BREAK_BASE_POINT").intValue);
            m_Settings[(int)SettingType.Rebound].SetInputValue(DataBase.GameConstants.Get("REBOUND_BASE_POINT").intValue);
            m_Settings[(int)SettingType.OneQuarter].SetInputValue(DataBase.GameConstants.Get("1QUARTER_ATTACK_NUM").intValue);
            m_Settings[(int)SettingType.TwoQuarter].SetInputValue(DataBase.GameConstants.Get("2QUARTER_ATTACK_NUM").intValue);
            m_Settings[(int)SettingType.ThreeQuarter].SetInputValue(DataBase.GameConstants.Get("3QUARTER_ATTACK_NUM").intValue);
            m_Settings[(int)SettingType.FourQuarter].SetInputValue(DataBase.GameConstants.Get("4QUARTER_ATTACK_NUM").intValue);
            m_Settings[(int)SettingType.OverTime].SetInputValue(DataBase.GameConstants.Get("OVER_TIME_ATTACK_NUM").intValue);
            m_Settings[(int)SettingType.Coefficient].SetInputValue(DataBase.GameConstants.Get("STRENGTH_INFLUENCE_CONEFFICIENT").intValue);
            m_Settings[(int)SettingType.FoulDiff].SetInputValue(DataBase.GameConstants.Get("FOUL_PARAM_DIFF").intValue);
            m_Settings[(int)SettingType.ParamBase].SetInputValue(DataBase.GameConstants.Get("BASS_WEIGHT").intValue);
            m_Settings[(int)SettingType.ClutchTime].SetInputValue(DataBase.GameConstants.Get("CLUTCHTIME_LOTTERY").intValue);
            m_Settings[(int)SettingType.TacticsAdd].SetInputValue(DataBase.GameConstants.Get("TACTICS_ADD_POINT").intValue);
            m_Settings[(int)SettingType.SkillTurn].SetInputValue(DataBase.GameConstants.Get("SKILL_LOTTERY_TURN").intValue);
            m_Settings[(int)SettingType.TacticsSkillAdd].SetInputValue(DataBase.GameConstants.Get("TACTICS_SKILL_ADD_LOTTERY").intValue);

            SetGameConstants();
        }

        public void InitOtherSetting()
        {
            m_SettingRoot.SetActive(true);

            // Pulls the currently stored static values into the controls, so reopening the panel
            // shows what was last committed rather than what was last typed.
            m_CommonSettings[0].SetInputValue(LogicTestStateManager.m_MatchNum);
            m_UserTiredness.value   = LogicTestStateManager.m_isUserTiredness;
            m_OppTiredness.value    = LogicTestStateManager.m_isOppTiredness;
            m_LogWindow.value       = LogicTestStateManager.m_isLogWindow;
            m_SkillCheck.value      = LogicTestStateManager.m_isUserSkill;
            m_FoulCheck.value       = LogicTestStateManager.m_isFoul;
        }

        public void SetGameConstants()
        {
        }

        /// <summary>
        /// Uses the value the ParamInput holds in m_ParamValue rather than reading the label text
        /// again.
        /// </summary>
        public void SetOtherSetting()
        {
            LogicTestStateManager.m_MatchNum            = m_CommonSettings[0].m_ParamValue;
        }

        public void SetUserTirednessSetting()
        {
            LogicTestStateManager.m_isUserTiredness     = m_UserTiredness.value;
        }

        public void SetOppTirednessSetting()
        {
            LogicTestStateManager.m_isOppTiredness      = m_OppTiredness.value;
        }

        public void SetLogWindowSetting()
        {
            LogicTestStateManager.m_isLogWindow         = m_LogWindow.value;
        }

        public void SetUserSkillSetting()
        {
            LogicTestStateManager.m_isUserSkill         = m_SkillCheck.value;
        }

        public void SetFoulSetting()
        {
            LogicTestStateManager.m_isFoul              = m_FoulCheck.value;
        }

        /// <summary>
        /// Commits the match count and hides the panel. The toggles are not read here, so their
        /// flags keep whatever their own Set methods last stored.
        /// </summary>
        public void OnClickOkButton()
        {
            SetOtherSetting();

            m_SettingRoot.SetActive(false);
        }
    }
}
