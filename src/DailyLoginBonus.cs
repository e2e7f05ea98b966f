/*
 * Drives the monthly daily-login bonus screen. Initial reads today's bonus record from the game
 * state, fills the calendar of DailyLoginItem children and the featured-player panel, then starts
 * the stamp animation for today. The year and month copied from the record are shared with every
 * child item, which reads them through GetComponentInParent during its own Initial.
 * StartGetAnimation waits for today's item to finish its tween and then raises IsStartPopUp. A
 * screen click raises IsClickScreen, and GetDailyLoginBonusList hands out today's four reward
 * slots.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DataBase;

public class DailyLoginBonus : MonoBehaviour {

    #region Variable
    /// <summary>
    /// Id of today's bonus record, copied from the game state in Initial. Later lookups here use
    /// this copy.
    /// </summary>
    public int dailyId { get; set; }
    public int iYear { get; set; }
    public int iMonth { get; set; }
    public int iDay { get; set; }
    /// <summary>
    /// Becomes true only at the end of StartGetAnimation, after today's stamp tween and a further
    /// 0.4 s pause. Nothing here sets it back to false.
    /// </summary>
    public bool IsStartPopUp { get { return mIsStartPopUp; } }
    /// <summary>
    /// Set by OnClickScreen and never cleared in this class.
    /// </summary>
    public bool IsClickScreen { get; set; }

    [HeaderAttribute("--- プレイヤー名前 ---")]

    [SerializeField, Tooltip("")]
    UILabel m_playerName;

    [HeaderAttribute("--- プレイヤーシーズン ---")]

    [SerializeField, Tooltip("")]
    UILabel m_Season;

    [HeaderAttribute("--- プレイヤーレアリティ ---")]
    [SerializeField]
    UISprite m_rarity;

    [HeaderAttribute("--- プレイヤーポジション ---")]
    [SerializeField]
    UISprite m_position;

    [HeaderAttribute("--- プレイヤー説明文 ---")]
    [SerializeField]
    UILabel m_playerText;

    [HeaderAttribute("--- チームロゴ ---")]
    [SerializeField]
    UISprite m_teamLogo;

    [HeaderAttribute("--- ログイン何日めです的な表示 ---")]
    [SerializeField]
    public UILabel m_TitleDailyLabel;

    [SerializeField]
    UIScrollBar m_Scrollbar;

    [SerializeField]
    GameObject mPlayerParent;

    [SerializeField]
    DailyLoginItem[] mDaliyLoginItems;
    [SerializeField]
    GameObject m_playerWindow;

    Animator mPlayerAnimator;

    string mPlayerText = string.Empty;
    /// <summary>
    /// Number of days in the shown month. Calendar slots past it are hidden.
    /// </summary>
    int monthLast = 0;

    bool mIsStartPopUp = false;
    #endregion

    public void Initial()
    {
        dailyId = GameStateManager.Instance.DailyLoginBonusId;
        iYear = DailyLoginBonuses.Get(dailyId).year;
        iMonth = DailyLoginBonuses.Get(dailyId).month;
        iDay = DailyLoginBonuses.Get(dailyId).day;

        // DaysInMonth already gives the last day, so monthLast equals that count, e.g. 30 for a
        // 30-day month.
        DateTime day = new DateTime(iYear, iMonth, DateTime.DaysInMonth(iYear, iMonth));
        monthLast = day.Day;

        m_TitleDailyLabel.text = string.Format(TextDataManagerBase<TextResources>.Change("LOGIN_BONUS_PROGRESS_NORMAL_MONTH"), iMonth, iDay);

        // PlayerGet also fills mPlayerText, so it must run before the description label is
        // resolved from it.
        PlayerData player = PlayerGet();
        if (player != null)
        {
            SetPlayerData(player);
            m_playerText.text = TextDataManagerBase<TextResources>.Change(mPlayerText);
            StartCoroutine(PlayerCreate(player, player.original_team_id, true, 0));
        }
        else
        {
            // When no player reward is found for the rest of the month, the model window is hidden
            // and a fixed logo is shown at 0.8 scale in its place.
            m_playerWindow.SetActive(false);
            m_teamLogo.spriteName = "logo_clutch_time";
            m_teamLogo.enabled = true;
            m_teamLogo.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        // Items are initialised only after iYear and iMonth are set, because each item reads them
        // from this component. Slot i shows day i + 1, so in a 30-day month the slots from index
        // 30 onward are hidden and never initialised.
        for (int i = 0; i < mDaliyLoginItems.Length; ++i)
        {
            if (i + 1 > monthLast)
            {
                mDaliyLoginItems[i].gameObject.SetActive(false);
                continue;
            }
            mDaliyLoginItems[i].Initial(i);
        }
        //そんとき今日がやる位置に調整する
        ViewReposition();
        StartCoroutine(StartGetAnimation());
    }

    /// <summary>
    /// Replays the stamp sequence on today's item. It does not reset IsStartPopUp.
    /// </summary>
    public void AnimeStart()
    {
        StartCoroutine(StartGetAnimation());
    }

    IEnumerator StartGetAnimation()
    {
        yield return new WaitForSeconds(0.4f);
        DailyLoginItem loginItem = GetTodayLoginItemObject();
        loginItem.StartGetItemAnimation();
        // Polls once per frame until the item's TweenFinished sets its flag. Until then
        // IsStartPopUp stays false.
        while (!loginItem.IsFinishAnimation)
        {
            yield return true;
        }
        yield return new WaitForSeconds(0.4f);
        mIsStartPopUp = true;
    }

    public DailyLoginItem GetTodayLoginItemObject()
    {
        int day = DailyLoginBonuses.Get(dailyId).day;
        // Record days are 1-based and the array is 0-based, so day 1 maps to element 0.
        return mDaliyLoginItems[day - 1];
    }

    void ViewReposition()
    {
        int day = DailyLoginBonuses.Get(dailyId).day;
        // Integer division: days 1 to 19 give 0 to 3 and leave the scroll as it is. Day 20 or
        // later gives at least 4 and jumps the scrollbar to its end.
        int scroll = day / 5;
        if (scroll > 3)
        {
            m_Scrollbar.value = 1;
        }
    }

    private PlayerData PlayerGet()
    {
        mPlayerText = string.Empty;
        uint count = (uint)DailyLoginBonuses.Count;
        int nDay = DailyLoginBonuses.Get(dailyId).day;
        // Scans records by id from 1 to Count and picks the first one that is in the shown month,
        // dated today or later, and names a player in any of its four slots. That record's text
        // resource id becomes mPlayerText.
        for (int i = 0; i < count; ++i)
        {
            DailyLoginBonusData dailyData = DailyLoginBonuses.Get(i + 1);
            int[] ids = new int[]
            {
            dailyData.player_id1,
            dailyData.player_id2,
            dailyData.player_id3,
            dailyData.player_id4
            };
            for (int idIndex = 0; idIndex < ids.Length; ++idIndex)
            {
                if (ids[idIndex] != 0 &&
                    dailyData.year == iYear &&
                    dailyData.month == iMonth &&
                    dailyData.day >= nDay)
                {
                    mPlayerText = dailyData.text_resource;
                    // Returns the player id held in the slot that matched.
                    return DataBase.Players.Get(ids[idIndex]);
                }
            }
        }
        return null;
    }

    IEnumerator PlayerCreate(PlayerData _player, int _teamId, bool _isHome, int _posIdx)
    {
        // Generation waits until the model data check for this player and team has completed.
        yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(_player.player_id, _teamId));

        GameObject model = CT_ModelManager.Generate(_player.player_id, _teamId, _player.uniform_number, _isHome);

        model.transform.parent = mPlayerParent.transform;
        // Fixed local placement and scale of the model inside mPlayerParent.
        model.transform.localPosition = new Vector3(270.0f, -220f, -200f);
        model.transform.localEulerAngles = new Vector3(0, -155f, 0);
        model.transform.localScale = new Vector3(210f, 210f, 210f);

        //UI表示レイヤーに入れておく
        TeamUtility.ChangeLayersChildlen(model, "Dialog");

        // The model's first Animator is kept in mPlayerAnimator once the model exists.
        mPlayerAnimator = model.GetComponentInChildren<Animator>();
        AnimationControll.ChangeAnimation(mPlayerAnimator, 1, 2);

    }

    public void SetPlayerData(PlayerData in_playerData)
    {
        RarityData rarityData = DataBase.Rarities.Get(in_playerData.rarity_id);
        m_playerName.text = DataBase.PlayerNames.ChangeFromSamePlayerId(in_playerData.same_player_id);
        m_rarity.color = PlayerDataUtility.GetPlayerRarityColor(in_playerData.player_id);
        // The rarity sprite widens by 21 units per rarity step at a fixed height of 21, e.g.
        // rarity 3 gives 63 by 21.
        m_rarity.SetDimensions(21 * rarityData.rarity, 21);
        m_position.spriteName = PlayerDataUtility.GetPositionIconName(in_playerData.position_id_main);
        m_Season.text = in_playerData.season;
        m_teamLogo.spriteName = DataBase.OriginalTeams.Get(in_playerData.original_team_id).team_logo_id;
        m_teamLogo.enabled = true;
    }

    void OnClickScreen()
    {
        IsClickScreen = true;
    }

    void OnClick()
    {
    }

    public List<BonusItemData> GetDailyLoginBonusList()
    {
        // All four slots are returned in order, including slots whose ids are zero. No filtering
        // happens here.
        var dailyData = DailyLoginBonuses.Get(dailyId);
        return new List<BonusItemData>()
        {
             new BonusItemData(dailyData.item_id1, dailyData.player_id1, dailyData.cnt1)
            ,new BonusItemData(dailyData.item_id2, dailyData.player_id2, dailyData.cnt2)
            ,new BonusItemData(dailyData.item_id3, dailyData.player_id3, dailyData.cnt3)
            ,new BonusItemData(dailyData.item_id4, dailyData.player_id4, dailyData.cnt4)
        };
    }
}
