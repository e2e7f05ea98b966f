/*
 * Shows every player in the master data as a scrollable grid of icons, with a detail view for the
 * tapped one. After the game start callback, Init builds one PlayerIcon per player record and
 * wires each to PressedIconCallback, which swaps the grid view for PlayerDetail. The back callback
 * undoes that swap, or leaves the scene when no detail is open. The sort buttons reorder the
 * icons' transforms under the grid and ask it to lay them out again.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 図鑑
/// </summary>
public class PictorialBookScene : MonoBehaviour
{
    #region serialized data fields

    [Header("UIPanel")]
    [SerializeField]
    private UIPanel m_uiPanel;

    [Header("選手選択View")]
    [SerializeField]
    private GameObject m_selectView;

    [SerializeField]
    [Header("選手詳細")]
    private PlayerDetail m_playerDetail;

    [SerializeField]
    [Header("選手アイコンのGrid")]
    private UIGrid m_grid;

    [SerializeField]
    [Header("選手アイコンを表示するScrollView")]
    private UIScrollView m_scrollView;

    [Header("選手アイコンのPrefab")]
    [SerializeField]
    private GameObject m_playerIcon;

    #endregion

    /// <summary>
    /// ソートの種別.
    /// </summary>
    private enum SortType
    {
        Name,
        Team,
        Rarity,
        Position
    }

    private void Awake()
    {
        // Init runs only after StartGame calls back, which is also when the back action is
        // registered.
        Singleton<GameStateManager>.Instance.StartGame(() =>
        {
            Singleton<GrandMenuManager>.Instance.BackCallback = BackButtonCallback;
            DebugManager.GetInstance();
            Init();
        });
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Init()
    {
        // The detail view starts hidden; its active state is what BackButtonCallback checks.
        m_playerDetail.gameObject.SetActive(false); 

        // すべての選手データを拾ってきて生成
        foreach (DataBase.PlayerData playerData in DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllData)
        {
            GameObject obj = Instantiate(m_playerIcon) as GameObject;
            PlayerIcon icon = obj.GetComponent<PlayerIcon>();
            icon.playerData = playerData;
            // Setting transform.parent keeps the world position and scale, so local position and
            // scale are reset right after to place the icon in grid space.
            icon.transform.parent = m_grid.transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one;
            icon.callback = PressedIconCallback;
            icon.Init();
        }

        // アイコン並び替え
        m_grid.repositionNow = true;

        // 表示ブレ解消
        m_scrollView.ResetPosition();
    }

    /// <summary>
    /// 選手を選んだ時に呼ばれるコールバック.
    /// </summary>
    private void PressedIconCallback(PlayerIcon _icon)
    {
        m_playerDetail.gameObject.SetActive(true);
        // Passes the panel width truncated to an int, the icon's master record and the
        // UserPlayerData the icon built in its Init; the coroutine runs on this component.
        StartCoroutine(m_playerDetail.Init((int)m_uiPanel.width, _icon.playerData, _icon.userPlayerData, true, true));
        m_selectView.SetActive(false);
    }

    /// <summary>
    /// 戻るボタン押したときに呼ばれるコールバック.
    /// </summary>
    private void BackButtonCallback()
    {
        // Back closes the detail view first: while it is open, the grid returns and the detail is
        // reset, and only when it is closed does back go to the previous scene.
        if (m_playerDetail.gameObject.activeSelf)
        {
            m_selectView.SetActive(true);
            m_playerDetail.gameObject.SetActive(false);
            m_playerDetail.Reset();
        }
        else
        {
            Singleton<GameStateManager>.Instance.GotoPrevScene();
        }
    }

    /// <summary>
    /// 五十音順.
    /// </summary>
    public void OnNameSort()
    {
        Sort(SortType.Name);
    }
    
    /// <summary>
    /// レアリティ順.
    /// </summary>
    public void OnRaritySort()
    {
        Sort(SortType.Rarity);
    }
    
    /// <summary>
    /// チーム順.
    /// </summary>
    public void OnTeamSort()
    {
        Sort(SortType.Team);
    }
    
    /// <summary>
    /// ポジション順.
    /// </summary>
    public void OnPositionSort()
    {
        Sort(SortType.Position);
    }

    /// <summary>
    /// ソートする.
    /// </summary>
    /// <param name="_sortType">ソートの種別</param>
    private void Sort(SortType _sortType)
    {
        switch (_sortType)
        {
            case SortType.Name:
                NameSort();
                break;
            case SortType.Rarity:
                RaritySort();
                break;
            case SortType.Team:
                TeamSort();
                break;
            case SortType.Position:
                PositionSort();
                break;
        }
        // repositionNow is a request that the grid handles in its own update, which Unity only
        // runs while the component is enabled.
        m_grid.repositionNow = true;
        m_grid.enabled = true;
    }

    /// <summary>
    /// 五十音順ソートする.
    /// </summary>
    private void NameSort()
    {
        PlayerIcon[] icons = m_grid.GetComponentsInChildren<PlayerIcon>();
        // A single-key sort by name using the default string comparer, which follows the current
        // culture.
        PlayerIcon[] results = (from n in icons
                                orderby n.playerData.name
                                select n).ToArray();

        // Detaching every child and re-parenting them in sorted order makes the hierarchy order
        // match the sorted array, which is the order the grid sees at its next reposition.
        m_grid.transform.DetachChildren();
        foreach (PlayerIcon icon in results)
        {
            icon.transform.parent = m_grid.transform;
        }
    }

    /// <summary>
    /// チーム、五十音順ソートする.
    /// </summary>
    private void TeamSort()
    {
        PlayerIcon[] icons = m_grid.GetComponentsInChildren<PlayerIcon>();
        // The second orderby starts a new stable sort, so team id becomes the main key and the
        // name order survives within each team. For example, team 2 icons B and A plus a team 1
        // icon C end up as C, A, B.
        PlayerIcon[] results = (from n in icons
                                orderby n.playerData.name
                                orderby n.playerData.original_team_id
                                select n).ToArray();

        m_grid.transform.DetachChildren();
        foreach (PlayerIcon icon in results)
        {
            icon.transform.parent = m_grid.transform;
        }
    }

    /// <summary>
    /// ポジション、五十音順ソートする.
    /// </summary>
    private void PositionSort()
    {
        PlayerIcon[] icons = m_grid.GetComponentsInChildren<PlayerIcon>();
        // Same two-pass stable sort, with position_id_main as the main key and name order inside
        // each position.
        PlayerIcon[] results = (from n in icons
                                orderby n.playerData.name
                                orderby n.playerData.position_id_main
                                select n).ToArray();

        m_grid.transform.DetachChildren();
        foreach (PlayerIcon icon in results)
        {
            icon.transform.parent = m_grid.transform;
        }
    }

    /// <summary>
    /// レアリティ、五十音順ソートする.
    /// </summary>
    private void RaritySort()
    {
        PlayerIcon[] icons = m_grid.GetComponentsInChildren<PlayerIcon>();
        // Rarity is sorted descending, so the highest rarity_id comes first and icons of equal
        // rarity keep their name order.
        PlayerIcon[] results = (from n in icons
                                orderby n.playerData.name
                                orderby n.playerData.rarity_id descending
                                select n).ToArray();

        m_grid.transform.DetachChildren();
        foreach (PlayerIcon icon in results)
        {
            icon.transform.parent = m_grid.transform;
        }
    }
}
