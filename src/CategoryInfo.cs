/*
 * Shows the open categories of one championship phase as a grid list and lets the user page
 * through phases. OnCategoryButton brings the panel in for the current phase, fills the grid
 * through InitCategoryList, updates the scene title and date range, and labels the button with the
 * following phase. OnPhaseChangeButton moves to the next page and does the same. The panel is
 * swapped in and out with the scene's shared RightSet tween: each button plays it in reverse, and
 * a one-shot finish handler reparents the panels and plays it forward again.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using DataBase;
using System.Linq;


public class CategoryInfo : MonoBehaviour 
{
    //ステート情報
    [SerializeField, Header("--- SceneState ---")]
    private PlayOffScene m_SceneState;
    //チャンピオンシップのトップのUIRoot
    [SerializeField, Header("--- チャンピオンシップのTopのUiRoot ---")]
    private GameObject m_TopUiRoot;
    //カテゴリ情報表示TopSet
    [SerializeField, Header("-----TopSet-----")]
    private GameObject m_PlayOffTopSet;
    //リストのGrid
    [SerializeField, Header("-----リストアイテム整列Grid-----")]
    private PlayOffUiGrid m_Grid;
    //リストアイテムObj
    [SerializeField, Header("-----リストアイテムのオリジナル-----")]
    private GameObject m_CategoryListOrigin;
    //カテゴリボタンラベル
    [SerializeField, Header("-----カテゴリボタンラベル-----")]
    private UILabel m_CategoryButton;
    //フェーズページ
    [SerializeField,Header("-----フェーズページ番号-----")]
    private int m_PhasePageNum;

    //カテゴリトップRight
    private TweenPosition m_TopRightSet
    {
        // Read through m_SceneState each time, so both handlers below hook the same tween instance
        // the scene owns.
        get { return m_SceneState.RightSet; }
    }

    /// <summary>
    /// カテゴリ情報リスト初期化
    /// </summary>
    /// <param name="_num">チャンピオンシップのID</param>
    /// <param name="_phase">フェーズのID</param>
    public void InitCategoryList(int _num,int _phase)
    {
        // The grid is cleared first, so an empty category list leaves it empty.
        List<ChampionshipCategoryData> data = ChampionshipCategories.GetOpenCategorys(_num);

        if (m_Grid.transform.childCount > 0)
        {
            m_Grid.ClearChild();
        }

        if (data.Count <= 0)
        {
            return;
        }

        foreach (ChampionshipCategoryData categoryData in data)
        {
            var instance = Instantiate(m_CategoryListOrigin) as GameObject;
            // Parented first, then local position and scale are reset so the copy takes the grid's
            // space; the grid lays the items out afterwards.
            instance.transform.parent = m_Grid.gameObject.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;

            instance.GetComponent<CategoryListItem>().SetCategoryData(categoryData, _phase);
        }

        // Called once, after all items exist, so the layout covers the whole list.
        m_Grid.SetChildPisition();
    }

    public void OnCategoryButton()
    {
        gameObject.SetActive(true);
        var phase = GameStateManager.Instance.CurrentPhase;

        // Seeds the page index that OnPhaseChangeButton later increments.
        m_PhasePageNum = GameStateManager.Instance.CurrentChampionship.GetNowPhaseDataId();

        // When the current phase is the last one, the previous phase's categories are shown
        // instead, if that phase exists.
        if (phase.phase_number == GameStateManager.Instance.CurrentChampionship.GetPhaseCnt())
        {
            var pheseData = GameStateManager.Instance.CurrentChampionship.GetPreviousPhaseData();
            if (pheseData != null)
            {
                phase = pheseData;
            }
        }

        InitCategoryList(phase.championship_schedule_id, phase.phase_number);
        string name = CategoryUtility.GetPhaseName(phase.phase_number);
        string daytime = Utility.ToDateTimeString(phase.start_at) + "~" + Utility.ToDateTimeString(phase.end_at);
        m_SceneState.ChangeTitleDayTime(name, daytime);

        // The button names the following phase and wraps to 1 once the number reaches the schedule
        // count; with 4 schedules, phase 3 gives 4, which becomes 1.
        int pageNum = phase.phase_number + 1;

        if (pageNum >= GameStateManager.Instance.CurrentChampionship.phase_schedules.Count)
        {
            pageNum = 1;
        }

        m_CategoryButton.text = CategoryUtility.GetPhaseName(pageNum);

        // Registered as one-shot (last argument true), so it runs once when the reverse play ends:
        // this panel moves under the tween, the previously attached child goes back to the top
        // root, the tween plays forward and buttons are released through IsOnButton.
        EventDelegate.Add(m_TopRightSet.onFinished, () =>
        {
            // Read before this panel is attached, so child 0 is the content that was under the
            // tween until now.
            var playOffTopSet = m_TopRightSet.transform.GetChild(0);
            gameObject.transform.parent = m_TopRightSet.gameObject.transform;
            playOffTopSet.parent = m_TopUiRoot.transform;
            m_TopRightSet.PlayForward();
            m_SceneState.IsOnButton = false;
        },true);
        m_TopRightSet.PlayReverse();
    }

    //戻るボタンを押したとき
    public void OnBackButton()
    {
        // Mirrors OnCategoryButton: the top set goes back under the tween, the current child is
        // detached and hidden, and the scene returns to Top with its default title.
        EventDelegate.Add(m_TopRightSet.onFinished, () =>
        {
            var playOffTopSet = m_TopRightSet.transform.GetChild(0);
            m_PlayOffTopSet.transform.parent = m_TopRightSet.gameObject.transform;
            playOffTopSet.parent = m_TopUiRoot.transform;
            playOffTopSet.gameObject.SetActive(false);
            m_SceneState.Show = PlayOffScene.ShowType.Top;
            m_TopRightSet.PlayForward();
            m_SceneState.ChangeDefaultTitleDayTime();
        },true);
        m_TopRightSet.PlayReverse();
    }

    /// <summary>
    /// カテゴリ情報で次へボタン
    /// </summary>
    public void OnPhaseChangeButton()
    {
        var phaseData = GameStateManager.Instance.CurrentChampionship.phase_schedules;
        // Pages run from 0 to Count - 2 and wrap; with 5 schedules the index goes 0, 1, 2, 3, 0,
        // so the last schedule entry is never shown here.
        int maxPage = phaseData.Count - 2;
        m_PhasePageNum++;
        if (m_PhasePageNum > maxPage)
        {
            m_PhasePageNum = 0;
        }
        InitCategoryList(phaseData[m_PhasePageNum].championship_schedule_id, phaseData[m_PhasePageNum].phase_number);
        string name = CategoryUtility.GetPhaseName(phaseData[m_PhasePageNum].phase_number);
        string daytime = Utility.ToDateTimeString(phaseData[m_PhasePageNum].start_at) + "~" + Utility.ToDateTimeString(phaseData[m_PhasePageNum].end_at);
        m_SceneState.ChangeTitleDayTime(name, daytime);

        // The label for the following phase wraps to 1 above Count - 1; with 5 schedules, phase 4
        // gives 5, which becomes 1.
        int pageNum = phaseData[m_PhasePageNum].phase_number + 1;

        if(pageNum > maxPage+1)
        {
            pageNum = 1;
        }

        m_CategoryButton.text = CategoryUtility.GetPhaseName(pageNum);
    }
}
