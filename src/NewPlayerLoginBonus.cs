/*
 * Builds and drives the beginner login bonus window. Initial reads the current bonus id from
 * GameStateManager and creates one NewPlayerLoginItem per BeginnerLoginBonuses row under the grid.
 * It then fills the title, warning and message labels and sets the scroll bar so the current day
 * is in view. StartAnimation runs a coroutine that plays the get animation on the current day's
 * cell, waits for it to finish, and raises IsStartPopUp for callers to poll; GetLoginBonusList
 * supplies that day's four reward slots and the popup text. Separately, the arrow buttons start an
 * eased horizontal move of the scroll view, which Update advances each frame while clamping
 * between 40 and scrollLimit and dimming the arrows at either bound. Initial has to run before
 * StartAnimation, because the cell array is only created there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

public class NewPlayerLoginBonus : MonoBehaviour
{
    ///////////////////////////////////////////////////////
    //SerializeField

    /// <summary>
    /// --- デイリーログインボーナス ---
    /// </summary>
    [Header("--- デイリーログインボーナス ---")]
    [SerializeField]
    private GameObject m_loginBonus;

    /// <summary>
    /// --- 褒賞アイテム ---
    /// </summary>
    [Header("--- 褒賞アイテム ---")]
    [SerializeField]
    GameObject m_newPlayerLoginItem;

    /// <summary>
    /// --- タイトル ---
    /// </summary>
    [Header("--- タイトル ---")]
    [SerializeField]
    private UILabel m_TitleBeginnerLabel;

    /// <summary>
    /// --- ウィンドウ下部のメッセージ ---
    /// </summary>
    [Header("--- ウィンドウ下部のメッセージ ---")]
    [SerializeField]
    private UILabel m_LoginMessage_Label;

    /// <summary>
    /// --- ウィンドウ下部の警告文 ---
    /// </summary>
    [Header("--- ウィンドウ下部の警告文 ---")]
    [SerializeField]
    private UILabel m_WarningLabel;

    /// <summary>
    /// --- ポップアップのメッセージ ---
    /// </summary>
    [Header("--- ポップアップのメッセージ ---")]
    [SerializeField]
    private UILabel m_PopupMessageLabel;

    /// <summary>
    /// --- スクロールビュー ---
    /// </summary>
    [Header("--- スクロールビュー ---")]
    [SerializeField]
    private UIScrollView m_ScrollView;

    /// <summary>
    /// --- グリッド ---
    /// </summary>
    [Header("--- グリッド ---")]
    [SerializeField]
    private UIGrid m_Grid;

    /// <summary>
    /// --- スクロールバー ---
    /// </summary>
    [Header("--- スクロールバー ---")]
    [SerializeField]
    UIScrollBar m_ScrollBar;

    // 右矢印スプライト
    [Header("--- 右矢印スプライト ---")]
    [SerializeField]
    private UISprite rightButton_Sprite;

    // 左矢印スプライト
    [Header("--- 左矢印スプライト ---")]
    [SerializeField]
    private UISprite leftButton_Sprite;
    
    // 右矢印ボタン
    [Header("--- 右矢印ボタン ---")]
    [SerializeField]
    private UIButton rightButton_Button;

    // 左矢印ボタン
    [Header("--- 左矢印ボタン ---")]
    [SerializeField]
    private UIButton leftButton_Button;

    /// <summary>
    /// 移動開始
    /// </summary>
    private Vector3 m_startPos;

    /// <summary>
    /// 移動終了
    /// </summary>
    private Vector3 m_endPos;

    /// <summary>
    /// 移動中か
    /// </summary>
    private bool m_isMoving;

    /// <summary>
    /// 移動値
    /// </summary>
    private float m_moveValue;

    /// <summary>
    /// スクロールバーの制限値
    /// </summary>
    private int scrollLimit;

    /// <summary>
    /// Moving sets this panel's clipOffset to the negative of the scroll view's local x, so the
    /// clip region follows the shifted content.
    /// </summary>
    public UIPanel m_scrollViewPanel;

    /// <summary>
    /// Only the two coroutines set this, each after a delay, and nothing here resets it to false.
    /// </summary>
    private bool mIsStartPopUp;
    
    /// <summary>
    /// 生成したアイテムリスト
    /// </summary>
    private NewPlayerLoginItem[] m_newPlayerLoginItems;

    /// <summary>
    /// Number of bonus rows, set in ItemCreate; both arrows do nothing while it is 4 or less.
    /// </summary>
    private int max;
    
    /// <summary>
    /// 新規プレイヤーログインボーナスのスタート
    /// </summary>
    public bool IsStartPopUp
    {
        get
        {
            return mIsStartPopUp;
        }
    }

    /// <summary>
    /// Current day's bonus id, 1-based: cell index id-1 is this day's cell, and row id+1 is the
    /// next day's reward.
    /// </summary>
    private int mBeginnerBonusId;

    public bool IsClickScreen { get; set; }

    /// <summary>
    /// Call before StartAnimation or GetLoginBonusList, since both depend on mBeginnerBonusId and
    /// on the cell array built here.
    /// </summary>
    public void Initial()
    {
        mBeginnerBonusId = Singleton<GameStateManager>.Instance.BeginnerLoginBonusId;

        // 褒賞アイテムの生成
        ItemCreate();
        
        //表示テキストの初期化
        m_LoginMessage_Label.text = TextResources.Change("LOGIN_BONUS_BEGINNER_LAST_MESSAGE");
        // The title shows the current day id inside the localised progress format.
        m_TitleBeginnerLabel.text = string.Format(TextResources.Change("LOGIN_BONUS_PROGRESS_BEGINNER"), mBeginnerBonusId);
        m_WarningLabel.text = TextResources.Change("LOGIN_BONUS_BEGINNER_ATTENTION");

        //褒賞項目の一覧を移動
        ViewReposition();

        //全て受領済みでなければプレイヤー名と★を取得
        if (mBeginnerBonusId != BeginnerLoginBonuses.Count)
        {
            // Next day's row; this branch only runs while the id is below Count, so id+1 stays
            // within the rows ItemCreate reads (1 to Count).
            var bonusData = BeginnerLoginBonuses.Get(mBeginnerBonusId + 1);

            //プレゼント受領済のアイテムが格納される配列
            int[] itemList = new int[4] { bonusData.item_id1, bonusData.item_id2, bonusData.item_id3, bonusData.item_id4 };
            // The loop below scans these player slots first; a player reward takes priority over
            // item naming.
            int[] playerList = new int[4] { bonusData.player_id1, bonusData.player_id2, bonusData.player_id3, bonusData.player_id4 };

            //プレゼント名を保持する変数を宣言
            int tableId;
            string bonusName;
            string starString = string.Empty;

            // The fallback name comes from slot 1: an item name when slot 1 holds an item and no
            // player, otherwise a player name with stars, e.g. item_id1=5, player_id1=0 gives the
            // item's name.
            if (bonusData.item_id1 != 0 && bonusData.player_id1 == 0)
            {
                tableId = bonusData.item_id1;
                bonusName = ItemNames.Change(tableId);
            }
            else
            {
                tableId = bonusData.player_id1;

                int rarityId = Players.Get(tableId).rarity_id;

                // The star text is "★" followed by the rarity value, so a rarity of 3 yields "★3".
                starString = "★" + Rarities.Get(rarityId).rarity.ToString();

                bonusName = PlayerNames.ChangeFromPlayerId(tableId);
            }

            // 報酬を取得したらメッセージを表示
            foreach (int id in playerList)
            {
                // The first non-zero player slot decides the message; once it is written, the
                // item-only messages below are skipped.
                if (id != 0)
                {
                    // The colour, star and name come from the player in the slot the loop matched.
                    string playerRarityColor = PlayerDataUtility.GetPlayerRarityColorString(Players.Get(id).player_id);
                    starString = "★" + Rarities.Get(Players.Get(id).rarity_id).rarity.ToString();
                    bonusName = PlayerNames.ChangeFromPlayerId(id);

                    //選手を取得
                    if (bonusData.item_id2 == 0 && bonusData.player_id2 == 0)
                    {
                        // Format 01 is used when slot 2 is empty (a single reward), format 02
                        // otherwise; "[-]" closes the NGUI colour tag opened by playerRarityColor.
                        m_LoginMessage_Label.text = string.Format(TextResources.Change("LOGIN_BONUS_BEGINNER_MESSAGE_01"), mBeginnerBonusId, playerRarityColor + starString + "[-]" + bonusName);
                    }
                    //他のアイテムなど
                    else
                    {
                        m_LoginMessage_Label.text = string.Format(TextResources.Change("LOGIN_BONUS_BEGINNER_MESSAGE_02"), mBeginnerBonusId, playerRarityColor + starString + "[-]" + bonusName);
                    }

                    // Leaving Initial here keeps the player message rather than letting the item
                    // branch overwrite it.
                    return;
                }
            }

            //アイテム
            // 受け取るプレゼントが一つだけの場合
            if (bonusData.item_id2 == 0)
            {
                // Only slot 1's name is shown; format 02 below covers the case where more slots
                // are filled.
                m_LoginMessage_Label.text = string.Format(TextResources.Change("LOGIN_BONUS_BEGINNER_MESSAGE_01"), mBeginnerBonusId, bonusName);
            }
            //受け取るプレゼントが複数ある場合
            else
            {
                m_LoginMessage_Label.text = string.Format(TextResources.Change("LOGIN_BONUS_BEGINNER_MESSAGE_02"), mBeginnerBonusId, bonusName);
            }
        }
    }

    /// <summary>
    /// 新规玩家登陆入口
    /// </summary>
    public void StartAnimation()
    {
        // The coroutine indexes the cell array, so Initial must already have run.
        StartCoroutine(WaitAndAnime_Get());
    }

    public List<BonusItemData> GetLoginBonusList()
    {
        // Reads the current day's row (not id+1), so the popup lists what was just received.
        BeginnerLoginBonusData bonusData = BeginnerLoginBonuses.Get(mBeginnerBonusId);

        List<BonusItemData> getBonusedItemList = new List<BonusItemData>();

        // All four slots are added, even empty ones whose ids are zero.
        getBonusedItemList.Add(new BonusItemData(bonusData.item_id1, bonusData.player_id1, bonusData.cnt1));
        getBonusedItemList.Add(new BonusItemData(bonusData.item_id2, bonusData.player_id2, bonusData.cnt2));
        getBonusedItemList.Add(new BonusItemData(bonusData.item_id3, bonusData.player_id3, bonusData.cnt3));
        getBonusedItemList.Add(new BonusItemData(bonusData.item_id4, bonusData.player_id4, bonusData.cnt4));

        // Sets the popup label as a side effect of building the list.
        m_PopupMessageLabel.text = TextResources.Change("LOGIN_BONUS_GET_BEGINNER");

        return getBonusedItemList;
    }

    /// <summary>
    /// 褒賞項目の一覧を移動する
    /// </summary>
    void ViewReposition()
    {
        // Number of cells at each end outside the range where the bar is positioned
        // proportionally.
        int notViewCount = 2;
        int Num = mBeginnerBonusId - 1;
        int Count = (int)BeginnerLoginBonuses.Count;
        float pos = 0f;

        // 奇数
        if (Count % 2 == 1)
        {
            int CenterID = Count / 2;
            float change = 1f / (Count - notViewCount * 2);
             
            // Example: Count=7 gives CenterID=3 and change=1/3; id 3 (Num=2) gives 0.1667, id 4
            // gives 0.5, id 5 gives 0.8333.
            pos = 0.5f - change * (CenterID - Num);
        }
        // 偶数
        else
        {
            int CenterIDeven = Count / 2;
            float changeeven = 0.5f / (Count - notViewCount * 2);
            
            // Example: Count=8 gives changeeven=0.125; id 3 (Num=2) gives 0.5-0.125*3=0.125, and
            // id 6 (Num=5) gives 0.875.
            pos = 0.5f - changeeven * (2 * (CenterIDeven - Num) - 1);
        }

        // 現在所在する報酬アイテムがスクロール範囲外（左２つ表示されていないラベルが入るか）で変化
        // スクロールバー値
        m_ScrollBar.value = 0f;
        // Days 1–2 leave the bar at 0, the last two days pin it at 1, and days in between use pos.
        if (mBeginnerBonusId > notViewCount && mBeginnerBonusId <= Count - notViewCount)
        {
            m_ScrollBar.value = pos;
        }
        else if (mBeginnerBonusId > Count - notViewCount)
        {
            m_ScrollBar.value = 1f;
        }
        
    }

    /// <summary>
    /// アイテムの生成
    /// </summary>
    void ItemCreate()
    {
        // アイテム数
        max = (int)BeginnerLoginBonuses.Count;

        // 幅
        int width = (int)m_Grid.cellWidth;

        // スクロール制限値計算
        scrollLimit = (max - 4) * -width + width / 10;

        // メンバ用配列確保
        m_newPlayerLoginItems = new NewPlayerLoginItem[max];

        // 生成
        GameObject obj;
        // One cell per row; index i is passed on, and the cell's Initial reads row i+1.
        for (int i = 0; i < max; i++)
        {
            // 生成
            obj = Instantiate(m_newPlayerLoginItem) as GameObject;

            // 取得
            m_newPlayerLoginItems[i] = obj.GetComponent<NewPlayerLoginItem>();

            // 位置調整
            m_newPlayerLoginItems[i].transform.parent = m_Grid.transform;

            // Assigning transform.parent preserves world scale, so the local scale is reset to
            // match the grid.
            m_newPlayerLoginItems[i].transform.localScale = Vector3.one;

            // 初期化
            m_newPlayerLoginItems[i].Initial(i);
        }
        obj = null;

        // 整列
        m_Grid.Reposition();
    }

    /// <summary>
    /// ボーナス受け取りの演出
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitAndAnime_Get()
    {
        // Short pause before the get animation starts on this day's cell (index id-1).
        yield return new WaitForSeconds(0.4f);

        //ガワを取得
        NewPlayerLoginItem loginItem = m_newPlayerLoginItems[mBeginnerBonusId - 1];

        //アイテム演出
        loginItem.StartGetItemAnimation();

        //演出終わりの監視
        while (loginItem.IsFinishAnimation != true)
        {
            // Yields one frame at a time until the cell's OnTweenFinished sets IsFinishAnimation.
            yield return true;
        }

        //報酬のポップアップを表示するフラグを立てる->GetRewardManagerから呼ばれる
        yield return new WaitForSeconds(0.4f);
        // The popup flag is raised a further 0.4 s after the cell animation ends.
        mIsStartPopUp = true;
    }

    /// <summary>
    /// ウィンドウののアニメション
    /// </summary>
    /// <returns></returns>
    IEnumerator WindowAnimetion()
    {
        yield return new WaitForSeconds(0.4f);

        mIsStartPopUp = true;

    }

    private void OnClickScreen()
    {
        IsClickScreen = true;
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // 移動処理
        Moving();
    }

    /// <summary>
    /// 右矢印On
    /// </summary>
    public void RightButtonOn()
    {
        Debug.Log("RightButtonOn");

        // 移動出来ない場合は終了
        if (max <= 4) return;
        // 40 is the right-hand bound, also enforced by the clamping in Moving.
        if (m_ScrollView.transform.localPosition.x >= 40) return;
        if (m_isMoving) return;

        m_startPos = m_ScrollView.transform.localPosition;
        // Each press aims 200 units to the right of the current position.
        m_endPos = new Vector3(m_startPos.x + 200, m_startPos.y, m_startPos.y);
        m_moveValue = 0f;

        // Moving picks up the new move on the next Update.
        m_isMoving = true;
    }

    /// <summary>
    /// 左矢印On
    /// </summary>
    public void LeftButtonOn()
    {
        Debug.Log("LeftButtonOn");

        // 移動出来ない場合は終了
        if (max <= 4) return;
        // scrollLimit is (max-4)*-cellWidth+cellWidth/10; e.g. max=7 with cellWidth 200 gives
        // -600+20=-580.
        if (m_ScrollView.transform.localPosition.x <= scrollLimit) return;
        if (m_isMoving) return;

        // Lerp始点値、終点値
        m_startPos = m_ScrollView.transform.localPosition;
        m_endPos = new Vector3(m_startPos.x - 200, m_startPos.y, m_startPos.y);
        m_moveValue = 0f;

        m_isMoving = true;
    }

    /// <summary>
    /// スクロールバーの移動処理
    /// </summary>
    private void Moving()
    {
        // 右矢印
        if (m_ScrollView.transform.localPosition.x >= 40)
        {
            // The arrow state is re-evaluated every frame, even when nothing is moving: half alpha
            // and a disabled button at the bound.
            rightButton_Sprite.color = new Color(1f, 1f, 1f, 0.5f);
            rightButton_Button.enabled = false;
        }
        else
        {
            rightButton_Sprite.color = new Color(1f, 1f, 1f, 1f);
            rightButton_Button.enabled = true;
        }

        // 左矢印
        if (m_ScrollView.transform.localPosition.x <= scrollLimit)
        {
            leftButton_Sprite.color = new Color(1f, 1f, 1f, 0.5f);
            leftButton_Button.enabled = false;
        }
        else
        {
            leftButton_Sprite.color = new Color(1f, 1f, 1f, 1f);
            leftButton_Button.enabled = true;
        }

        // 移動中でなければ終了
        if (m_isMoving == false) return;

        // 移動中の場合

        // 移動値加算
        if (m_isMoving == true)
        {
            // Duration is distance/300 seconds, so a 200-unit move takes about 0.667 s; at a
            // deltaTime of 0.016, m_moveValue grows by 0.024 per frame.
            m_moveValue += Time.deltaTime / Mathf.Abs((m_endPos.x - m_startPos.x) / 300f);
            if (m_moveValue >= 1)
            {
                m_isMoving = false;
                // Clamping to 1 makes the final eased value land exactly on m_endPos.
                m_moveValue = 1f;
            }
        }

        // 値設定
        float value = Util.Lerp.EaseInOutCubic(m_moveValue, m_startPos.x, m_endPos.x);

        // オブジェクト位置設定
        m_ScrollView.transform.localPosition = new Vector3(value, m_startPos.y, m_startPos.z);
        // Offsetting the clip by -x keeps the panel showing the same screen area while the content
        // moves.
        m_scrollViewPanel.clipOffset = new Vector2(-value, m_scrollViewPanel.clipOffset.y);
        if (m_ScrollView.transform.localPosition.x >= 40)
        {
            // A full 200-unit step can overshoot 40, so both position and clip are snapped back to
            // the bound.
            m_ScrollView.transform.localPosition = new Vector3(40, m_startPos.y, m_startPos.z);
            m_scrollViewPanel.clipOffset = new Vector2(-40, m_scrollViewPanel.clipOffset.y);
        }

        if (m_ScrollView.transform.localPosition.x <= scrollLimit)
        {
            // The same snap applies at the lower bound, scrollLimit.
            m_ScrollView.transform.localPosition = new Vector3(scrollLimit, m_startPos.y, m_startPos.z);
            m_scrollViewPanel.clipOffset = new Vector2(-scrollLimit, m_scrollViewPanel.clipOffset.y);
        }
    }
}
