/*
 * Shows the full ranking for one stat category at a time, either for all players or for the user's
 * own players, and rebuilds its grid rows whenever the view changes. InitRankingData takes the
 * data from StatsRanking and draws the current category and owner, which carry over between
 * openings because nothing resets them there. The arrows step through the five categories with
 * wrap-around, and the info button toggles between overall and own rankings, restarting at points.
 * Each rebuild clears the grid, picks the category list, and clones one row per entry or shows the
 * empty label when the list is null.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using DataBase;

public class StatsRankingList : MonoBehaviour
{
    private StatsRankingData m_StatsRanking;

    private OwnerStatsRankingData m_OwnerStatsRanking;

    // ランキング表示タイプ
    private enum StatsRankType
    {
        Point,      //ポイント
        Rebound,    //リバウンド
        Assist,     //アシスト
        Steel,      //スティール
        Block       //ブロック
    }

    // 全員用(0) か 自分用(1)
    public enum StatsRankOwner
    {
        All,
        User
    }


    /// <summary>
    /// Its integer value indexes m_StatsNames and the rows of m_Colors, so all three must keep the
    /// same order and count.
    /// </summary>
    [Header("----- 表示タイプ -----")]
    private StatsRankType m_Type = StatsRankType.Point;

    /// <summary>
    /// Read by StatsRanking through Owner to pick its button caption.
    /// </summary>
    [SerializeField]
    private StatsRankOwner m_Owner = StatsRankOwner.All;


    [SerializeField]
    [Header("----- 項目ラベル -----")]
    private UILabel m_Heading;

    [SerializeField]
    private UILabel m_LeftHeading;

    [SerializeField]
    private UILabel m_RightHeading;

    [Header("----- 王冠アイコン -----")]
    [SerializeField]
    private UISprite m_Crown;

    [Header("----- ボタン -----")]
    [SerializeField]
    private TweenButtonCustom m_Button;

    [SerializeField]
    private TweenScale m_ButtonText;

    private string[] m_StatsNames = {    
                                            "COMMON_POINTS_JAPANESE",
                                            "COMMON_REBOUND",
                                            "COMMON_ASSIST",
                                            "COMMON_STEEL",
                                            "COMMON_BLOCK"
                                        };
    /// <summary>
    /// One RGB row per category for the crown tint, with alpha fixed at 255 when applied.
    /// </summary>
    private int[,] m_Colors = { { 231, 174, 0 },
                                { 144, 0, 190 },
                                { 219, 0, 57 },
                                { 58, 169, 178 },
                                { 91, 145, 42 } };

    [SerializeField]
    [Header("----- 該当選手なしラベル -----")]
    private UILabel m_Empty;

    [Header("----- リストアイテムのオリジナル -----")]
    [SerializeField]
    private GameObject m_ItemOrigin;

    [Header("----- リストグリッド -----")]
    [SerializeField]
    private PlayOffUiGrid m_Grid;

    //------------------------------

    // オーナーランキング
    public StatsRankOwner Owner
    {
        get { return m_Owner; }
    }

    public void InitRankingData(StatsRankingData _statsRankData, OwnerStatsRankingData _ownerStatsRankData)
    {
        this.gameObject.SetActive(true);

        m_StatsRanking = _statsRankData;
        m_OwnerStatsRanking = _ownerStatsRankData;

        SetHeading();

        m_Crown.color = new Color32(  (byte)m_Colors[(int)m_Type, 0],
                                    (byte)m_Colors[(int)m_Type, 1],
                                    (byte)m_Colors[(int)m_Type, 2],
                                    (byte)255);

        if (m_Owner == StatsRankOwner.All)
        {
            InitStatsRankingList(m_Type);
        }
        else
        {
            InitOwnerStatsRankingList(m_Type);
        }
    }

    private void InitStatsRankingList(StatsRankType _type)
    {
        var data = GetStatsListData(_type);

        // Old rows are removed first, so a null list leaves the grid empty with only the empty
        // label visible; an empty but non-null list hides the label and creates no rows.
        if (m_Grid.transform.childCount > 0) m_Grid.ClearChild();

        if (data == null)
        {
            m_Empty.gameObject.SetActive(true);
            return;
        }
        m_Empty.gameObject.SetActive(false);

        // 画像ボタンをリスト分生成
        foreach(var pitem in data)
        {
            // Each clone is reparented under the grid and reset to zero local position and unit
            // scale before SetChildPisition lays the rows out.
            var cloneObj = Instantiate(m_ItemOrigin) as GameObject;
            cloneObj.transform.parent = m_Grid.gameObject.transform;
            cloneObj.transform.localPosition = Vector3.zero;
            cloneObj.transform.localScale = Vector3.one;
            cloneObj.GetComponent<StatsRankingListItem>().SetData(pitem);
        }

        m_Grid.SetChildPisition();

    }

    private void InitOwnerStatsRankingList(StatsRankType _type)
    {
        // Same flow as InitStatsRankingList, but rows come from the user's own rankings and use
        // the SetData overload that shows the user's nickname.
        var data = GetOwnerStatsListData(_type);

        if (m_Grid.transform.childCount > 0) m_Grid.ClearChild();

        if (data == null)
        {
            m_Empty.gameObject.SetActive(true);
            return;
        }
        m_Empty.gameObject.SetActive(false);

        // 画像ボタンをリスト分生成
        foreach (var pitem in data)
        {
            var cloneObj = Instantiate(m_ItemOrigin) as GameObject;
            cloneObj.transform.parent = m_Grid.gameObject.transform;
            cloneObj.transform.localPosition = Vector3.zero;
            cloneObj.transform.localScale = Vector3.one;
            cloneObj.GetComponent<StatsRankingListItem>().SetData(pitem);
        }

        m_Grid.SetChildPisition();

    }

    public void OnClickInfoChange()
    {
        if (m_Owner == StatsRankOwner.All)
        {
            // Switching to the user's own list; the caption then reads CHAMPIONSHIP_WHOLE to offer
            // the way back.
            m_Owner = StatsRankOwner.User;
            m_Type = StatsRankType.Point;
            SetHeading();
            InitOwnerStatsRankingList(m_Type);
            // One-shot handler: when the reverse scale tween ends, the caption text is swapped and
            // the tween plays forward.
            EventDelegate.Add(m_ButtonText.onFinished, () =>
            {
                m_ButtonText.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_WHOLE");
                m_ButtonText.PlayForward();
            }, true);
            m_ButtonText.PlayReverse();
        }
        else
        {
            // Switching back to all players, with the caption offering the own-team list again.
            m_Owner = StatsRankOwner.All;
            m_Type = StatsRankType.Point;
            SetHeading();
            InitStatsRankingList(m_Type);
            EventDelegate.Add(m_ButtonText.onFinished, () =>
            {
                m_ButtonText.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_MY_TEAM_LIST");
                m_ButtonText.PlayForward();
            }, true);
            m_ButtonText.PlayReverse();
        }

    }

    public void OnClickLeftArrow()
    {
        // Enum arithmetic wraps here: Point minus one is -1, below Point, so the type becomes
        // Block.
        m_Type -= 1;
        if (m_Type < StatsRankType.Point) m_Type = StatsRankType.Block;

        SetHeading();

        m_Grid.ClearChild();
        if (m_Owner == StatsRankOwner.All)
        {
            InitStatsRankingList(m_Type);
        }
        else
        {
            InitOwnerStatsRankingList(m_Type);
        }

        m_Grid.SetChildPisition();
    }

    public void OnClickRightArrow()
    {
        // Block plus one is 5, above Block, so the type wraps to Point.
        m_Type += 1;
        if (m_Type > StatsRankType.Block) m_Type = StatsRankType.Point;

        SetHeading();

        m_Grid.ClearChild();
        if (m_Owner == StatsRankOwner.All)
        {
            InitStatsRankingList(m_Type);
        }
        else
        {
            InitOwnerStatsRankingList(m_Type);
        }

        m_Grid.SetChildPisition();
    }

    //----------

    private List<StatsRankingDetailData> GetStatsListData(StatsRankType _type)
    {
        // The new list is replaced for every enum value, so the result is the data's own list,
        // which may be null; m_StatsRanking must be set by InitRankingData first.
        var ret = new List<StatsRankingDetailData>();

        switch(_type)
        {
            case StatsRankType.Point:
                ret = m_StatsRanking.point;
                break;
            case StatsRankType.Rebound:
                ret = m_StatsRanking.rebound;
                break;
            case StatsRankType.Assist:
                ret = m_StatsRanking.assist;
                break;
            case StatsRankType.Steel:
                ret = m_StatsRanking.steal;
                break;
            case StatsRankType.Block:
                ret = m_StatsRanking.block;
                break;
        }

        return ret;

    }

    private List<OwnerStatsRankingDetailData> GetOwnerStatsListData(StatsRankType _type)
    {
        // Same mapping over the user's own rankings.
        var ret = new List<OwnerStatsRankingDetailData>();

        switch (_type)
        {
            case StatsRankType.Point:
                ret = m_OwnerStatsRanking.point;
                break;
            case StatsRankType.Rebound:
                ret = m_OwnerStatsRanking.rebound;
                break;
            case StatsRankType.Assist:
                ret = m_OwnerStatsRanking.assist;
                break;
            case StatsRankType.Steel:
                ret = m_OwnerStatsRanking.steal;
                break;
            case StatsRankType.Block:
                ret = m_OwnerStatsRanking.block;
                break;
        }

        return ret;

    }

    private void SetHeading()
    {
        // Sets the centre heading and crown tint for the current type, then labels the arrows with
        // the neighbouring categories.
        m_Heading.text = TextDataManagerBase<TextResources>.Change(m_StatsNames[(int)m_Type]);

        m_Crown.color = new Color32((byte)m_Colors[(int)m_Type, 0],
                                    (byte)m_Colors[(int)m_Type, 1],
                                    (byte)m_Colors[(int)m_Type, 2],
                                    (byte)255);

        // Neighbours wrap like the arrows: for Point (0), left is -1 and becomes Block (4) while
        // right is Rebound (1); for Block (4), right is 5 and becomes Point (0).
        var left = (int)m_Type - 1;
        var right = (int)m_Type + 1;

        if (left < (int)StatsRankType.Point) left = (int)StatsRankType.Block;
        if (right > (int)StatsRankType.Block) right = (int)StatsRankType.Point;

        m_LeftHeading.text = TextDataManagerBase<TextResources>.Change(m_StatsNames[left]);
        m_RightHeading.text = TextDataManagerBase<TextResources>.Change(m_StatsNames[right]);

    }
}
