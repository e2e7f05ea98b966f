/*
 * Fills the name block of the player detail panel: name, rarity stars and colour, season, main and
 * sub position icons, level and level cap, breakthrough toggles and the experience bar. The rarity
 * comes from the user player data unless that data is absent or its rarity_id is 0 or less, in
 * which case the master rarity is used. The same fallback chooses the rarity for the experience
 * lookup. The two static helpers read only their argument and can be called without an instance.
 */
using UnityEngine;
using DataBase;
using Network;

public class PlayerDetailNameGroup : MonoBehaviour
{
    [HeaderAttribute("---選手名")]
    [SerializeField] private UILabel PlayerNameLabel;
    [HeaderAttribute("---レアリティ")]
    [SerializeField] private UISprite RaritySprite;
    [HeaderAttribute("---登録シーズン")]
    [SerializeField] private UILabel SeasonLabel;

    [HeaderAttribute("---メインポジションアイコン")]
    [SerializeField] private UISprite PositionIcon;
    [SerializeField]
    [HeaderAttribute("---サブポジション用配列")]
    private UISprite[] SubPositionIconArray;
    [SerializeField]
    private UILabel SubPositionNonData;

    [HeaderAttribute("---選手レベル")]
    [SerializeField] private UILabel LevelLabel;
    
    [HeaderAttribute("---新規入手アイコン")]
    [SerializeField] private UISprite NewIcon;

    [SerializeField]
    [HeaderAttribute("---選手画像？")]
    private UISprite PhotographSprite;
    [SerializeField]
    private UIToggle[] BreakthroughToggle;

    [SerializeField]
    private UISlider ExpBar;
    [SerializeField]
    private UILabel NowExpLabel;
    [SerializeField]
    private UILabel RequierdExpLabel;

    /// <summary>
    /// Maps directly to the active state of the icon's GameObject.
    /// </summary>
    public bool NewIconActive
    {
        get { return NewIcon.gameObject.activeSelf; }
        set { NewIcon.gameObject.SetActive(value); }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnDestroy()
    {
        Reset();
    }

    /// <summary>
    /// Empty, so OnDestroy currently has nothing to release.
    /// </summary>
    public void Reset()
    {
    }

    //　選手データと詳細データを別に持つ
    //　選手データはパラメーター選手名などを持つ
    //　詳細データは能力値を持つ
    public void Setup(PlayerData in_playerData, Network.UserPlayerData in_userPlayerData = null)
    {
        // The name is resolved from same_player_id, not player_id.
        PlayerNameLabel.text = PlayerNames.ChangeFromSamePlayerId(in_playerData.same_player_id);

        // NOTE:2016/04/08 レアリティの行方不明の値が出た際に変更する
        // NOTE:2016/04/08 取らなかった場合の値がおかしくなるのを可能性を考えて、現に存在しないレアリティを所持した選手を発見したので変更する

        RarityData rarityData = null;

        if (in_userPlayerData == null)
        {
            rarityData = Rarities.Get(in_playerData.rarity_id);
        }
        else if(in_userPlayerData.rarity_id <= 0)
        {
            rarityData = Rarities.Get(in_playerData.rarity_id);
        }
        else
        {
            rarityData = Rarities.Get(in_userPlayerData.rarity_id);
        }

        //　スプライト縦横幅は★一個あたりの横幅より
        RaritySprite.SetDimensions(rarityData.rarity * 21, 21);
        //★の色(SSRかどうか)
        RaritySprite.color = PlayerDataUtility.GetPlayerRarityColor(in_playerData.player_id);
        SeasonLabel.text = in_playerData.season;

        //　Positionの画像設定
        PositionIcon.spriteName = PlayerDataUtility.GetPositionIconName(in_playerData.position_id_main);

        SubPositionSetting(in_playerData);

        //　選手レベル
        var level = in_userPlayerData == null ? 1 : in_userPlayerData.level;
        var maxLevel = rarityData.max_level;
        LevelLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_LV") + level.ToString() + " / " + maxLevel.ToString();

        //　覚醒の数を表示
        if (TeamUtility.IsOpponentNPC())
        {
            // For an NPC opponent, one toggle is lit per 5 levels above the cap, using integer
            // division. Level 60 with a cap of 50 lights 2 toggles. Level 54 lights 0. Level 46
            // gives -4 / 5, which truncates to 0, and the clamp below catches anything negative.
            var opponentTeamTouchBreakTrough = ((level - maxLevel) / 5);
            if (opponentTeamTouchBreakTrough <= 0)
            {
                opponentTeamTouchBreakTrough = 0;
            }

            for (int i = 0; i < BreakthroughToggle.Length; i++)
            {
                BreakthroughToggle[i].value = i < opponentTeamTouchBreakTrough;
            }
        }
        else
        {
            // ボタンのOn/Offをする
            // 覚醒回数は0が初期値
            var rarityBreakThourghStep = rarityData.breakthrough_step;

            for (int i = 0; i < BreakthroughToggle.Length; i++)
            {
                // Otherwise the first breakthrough_step toggles are lit, so a step of 2 turns on
                // toggles 0 and 1.
                BreakthroughToggle[i].value = i < rarityBreakThourghStep;
            }
        }

        //　経験値バー
        float expPercentage = 0f;
        int currentExp = 0;
        // Without user data the bar stays at 0 and the label shows the level-1 requirement of the
        // master rarity.
        int requiredExp = DataBase.PlayerLevels.Get(1, in_playerData.rarity_id).exp;

        if (in_userPlayerData != null)
        {
            // A zero requirement makes the ratio infinite or NaN.
            currentExp = in_userPlayerData.exp;
            requiredExp = DataBase.PlayerLevels.Get(in_userPlayerData.level, in_userPlayerData.rarity_id <= 0 ? in_playerData.rarity_id : in_userPlayerData.rarity_id).exp;
            // For example, 30 of 120 gives a bar value of 0.25.
            expPercentage = (float)currentExp / (float)requiredExp;
        }

        ExpBar.value = expPercentage;
        NowExpLabel.text = currentExp.ToString();
        RequierdExpLabel.text = requiredExp.ToString();
    }

    /// <summary> サブポジションのセットアップ </summary>
    private void SubPositionSetting(PlayerData in_playerData)
    {
        // GetSubPositonNumber always returns four entries, so SubPositionIconArray needs at least
        // four elements.
        var subPositionNumber = GetSubPositonNumber(in_playerData);

        SubPositionNonData.gameObject.SetActive(false);

        int filledCount = 0;

        for (int i = 0; i < subPositionNumber.Length; i++)
        {
            if (subPositionNumber[i] != 0)
            {
                filledCount++;
                SubPositionIconArray[i].enabled = true;

                SubPositionIconArray[i].spriteName = PlayerDataUtility.GetPositionIconName(subPositionNumber[i]);
            }
            else
            {
                SubPositionIconArray[i].enabled = false;
            }
        }

        // The no-data label shows only when all four sub positions are 0.
        if (filledCount == 0)
        {
            SubPositionNonData.gameObject.SetActive(true);
        }
    }

    public static int[] GetSubPositonNumber(PlayerData in_playerData)
    {
        // Slots follow sub1 to sub4 in order; 0 means the slot is empty.
        var subPosiion = new int[] { 0, 0, 0, 0 };
        subPosiion[0] = in_playerData.position_id_sub1;
        subPosiion[1] = in_playerData.position_id_sub2;
        subPosiion[2] = in_playerData.position_id_sub3;
        subPosiion[3] = in_playerData.position_id_sub4;

        return subPosiion;
    }

    public static Color GetSubPositionColor(int in_subPositionId)
    {
        // Ids 1 to 5 map to fixed RGB colours given as 0–255 values divided by 255; any other id
        // gives white.
        switch (in_subPositionId)
        {
            case 1:
                // FW
                return new Color(10.0f / 255.0f, 155.0f / 255.0f, 34.0f / 255.0f);
            case 2:
                // MF
                return new Color(0.0f, 100.0f / 255.0f, 202.0f / 255.0f);
            case 3:
                // DF
                return new Color(238.0f / 255.0f, 0.0f, 0.0f);
            case 4:
                // GK
                return new Color(159.0f / 255.0f, 28.0f / 255.0f, 164.0f / 255.0f);

            case 5:
                //CB
                return new Color(1.0f, 192.0f / 255.0f, 0.0f);

            // 設定されていない場合
            default:
                return Color.white;
        }
    }
}
