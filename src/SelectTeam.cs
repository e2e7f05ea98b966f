/*
 * Drives a horizontally scrolling team-logo picker for one of two conferences. Init loads and
 * sorts that conference's team ids, creates or reuses one logo button per id under a wrap-content
 * container, removes logos whose team is no longer listed, rebuilds the navigation dots and resets
 * the scroll. After Init sets m_isRun, Update sizes each logo by which of three rects around the
 * view center holds it, records the centered one as the selection and advances any button-driven
 * scroll. Tapping the centered logo or the name button sends the selected team id through the
 * stored callback.
 */
using System.Collections.Generic;
using System.Linq;
using DataBase;
using UnityEngine;
using Util;

public class SelectTeam : MonoBehaviour
{
    /// <summary>
    /// Receives the original team id of the confirmed choice, not a slot index.
    /// </summary>
    public delegate void CallbackSelectTeamLogo(int in_index);

    /// <summary>
    /// Values are compared with conference_id from the team table: EASTERN is 1 and WESTERN is 2.
    /// </summary>
    private enum eConferenceType
    {
        EASTERN = 1,
        WESTERN,
    }

    [SerializeField] [Header("---チームロゴ用のボタンプレハブ")] private GameObject TeamLogoButtonPrefab;

    [SerializeField] [Header("---スクロールオブジェクト")] private GameObject ScrollView;

    [SerializeField] [Header("---無限スクロール用コンポーネント")] private UIWrapContent WrapContent;

    [SerializeField] [Header("---チーム名")] private UILabel TeamNameLabel;

    /// <summary>
    /// 画面下部のアイコン群(画面サイズ用のコライダーなので、必ず入れること)
    /// </summary>
    [SerializeField] [Header("---画面下部のアイコン群")] private NavigationIconCreator NavigationIcon;

    [SerializeField] [Header("---ボタンの画像(黒い方)")] private UISprite ButtonBackgroundSprite;

    [SerializeField] [Header("---ボタンのコライダー")] private BoxCollider ButtonCollider;

    private UIPanel m_scrollViewPanel;

    private CallbackSelectTeamLogo m_callback;
    private bool m_isRun;

    /// <summary>
    /// Three itemSize squares in scroll-view space: one centered on x 0, and one shifted a whole
    /// itemSize to each side.
    /// </summary>
    private Rect m_centerRect; //中心のチーム
    private Rect m_leftSideRect; //左隣接しているロゴ
    private Rect m_rightSideRect; //右隣接しているロゴ

    private Vector3 m_startPos;
    private Vector3 m_endPos;

    /// <summary>
    /// m_moveValue runs from 0 to 1 as the progress of a button scroll from m_startPos to m_endPos,
    /// and m_isMoveing blocks new button scrolls until that progress reaches 1.
    /// </summary>
    private bool m_isMoveing;
    private float m_moveValue;

    private List<int> m_westernTeamList;
    private List<int> m_easternTeamList;

    //イーストウエスト切り替え
    private UIButton EasternButton;
    private UIButton WesternButton;

    //生成されたスプライト
    private Dictionary<int, UISprite> m_TeamLogoDictionary = new Dictionary<int, UISprite>();

    //ロゴ生成するときはこれをかます
    private List<int> m_useOriginalTeamId = new List<int>();

    public bool Active
    {
        get { return this.gameObject.activeSelf; }
        set { this.gameObject.SetActive(value); }
    }

    // Use this for initialization
    private void Start()
    {
    }

    private void OnDestroy()
    {
        Kill(true);
    }

    /// <summary>
    /// Set on the first running Update and never cleared, so logo centering happens only once in
    /// this component's life.
    /// </summary>
    private bool isStart = false;

    /// <summary>
    /// Destroys each logo's parent button object and then nulls the dictionary, which Init
    /// recreates when it finds it null.
    /// </summary>
    private void DictionaryDelete()
    {
        if (m_TeamLogoDictionary != null)
        {
            var keys = m_TeamLogoDictionary.Keys;
            int[] tempKeyList = new int[keys.Count];
            if (m_TeamLogoDictionary.Count > 0)
            {
                keys.CopyTo(tempKeyList, 0);
                for (int i = 0; i < m_TeamLogoDictionary.Count; i++)
                {
                    if (m_TeamLogoDictionary.ContainsKey(tempKeyList[i]))
                    {
                        Object.Destroy(m_TeamLogoDictionary[tempKeyList[i]].transform.parent.gameObject);
                    }
                }
            }
            m_TeamLogoDictionary.Clear();
            m_TeamLogoDictionary = null;
        }
    }

    /// <summary>
    /// メモリ破棄
    /// </summary>
    public void Kill(bool in_isDestory = false)
    {
        DictionaryDelete();
        if (NavigationIcon != null)
        {
            NavigationIcon.Kill();
        }
        // OnDestroy passes true and skips this step. Otherwise the panel returns to the origin so
        // a later Init starts at the first logo.
        if (!in_isDestory && m_scrollViewPanel != null)
        {
            m_scrollViewPanel.transform.localPosition = new Vector3(0, 0, 0);
            m_scrollViewPanel.clipOffset = new Vector2(0, 0);
        }

        if (m_useOriginalTeamId != null)
        {
            m_useOriginalTeamId.Clear();
            m_useOriginalTeamId.TrimExcess();
            m_useOriginalTeamId = null;
        }
        // With m_isRun false, Update does nothing until Init runs again.
        m_isRun = false;
        m_moveValue = 0;
        m_isMoveing = false;
    }

    public void OnWesternClick()
    {
        // An active spring gets the origin as its target, which is the same origin Init resets the
        // panel to. Both conference buttons reuse m_callback, so Init must already have stored
        // one.
        SpringPanel SP = ScrollView.GetComponent<SpringPanel>();
        if (SP != null)
        {
            if (SP.enabled)
            {
                SP.target = new Vector3(0, 0, 0);
            }
        }
        Init(true, m_callback);
    }

    public void OnEasternClick()
    {
        // Same spring reset as OnWesternClick, then rebuilds the picker with the eastern list.
        SpringPanel SP = ScrollView.GetComponent<SpringPanel>();
        if (SP != null)
        {
            if (SP.enabled)
            {
                SP.target = new Vector3(0, 0, 0);
            }
        }
        Init(false, m_callback);
    }

    /// <summary>
    /// 役割:表示するオリジナルチームIDをイイ感じにソートする
    /// </summary>
    /// <param name="in_isWestern"></param>
    private void SetupOriginalTeamId(bool in_isWestern)
    {
        // Each conference list is built once and cached, so later calls for that conference do
        // nothing.
        if (in_isWestern)
        {
            if (m_westernTeamList == null)
            {
                var WesternOriginalTeamIstData = new List<DataBase.OriginalTeamData>();
                m_westernTeamList = new List<int>();

                //まずはそのリーグの有効なチームをリストにする
                foreach (var teamData in DataBase.OriginalTeams.AllData)
                {
                    // The loop stops at the first id of 31 or more, so every later row is ignored
                    // whatever its id.
                    if (teamData.original_team_id >= 31)
                    {
                        //ローテーション31、32はランダム用なので外す;
                        break;
                    }

                    if (teamData.conference_id == (int)eConferenceType.WESTERN)
                    {
                        //ウエスタンの場合
                        WesternOriginalTeamIstData.Add(teamData);
                    }
                }

                //有効なチームリストをソートする
                WesternOriginalTeamIstData.Sort((a, b) => a.sequence - b.sequence);

                //ソートされたテーブルをもとに、表示用のオリジナルチームリストにチームIDをぶち込む
                foreach (var Wdata in WesternOriginalTeamIstData)
                {
                    m_westernTeamList.Add(Wdata.original_team_id);
                }
            }
        }
        else
        {
            if (m_easternTeamList == null)
            {
                var EasternOriginalTeamIstData = new List<DataBase.OriginalTeamData>();
                m_easternTeamList = new List<int>();

                //まずはそのリーグの有効なチームをリストにする
                foreach (var teamData in DataBase.OriginalTeams.AllData)
                {
                    if (teamData.original_team_id >= 31)
                    {
                        //ローテーション31、32はランダム用なので外す;
                        break;
                    }

                    if (teamData.conference_id == (int)eConferenceType.EASTERN)
                    {
                        //イースタンの場合
                        EasternOriginalTeamIstData.Add(teamData);
                    }
                }

                //有効なチームリストをソートする
                EasternOriginalTeamIstData.Sort((a, b) => a.sequence - b.sequence);

                //ソートされたテーブルをもとに、表示用のオリジナルチームリストにチームIDをぶち込む
                foreach (var td in EasternOriginalTeamIstData)
                {
                    m_easternTeamList.Add(td.original_team_id);
                }
            }
        }
    }

    private void WigetColorChange(GameObject in_obj, bool in_isActive)
    {
        var wiget = in_obj.GetComponentsInChildren<UIWidget>();
        foreach (var widget in wiget)
        {
            // Active widgets are opaque white and inactive ones are white at half alpha.
            widget.color = in_isActive ? Color.white : new Color(1, 1, 1, 0.5f);
        }
    }

    public void Init(bool in_isWestern, CallbackSelectTeamLogo in_callBack)
    {
        // The conference buttons are found once by child name, spelled as written here, and then
        // cached.
        if (EasternButton == null)
        {
            EasternButton = (this.transform.FindChild("Eastern")).GetComponentInChildren<UIButton>();
        }
        if (WesternButton == null)
        {
            WesternButton = (this.transform.FindChild("WesTern")).GetComponentInChildren<UIButton>();
        }

        m_callback = in_callBack;

        if (m_useOriginalTeamId == null)
        {
            m_useOriginalTeamId = new List<int>();
        }
        // Cleared before refilling so the list holds only the chosen conference.
        m_useOriginalTeamId.Clear();
        SetupOriginalTeamId(in_isWestern);

        if (in_isWestern)
        {
            m_useOriginalTeamId.AddRange(m_westernTeamList);//ウエスタンのリストをロード
            // The chosen conference's button is opaque and the other is at half alpha, both as its
            // default color and on every child widget.
            EasternButton.defaultColor = new Color(1, 1, 1, 0.5f);
            WigetColorChange(EasternButton.gameObject, false);
            WesternButton.defaultColor = new Color(1, 1, 1, 1);
            WigetColorChange(WesternButton.gameObject, true);
        }
        else
        {
            m_useOriginalTeamId.AddRange(m_easternTeamList);//イーストのリストをロード
            EasternButton.defaultColor = new Color(1, 1, 1, 1);
            WigetColorChange(EasternButton.gameObject, true);
            WesternButton.defaultColor = new Color(1, 1, 1, 0.5f);
            WigetColorChange(WesternButton.gameObject, false);
        }


        if (m_TeamLogoDictionary == null)
        {
            m_TeamLogoDictionary = new Dictionary<int, UISprite>();
        }

        //ロゴを生成
        for (int i = 0; i < m_useOriginalTeamId.Count; i++)
        {
            // A slot already in the dictionary keeps its logo and is only repositioned and
            // renamed. A new slot gets a fresh prefab instance moved onto this object's layer.
            if (!m_TeamLogoDictionary.ContainsKey(i))
            {
                //------------ロゴ生成--------------
                var LogoObject = Instantiate(TeamLogoButtonPrefab) as GameObject;
                m_TeamLogoDictionary.Add(i, LogoObject.GetComponentInChildren<UISprite>());
                TeamUtility.ChangeLayersChildlen(LogoObject, LayerMask.LayerToName(this.gameObject.layer));
            }

            var trans = m_TeamLogoDictionary[i].gameObject.transform.parent;
            trans.parent = WrapContent.gameObject.transform;
            // Slots are laid out 150 units apart from x 0, so slot 2 sits at x 300.
            trans.localPosition = new Vector3(0 + (i * 150), 0, 0);
            trans.localScale = new Vector3(1, 1, 1);
            // The logo_<slot> name is the only link back to the slot, because the click handler
            // and Update both parse the number after the underscore.
            trans.gameObject.name = "logo_" + i;
            trans.gameObject.SetActive(true);

            //名前を変更(width=180)
            m_TeamLogoDictionary[i].spriteName = DataBase.OriginalTeams.Get(m_useOriginalTeamId[i]).team_logo_id;
            //---------------------- ボタンにイベント付加
            var button = trans.gameObject.GetComponent<UIButton>();
            // The handler reads the slot from the clicked button's name and calls back only when
            // that slot equals m_selectIndex, so tapping a side logo does nothing.
            EventDelegate.Add(button.onClick, () =>
            {
                int index = int.Parse(UIButton.current.name.Split('_')[1]);
                if (m_selectIndex == index)
                {
                    m_callback(m_useOriginalTeamId[index]);
                }
            });
        }

        //------破棄予定のチームを破棄
        var deleteList = new List<int>();
        // A logo stays only if the number in the third underscore-separated part of its sprite
        // name is a listed team id. Keys are gathered first and removed afterwards, because
        // removing while enumerating Keys would throw.
        foreach (var key in m_TeamLogoDictionary.Keys)
        {
            if (!m_useOriginalTeamId.Contains(int.Parse(m_TeamLogoDictionary[key].spriteName.Split('_')[2])))
            {
                deleteList.Add(key);
            }
        }

        for (int i = 0; i < deleteList.Count; i++)
        {
            if (m_TeamLogoDictionary[deleteList[i]] != null)
            {
                var destroyObj = m_TeamLogoDictionary[deleteList[i]].transform.parent;
                Object.Destroy(destroyObj.gameObject);
                Debug.Log("<color=Lime>ts = " + WrapContent.transform.childCount + "</color>");
                m_TeamLogoDictionary.Remove(deleteList[i]);
            }
        }
        //------------------------


        //------ 座標チェック用のRectを作る
        m_scrollViewPanel = ScrollView.GetComponent<UIPanel>();
        // With an itemSize of 150, the center rect spans x -75 to 75, the left one -225 to -75 and
        // the right one 75 to 225, all with y from -75 to 75.
        m_centerRect = new Rect(-WrapContent.itemSize / 2, -WrapContent.itemSize / 2, WrapContent.itemSize,
            WrapContent.itemSize);
        m_leftSideRect = new Rect(-WrapContent.itemSize - (WrapContent.itemSize / 2), -WrapContent.itemSize / 2,
            WrapContent.itemSize, WrapContent.itemSize);
        m_rightSideRect = new Rect(WrapContent.itemSize / 2, -WrapContent.itemSize / 2, WrapContent.itemSize,
            WrapContent.itemSize);
        //-------


        //スクロールビューの位置を戻す
        WrapContent.SortBasedOnScrollMovement();
        // Re-sorts and re-wraps the children, then zeroes both the panel position and the clip
        // offset, which together decide what the panel shows.
        WrapContent.WrapContent();
        m_scrollViewPanel.transform.localPosition = new Vector3(0, 0, 0);
        m_scrollViewPanel.clipOffset = new Vector2(0, 0);


        // The dots are rebuilt for the new count, with dot 0 lit.
        NavigationIcon.Kill();
        NavigationIcon.SetCreateNavigationIcon(m_useOriginalTeamId.Count);


        // The list must hold at least one id, because index 0 is read directly here.
        TeamNameLabel.text = TextDataManagerBase<OriginalTeamNames>.Change(m_useOriginalTeamId[0]);

        // Turns on Update, then moves this whole hierarchy onto its parent's layer.
        m_isRun = true;
        TeamUtility.ChangeLayersChildlen(this.gameObject, LayerMask.LayerToName(this.gameObject.transform.parent.gameObject.layer));
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_isRun)
        {
            //更新をしない
            return;
        }

        //中心位置をロゴの中心に持ってくる
        if (!isStart)
        {
            // Runs once, centering the wrap content on slot 0's logo if a UICenterOnChild is
            // present.
            isStart = true;
            WrapContent.SortBasedOnScrollMovement();
            WrapContent.WrapContent();
            var centerOn = WrapContent.GetComponent<UICenterOnChild>();
            if (centerOn != null)
            {
                centerOn.CenterOn(m_TeamLogoDictionary[0].gameObject.transform);
            }
        }


        //------ 座標をもとにチームのロゴを座標によって大きさ調整
        var keys = m_TeamLogoDictionary.Keys;
        int[] tempKeyList = new int[keys.Count];
        if (m_TeamLogoDictionary.Count > 0)
        {
            keys.CopyTo(tempKeyList, 0);
            for (int i = 0; i < tempKeyList.Length; i++)
            {
                // A logo's x is put into view space by adding the scroll view's offset, while its
                // y stays as it is. For example, a logo at x 300 with the view at -300 gets x 0,
                // which is inside the center rect.
                Vector2 pos =
                    new Vector2(
                        m_TeamLogoDictionary[tempKeyList[i]].gameObject.transform.parent.localPosition.x +
                        ScrollView.transform.localPosition.x,
                        m_TeamLogoDictionary[tempKeyList[i]].gameObject.transform.parent.localPosition.y);

                //入ってたら中心にあるロゴのサイズを変更
                if (m_centerRect.Contains(pos))
                {
                    if (m_TeamLogoDictionary[tempKeyList[i]].gameObject.activeSelf)
                    {
                        // The centered logo gets full scale, alpha 1, depth 3 and a 220 square
                        // collider raised 35. Its slot number becomes m_selectIndex, and the name
                        // label and dots are refreshed to match.
                        ChangeTeamLogo(i, new Vector2(1, 1), new Vector2(220, 220), 3, 1f, 35);
                        //ロゴを選択したとき処理
                        string thisName = m_TeamLogoDictionary[tempKeyList[i]].gameObject.transform.parent.name;
                        m_selectIndex = int.Parse(thisName.Split('_')[1]);

                        TeamNameLabel.text = TextDataManagerBase<DataBase.OriginalTeamNames>.Change(m_useOriginalTeamId[m_selectIndex]);
                        //ボタンコライダーのサイズ調整
                        ButtonCollider.size = new Vector3(ButtonBackgroundSprite.width, ButtonBackgroundSprite.height, 1);

                        //ロゴのアイコンの色を反転させる
                        NavigationIcon.ChangeNavigationIcon(i);
                    }
                }
                else if (m_leftSideRect.Contains(pos) || m_rightSideRect.Contains(pos))
                {
                    //左右隣に居た場合ロゴのサイズ調整
                    if (m_TeamLogoDictionary[tempKeyList[i]].gameObject.activeSelf)
                    {
                        // Neighbours get scale 0.75, alpha 0.6 and depth 2, and logos farther away
                        // get 0.5, 0.3 and 1, so the centered logo is drawn above them.
                        ChangeTeamLogo(tempKeyList[i], new Vector2(0.75f, 0.75f), new Vector2(170, 170), 2, 0.6f);
                    }
                }
                else
                {
                    //圏外のロゴの大きさ調整
                    if (m_TeamLogoDictionary[tempKeyList[i]].gameObject.activeSelf)
                    {
                        ChangeTeamLogo(tempKeyList[i], new Vector2(0.5f, 0.5f), new Vector2(130, 130), 1, 0.3f);
                    }
                }
            }
        }
        //-------

        Moving();
    }

    /// <summary>
    /// Slot of the logo last found in the center rect, starting at 0. The name button and logo taps
    /// confirm this slot.
    /// </summary>
    private int m_selectIndex = 0;

    /// <summary>
    /// 名前のボタン
    /// </summary>
    public void OnNameButton()
    {
        // Sends the team id at the selected slot, not the slot itself.
        m_callback(m_useOriginalTeamId[m_selectIndex]);
    }

    /// <summary>
    /// ロゴのパラメータを変更する関数
    /// </summary>
    private void ChangeTeamLogo(int
        in_index, Vector2 in_localScale, Vector2 in_dimensions, int in_depth, float in_alpha, float in_centerY = 0)
    {
        //ロゴのスケールを変更
        m_TeamLogoDictionary[in_index].transform.localScale = new Vector3(in_localScale.x, in_localScale.y);
        //ロゴのアルファを変える
        m_TeamLogoDictionary[in_index].alpha = in_alpha;
        //ロゴの深さを変える
        m_TeamLogoDictionary[in_index].depth = in_depth;
        //ロゴのコライダーサイズを調整
        m_TeamLogoDictionary[in_index].GetComponentInParent<BoxCollider>().size = new Vector3(in_dimensions.x, in_dimensions.y);
        // The collider is found with GetComponentInParent and is resized and shifted by
        // in_centerY, so the tappable area follows the logo's visible size.
        m_TeamLogoDictionary[in_index].GetComponentInParent<BoxCollider>().center = new Vector3(0, in_centerY, 0);
    }

    /// <summary>
    /// Starts a one-item scroll that moves the view left by itemSize, bringing the right neighbour
    /// to the center. Presses during a move are ignored.
    /// </summary>
    public void OnLeftButtron()
    {
        if (m_isMoveing)
        {
            return;
        }
        m_startPos = ScrollView.transform.localPosition;
        m_endPos = new Vector3(m_startPos.x - WrapContent.itemSize, m_startPos.y, m_startPos.y);
        m_moveValue = 0;

        m_isMoveing = true;
    }

    /// <summary>
    /// Mirrors the left button: the view moves right by itemSize, bringing the left neighbour to
    /// the center.
    /// </summary>
    public void OnRightButton()
    {
        if (m_isMoveing)
        {
            return;
        }
        m_startPos = ScrollView.transform.localPosition;
        m_endPos = new Vector3(m_startPos.x + WrapContent.itemSize, m_startPos.y, m_startPos.y);
        m_moveValue = 0;

        m_isMoveing = true;
    }

    private void Moving()
    {
        if (m_isMoveing)
        {
            // The move takes distance / 300 seconds, so a 150-unit item takes 0.5 s. Progress is
            // clamped at 1, which also ends the move.
            m_moveValue += Time.deltaTime / (Mathf.Abs(m_endPos.x - m_startPos.x) / 300);
            if (m_moveValue >= 1)
            {
                m_isMoveing = false;
                m_moveValue = 1;
            }
            float x = Lerp.EaseInOutCubic(m_moveValue, m_startPos.x, m_endPos.x);
            ScrollView.transform.localPosition = new Vector3(x, m_startPos.y, m_startPos.z);
            // The clip offset is set to the negative of the position, which keeps the clip region
            // in place on screen while the content shifts.
            m_scrollViewPanel.clipOffset = new Vector2(-x, m_scrollViewPanel.clipOffset.y);
        }
    }
}
