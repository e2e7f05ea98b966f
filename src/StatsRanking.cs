/*
 * Drives the stats ranking top page: it asks the scene to fetch rankings for the current
 * competition schedule, stores the overall and owner rankings, and fills five top cards. Screen
 * changes all go through ChangeRankingInfo, which tweens the shared draw set out, swaps the panel
 * it holds and tweens it back in. Each change also flips the button caption by playing its scale
 * tween in reverse, swapping the text when it finishes and playing it forward again. Refreshes
 * through UpdateStatsRanking rebuild the detail list only while the ranking manager is in its
 * stats list state.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using DataBase;

public class StatsRanking : MonoBehaviour
{
    public enum StatsRankType
    {
        Point,
        Rebound,
        Assist,
        Steel,
        Block
    }

	[Header("--- SceneState ---")]
    [SerializeField]
    private PlayOffScene m_SceneState;

    [SerializeField]
    [Header("--- ランキングセット ---")]
    private RankingManager m_Ranking;

    [SerializeField]
    [Header("--- ランキング表示 ---")]
    private TweenPosition m_RankingDrawSet;

    [SerializeField]
    [Header("--- ランキングTop ---")]
    private GameObject m_RankingTop;

    [SerializeField]
    [Header("--- リストアイテム ---")]
    private StatsRankingTopItem[] m_TopItems;

    [Header("--- グリッド ---")]
    [SerializeField]
    private UIScrollView m_ScrollView;
    [SerializeField]
    private PlayOffUiGrid m_Grid;

    [SerializeField]
    [Header("--- スタッツランキング ---")]
    private StatsRankingList m_StatsRankingList;

    [SerializeField]
    [Header("--- ボタンテキスト ---")]
    private TweenScale m_ButtonText;
    private UILabel m_ButtonLabel;

    /// <summary>
    /// Replaced by each successful callback and handed to the detail list when the list button is
    /// pressed.
    /// </summary>
    [SerializeField]
    private Network.StatsRankingData m_StatsRanking = null;

    [SerializeField]
    private Network.OwnerStatsRankingData m_OwnerStatsRanking = null;

    //--------------------------------------

    private void Awake()
    {
        m_ButtonLabel = m_ButtonText.GetComponent<UILabel>();
    }

    // スタッツランキング取得
    public void GetStatsRanking()
    {
        this.gameObject.SetActive(true);

        var scene = m_SceneState.Scene;
        scene.CommunicateToGetStatsRanking(scene.CurrentCompetition.CurrentScheduleId, GetStatsRankingCallback, GetStatsRankingCallBackError);
    }

    public bool GetStatsRankingCallback(Network.MessageChampionshipGetStatsRanking response)
    {
        m_StatsRanking = response.StatsRanking;
        m_OwnerStatsRanking = response.OwnerStatsRanking;
        SetTopInfo();

        // Restores the scroll view's local position and clears its panel clip offset, the two
        // values an NGUI scroll view shifts while dragging.
        m_Grid.SetChildPisition();
        m_ScrollView.transform.localPosition = new Vector3(0, -32, 0);
        m_ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        // Brings this page into the draw set in place of whatever panel it currently holds.
        ChangeRankingInfo( () => 
        {
            gameObject.transform.parent = m_RankingDrawSet.gameObject.transform;
        });

        // The final true registers the handler for one call, so the caption changes once per
        // reverse play.
        EventDelegate.Add(m_ButtonText.onFinished, () => 
        {
            m_ButtonText.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("COMMON_RANKING_LISTS");
            m_ButtonText.PlayForward();
        }, true);
        m_ButtonText.PlayReverse();

        return true;
    }
    //------------ スタッツ取得ここまで --------------

    //------------ ランキングデータ更新 --------------
    public void UpdateStatsRanking()
    {
        var scene = m_SceneState.Scene;
        // Same request as GetStatsRanking, but this callback only refreshes data without moving
        // any panel.
        scene.CommunicateToGetStatsRanking(scene.CurrentCompetition.CurrentScheduleId, UpdateStatsRankingCallback, GetStatsRankingCallBackError);
    }

    public bool UpdateStatsRankingCallback(Network.MessageChampionshipGetStatsRanking response)
    {
        m_StatsRanking = response.StatsRanking;
        m_OwnerStatsRanking = response.OwnerStatsRanking;
        SetTopInfo();

        // The detail list is rebuilt only while it is the shown menu; otherwise it gets the new
        // data on the next list button press.
        if (m_Ranking.MenuState == RankingManager.RankingMenuType.StatsList)
        {
            m_StatsRankingList.InitRankingData(m_StatsRanking, m_OwnerStatsRanking);
        }

        return true;
    }
    //---------- ランキングデータ更新ここまで ----------

    public bool GetStatsRankingCallBackError(Network.Message _message, Network.ErrorType _error, Network.StatusCode _status)
    {
        // Returns true only for NO_CHAMPIONSHIP_ENTRY, after showing a one-button dialog whose
        // button closes it and loads the PlayOff scene; any other status returns false with no
        // action here.
        switch (_status)
        {
            case StatusCode.NO_CHAMPIONSHIP_ENTRY: // 大会にエントリーしていない
                SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_NOT_ENTRY_POP"), () =>
                {
                    SimpleDialogManager.Instance.Exit(() => Singleton<GameStateManager>.Instance.GotoScene(GameScene.PlayOff, true));
                });
                return true;
        }
        return false;

    }

    /// <summary>
    /// Card order is point, rebound, assist, steal, block, so m_TopItems needs at least five
    /// entries; each card gets the first overall entry and the owner's first entry.
    /// </summary>
    private void SetTopInfo()
    {
        m_TopItems[0].SetTopItemInfo(CheckStatsRankingData(m_StatsRanking.point),
                                     CheckOwnerStatsRankingData(m_OwnerStatsRanking.point));
        m_TopItems[1].SetTopItemInfo(CheckStatsRankingData(m_StatsRanking.rebound),
                                     CheckOwnerStatsRankingData(m_OwnerStatsRanking.rebound));
        m_TopItems[2].SetTopItemInfo(CheckStatsRankingData(m_StatsRanking.assist),
                                     CheckOwnerStatsRankingData(m_OwnerStatsRanking.assist));
        m_TopItems[3].SetTopItemInfo(CheckStatsRankingData(m_StatsRanking.steal),
                                     CheckOwnerStatsRankingData(m_OwnerStatsRanking.steal));
        m_TopItems[4].SetTopItemInfo(CheckStatsRankingData(m_StatsRanking.block),
                                     CheckOwnerStatsRankingData(m_OwnerStatsRanking.block));

    }

    public void OnClickStatsRankingListButton()
    {
        Debug.Log("スタッツランキング詳細");
        // Marks the list as shown so UpdateStatsRanking keeps it current, and fills it before the
        // swap tween starts.
        m_Ranking.MenuState = RankingManager.RankingMenuType.StatsList;
        m_StatsRankingList.InitRankingData(m_StatsRanking, m_OwnerStatsRanking);

        ChangeRankingInfo( () => 
        {
            EventDelegate.Add(m_ButtonText.onFinished, () => 
            {

                // The caption names the other view: CHAMPIONSHIP_RANKING_MY_TEAM_LIST while the
                // list shows all players, CHAMPIONSHIP_WHOLE while it shows the user's own.
                if (m_StatsRankingList.Owner == StatsRankingList.StatsRankOwner.All)
                {
                    m_ButtonLabel.text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_MY_TEAM_LIST");
                }
                else
                {
                    m_ButtonLabel.text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_WHOLE");
                }
                m_ButtonText.PlayForward();

            }, true);
            m_ButtonText.PlayReverse();
            m_StatsRankingList.gameObject.transform.parent = m_RankingDrawSet.gameObject.transform;
        });
    }

    /// <summary>
    /// Swaps the detail list out for this page; the ranking manager's menu state is left as it was.
    /// </summary>
    public void OnStatsRankingListToStatsTop()
    {
        ChangeRankingInfo(() =>
        {
            EventDelegate.Add(m_ButtonText.onFinished, () =>
            {
                m_ButtonLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_RANKING_LISTS");
                m_ButtonText.PlayForward();
            }, true);
            m_ButtonText.PlayReverse();            
            gameObject.transform.parent = m_RankingDrawSet.gameObject.transform;
        });
    }

    public void OnBackToRankingTop()
    {
        ChangeRankingInfo( () => 
        {
            EventDelegate.Add(m_ButtonText.onFinished, () =>
            {
                m_ButtonLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_PLAYERS_RANKING");
                m_ButtonText.PlayForward();
            }, true);
            m_ButtonText.PlayReverse();
            m_RankingTop.transform.parent = m_RankingDrawSet.gameObject.transform;
        });
    }

    /// <summary>
    /// Returns the list's first entry, or a new entry with every field set to -1 when the list is
    /// null or empty; StatsRankingTopItem reads -1 as nothing to show.
    /// </summary>
    private OwnerStatsRankingDetailData CheckOwnerStatsRankingData(List<OwnerStatsRankingDetailData> _data)
    {
        var ret = new OwnerStatsRankingDetailData();
        ret.level = -1;
        ret.player_id = -1;
        ret.rank = -1;
        ret.score = -1;

        if (_data != null)
        {
            if (_data.Count > 0) ret = _data[0];
        }

        return ret;
    }

    /// <summary>
    /// Same rule for overall entries; the placeholder also gets an empty nickname and -1 ids.
    /// </summary>
    private StatsRankingDetailData CheckStatsRankingData(List<StatsRankingDetailData> _data)
    {
        var ret = new StatsRankingDetailData();
        ret.user_id = -1;
        ret.nickname = string.Empty;
        ret.original_team_id = -1;
        ret.level = -1;
        ret.player_id = -1;
        ret.rank = -1;
        ret.score = -1;

        if (_data != null)
        {
            if (_data.Count > 0) ret = _data[0];
        }

        return ret;
    }

    //-----------------------------------

    private void ChangeRankingInfo(System.Action _callback)
    {
        // In reverse play's one-shot finish handler, child 0 (the panel shown) goes back under the
        // ranking manager before _callback attaches the next panel, so the new panel is never the
        // one detached; the draw set must hold a child when the tween ends.
        EventDelegate.Add(m_RankingDrawSet.onFinished, () =>
        {
            Transform child = m_RankingDrawSet.transform.GetChild(0);
            child.parent = m_Ranking.gameObject.transform;
            _callback();
            m_RankingDrawSet.PlayForward();
        },
        true);
        m_RankingDrawSet.PlayReverse();
    }
}
