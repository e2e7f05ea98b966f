/*
 * Runs a recycling vertical list on NGUI. It keeps a fixed pool of row objects, sized to the rows
 * the panel shows plus a buffer, and rebinds rows that scroll out of view to data further along.
 * initTableView copies the data and inserts null placeholders where section headers go. It then
 * binds pool slots from the start index and schedules repositionList, which lays the rows out and
 * sets m_isRun. m_dataTracker maps each bound display index to its pool slot, and itemIsInvisible
 * relies on it to pick rows to move and rebind. Update keeps the scroll bar in step with the list
 * offset, dragging the bar moves the list directly, and item callbacks convert display indices
 * back to raw data indices before raising events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 無限リスト管理クラス
/// </summary>
public class CListPoolCreator : MonoBehaviour {

    /// <summary>
    /// selete game object
    /// </summary>
    /// <param name="in_itemDataIndex">
    /// In_item data index.
    /// </param>
    public delegate void InfiniteItemIsPressed( int 	in_ItemDataIndex, bool in_isDown );

    /// <summary>
    /// The index handed to subscribers has already passed through getRealIndexForIndex, so it
    /// counts rows of the raw data and leaves out header placeholders.
    /// </summary>
    public delegate void InfiniteItemItemIsClicked(int in_ItemDataIndex);

    /// <summary>
    /// Raised from itemIsDrag with the raw data index and the drag delta the row reported.
    /// </summary>
    public delegate void InfiniteItemItemIsDrag(int in_ItemDataIndex, Vector2 in_delta);

    /// <summary>
    /// Inifinits the i tem i s button push.
    /// </summary>
    public delegate void InfiniteItemItemIsButtonPush();

    /// <summary>
    /// Raised by checkListIndex when the row bound to the last display index reports itself, so a
    /// subscriber can append rows with addDataList.
    /// </summary>
    public delegate void AddHistoryata();

    /// <summary>
    /// IsPressFuncNull reports whether this event has any subscriber.
    /// </summary>
    public event InfiniteItemIsPressed       InfiniteItemIsPressedEvent;

    public event InfiniteItemItemIsClicked   InfiniteItemItemIsClickedEvent;

    public event InfiniteItemItemIsDrag      InfiniteItemItemIsDragEvent;

    public event InfiniteItemItemIsButtonPush InfiniteItemItemIsButtonPushEvent;

    public event AddHistoryata               AddHistoryataEvent;

    /// <summary>
    /// Gates most diagnostics, but several Debug.Log calls in the scroll and reposition paths run
    /// whatever this is set to.
    /// </summary>
    [SerializeField]
    public bool     m_isEnableLog   = true;

    /// <summary>
    /// Height of a regular row in panel units. It is used for pool sizing, counting visible rows,
    /// row spacing and the scroll range, so it must match the item prefab.
    /// </summary>
    [SerializeField]
    private float   m_cellHeight    = 94;

    /// <summary>
    /// Prefabs are checked against these tags in Start, and pool objects are told apart by tag
    /// during layout and recycling.
    /// </summary>
    private const string m_listItemTag      = "listItem";
    private const string m_listSectionTag   = "listSection";

    [SerializeField]
    private Transform           m_itemListPrefab;
    [SerializeField]
    private Transform           m_sectionPrefab;
    /// <summary>
    /// When both a table and a grid are set, the table wins as the parent and for Reposition.
    /// </summary>
    [SerializeField]
    private UITable             m_table;
    [SerializeField]
    private UIGrid              m_grid;

    /// <summary>
    /// True while the user drags the scroll bar. scrollBar_ReCaluclation only moves the list while
    /// it is set, and Update stops writing the bar value so the drag is not overwritten.
    /// </summary>
    [SerializeField]
    private bool                m_isScrollBarTouch;

    [SerializeField]
    private UIScrollView        m_scrollView;

    [SerializeField]
    private UIScrollBar         m_scrollBar;
     
    private int                 m_scrollCursor;
    
    /// <summary>
    /// Height of a header row, used in the half-height sums between neighbouring rows.
    /// </summary>
    [SerializeField]
    private float               m_cellSectionHeight;
    /// <summary>
    /// Slot i holds the object whose CListBaseObj.ItemNumber is i. Swapping between item and
    /// section prefabs replaces the object in the slot but keeps the number.
    /// </summary>
    [SerializeField]
    private List<Transform>     m_itemsPool;
    
    /// <summary>
    /// Recomputed by refreshPool as visible rows plus m_extraBuffer; a 470-unit clip height with
    /// 94-unit rows and a buffer of 10 gives 5 + 10 = 15.
    /// </summary>
    private int                 m_poolSize   = 6;
    [SerializeField]
    private int                 m_extraBuffer    = 10;
    
    /// <summary>
    /// Display index, counting header placeholders, of the first row bound by the next
    /// initTableView through refreshTableView.
    /// </summary>
    private int                 m_startIndex;

    /// <summary>
    /// Maps a bound display index to the pool slot number showing it. Hashtable.Add throws on a
    /// duplicate key, so each display index may be bound to one slot only.
    /// </summary>
    private Hashtable           m_dataTracker   = new Hashtable();
    /// <summary>
    /// m_originalData holds the raw rows, while m_dataList holds the same rows with a null
    /// placeholder at each header position; ItemDataIndex values index m_dataList.
    /// </summary>
    private ArrayList           m_originalData  = new ArrayList();
    private ArrayList           m_dataList      = new ArrayList();
    private int                 m_numberOfSections;

    /// <summary>
    /// After initTableViewImp these are display positions, each raw section index shifted by its
    /// own ordinal.
    /// </summary>
    private List<int>           m_sectionsIndices = new List<int>();

    /// <summary>
    /// The section indexes as last passed to initTableViewImp, before shifting.
    /// </summary>
    private List<int>           m_rawSectionsIndices;

    /// <summary>
    /// False until repositionList finishes. While false, Update pins the list to the top and hides
    /// the scroll bar.
    /// </summary>
    private bool                m_isRun;   
    private bool                m_isApplicationQuit;
    /// <summary>
    /// Last pool object that was pressed, dragged or clicked; RefreshSelectItem rebinds it.
    /// </summary>
    private Transform           m_selectObject;
    /// <summary>
    /// Reentrancy guard for itemIsInvisible, which can be called again from row objects while it is
    /// moving rows.
    /// </summary>
    private bool                m_isUpdatingList;

    /// <summary>
    /// The m_table pos y.
    /// </summary>
    private float               m_tablePosY = 0.0f;
    /// <summary>
    /// Carries a scroll target from dragFinish to the next repositionList: the list y offset, the
    /// chosen index and whether setScrollPosition should run.
    /// </summary>
    struct SScrollSave
    {
        public float m_realScrollBarPointY;
        public int   m_SelectIndex;
        public bool  m_isAction;
    }
    private SScrollSave m_sScrollSave;

    /// <summary>
    /// True when nothing subscribes to InfiniteItemIsPressedEvent.
    /// </summary>
    public bool IsPressFuncNull
    {
        get
        {
            return (InfiniteItemIsPressedEvent == null);
        }
    }    
	public UITable Table
	{
		get
		{
			return m_table;
		}
	}

	public UIGrid Grid
	{
		get
		{
			return m_grid;
		}
	}

    /// <summary>
    /// Write-only, so other objects can say when a scroll bar drag starts or ends.
    /// </summary>
    public bool IsScrollBarTouch
    {
        set
        {
            m_isScrollBarTouch = value;
        }
    }

    /// <summary>
    /// While true, scrollBar_ReCaluclation and dragFinish return without moving the list.
    /// </summary>
    public bool IsBackgroundTouch
    {
        get;
        set;
    }

    public UIScrollView ScrollView
    {
        get
        {
            return m_scrollView;
        }
    }

    public UIScrollBar ScrollBar
    {
        get
        {
            return m_scrollBar;
        }
    }

    public float CellHegiht
    {
        get { return m_cellHeight;}
    }

    public List<Transform> ItemPool
    {
        get { return m_itemsPool;}
    }

    /// <summary>
    /// Counts header placeholders as well as data rows; returns 0 after kill or after a clearing
    /// setOriginalData, until the next initTableView.
    /// </summary>
    public int ListCount
    {
        get
        {
            if (null != m_dataList)
            {
                return m_dataList.Count;
            }
            return 0;
        }
    }

    public float TablePosY
    {
        get
        {
            return m_tablePosY;
        }
    }

    /// <summary>
    /// Set false at the start of refreshTableView and true at the end of repositionList, which runs
    /// 0.1 s later, so callers can poll it to know when layout is done.
    /// </summary>
    public bool IsFinishedRefresh
    {
        get;
        set;
    }


    /// <summary>
    /// kill(false) destroys the pool without moving the panel, and the removal matches the onChange
    /// listener added in Start.
    /// </summary>
    void OnDestroy () {
        kill(false);

        if ( m_scrollBar != null )
        {
            EventDelegate.Remove( m_scrollBar.onChange, scrollBar_ReCaluclation );
        }
    }

    /// <summary>
    /// Detaches the scroll bars from the scroll view so that only this component drives the bar
    /// value, through Update and CalclScrollBarValue.
    /// </summary>
    void Awake()
    {
        m_scrollView.verticalScrollBar      = null;
        m_scrollView.horizontalScrollBar    = null;
    }

    /// <summary>
    /// Kill the specified in_isPanelReset.
    /// </summary>
    /// <param name='in_isPanelReset'>
    /// If set to <c> true</c> in panel reset.
    /// </param>
    public void kill ( bool in_isPanelReset = true )
    {
        // Drops all data, trackers and pool objects and nulls the collections. The list is usable
        // again only after initTableView, which recreates the tracker, the data copies and the
        // pool.
        m_isRun = false;

        if ( m_dataTracker != null )
        {
            m_dataTracker.Clear();
            m_dataTracker                  = null;
        }

        if ( m_originalData != null )
        {
            m_originalData.Clear();
            m_originalData.TrimToSize();
            m_originalData = null;
        }
        
        if ( m_dataList != null )
        {
            m_dataList.Clear();
            m_dataList.TrimToSize();
            m_dataList = null;
        }

        if ( m_sectionsIndices != null )
        {
            m_sectionsIndices.Clear();
            m_sectionsIndices.TrimExcess();
            m_sectionsIndices = null;

        }

        // Pool objects are destroyed and the list is nulled, so refreshPool will create a new
        // list.
        if ( m_itemsPool != null )
        {
            for ( int count = 0; count < m_itemsPool.Count; count++ )
            {
                if ( m_itemsPool[count] != null )
                {
                    Destroy(m_itemsPool[count].gameObject);
                    m_itemsPool[count] = null;
                }
            }
            m_itemsPool.Clear();
            m_itemsPool.TrimExcess();
            m_itemsPool = null;
        }

        // Moves the list back to the top and zeroes the clip offset y, so the content and the clip
        // region line up again.
        if ( in_isPanelReset == true )
        {
            // リストをリセット
            transform.localPosition = new Vector3( transform.localPosition.x, 0.0f, transform.localPosition.z );
            if ( m_scrollView.panel != null )
            {
                m_scrollView.panel.clipOffset = new Vector2( m_scrollView.panel.clipOffset.x, 0.0f );
            }
        }
        if ( m_scrollBar != null )
        {
            m_scrollBar.value = 0;
        }

    }

    void Start()
    {
        // Checks the prefab tags, because layout and recycling decide row type by tag; a missing
        // section prefab is allowed.
        if ( m_itemListPrefab == null )
        {
            Debug.LogError("m_itemListPrefab is Null");
        }
        else if ( m_itemListPrefab.tag != m_listItemTag )
        {
            Debug.LogError("m_itemListPrefab is Tag should be " + m_listItemTag);
        }

        if ( m_sectionPrefab != null )
        {
            if ( m_sectionPrefab.tag != m_listSectionTag )
            {
                Debug.LogError("m_sectionPrefab is Tag should be " + m_listSectionTag);
            }
        }

        // The bar starts at 0 and hidden; Update shows it once the data has more rows than fit in
        // the view.
        m_sScrollSave   = new SScrollSave();   
        if ( m_scrollBar != null )
        {
            m_scrollBar.value = 0;
            EventDelegate.Add( m_scrollBar.onChange, scrollBar_ReCaluclation );
            m_scrollBar.gameObject.SetActive( false );
        }

    }

    /// <summary>
    /// Lets the methods that destroy or instantiate pool objects return early during shutdown.
    /// </summary>
    private void OnApplicationQuit()
    {
        m_isApplicationQuit = true;
    }	  

	void Update (){
        // Until the first layout completes, keeps the bar hidden and the list and clip offset at
        // the top every frame.
        if (m_isRun == false)
        {
            if (m_scrollBar != null)
            {
                m_scrollBar.value = 0.0f;
                m_scrollBar.gameObject.SetActive(false);
            }
            // リストをリセット
            transform.localPosition = new Vector3(transform.localPosition.x, 0.0f, transform.localPosition.z);
            m_scrollView.panel.clipOffset = new Vector2(m_scrollView.panel.clipOffset.x, 0.0f);

            return;
        }

        if (m_scrollBar != null && m_dataList != null)
        {
            // Number of whole rows the view shows; a 470-unit view with 94-unit rows gives 5.
            int diplayNum = Mathf.FloorToInt(m_scrollView.panel.GetViewSize().y / m_cellHeight);
            // When every row fits, the bar is hidden and the rest of Update is skipped, including
            // the bar value sync.
            if (m_dataList.Count <= diplayNum)
            {
                m_scrollBar.gameObject.SetActive(false); 
                return;
            }
            else
            {
                m_scrollBar.gameObject.SetActive(true); 
            }

            if (m_dataList.Count <= diplayNum)
            {
                m_scrollBar.barSize = 1.0f;
                return;
            }
            else
            {
                // Thumb size is the visible fraction of rows: 5 of 20 gives 0.25, and 5 of 500
                // gives 0.01, which is raised to 0.03 so the thumb stays grabbable.
                m_scrollBar.barSize = (float)diplayNum / (float)m_dataList.Count;

                if (m_scrollBar.barSize <= 0.03f)
                {
                    m_scrollBar.barSize = 0.03f;
                }
            }
            
        }

        // Only pushes the list position into the bar while the user is not dragging it.
        if (m_isScrollBarTouch == false && m_dataList != null)
        {
            CalclScrollBarValue();
        }
    }

    public void CalclScrollBarValue()
    {
        // Converts the list y offset into a 0–1 bar value over the scroll range, which is total
        // row height minus clip height. With 20 rows of 94 and a 470 clip, the range is 1880 − 470
        // = 1410, and an offset of 705 gives 0.5. The caller must make sure m_dataList is not
        // null.
        if ( m_scrollBar != null )
        {
            float dataPoint = transform.localPosition.y;
            float scrollMax = (m_dataList.Count * m_cellHeight) - m_scrollView.panel.baseClipRegion.w / m_cellHeight * m_cellHeight;
            float result    = dataPoint / scrollMax;
            if (result < 0.0f)
            {
                result = 0.0f;
            }

            if (result >= 1.0f)
            {
                result = 1.0f;
            }

            // スクロールバー点Yをセット
            m_scrollBar.value   = result;
        }
    }

    /// <summary>
    /// onChange handler of the scroll bar, registered in Start.
    /// </summary>
    public void scrollBar_ReCaluclation()
    {
        Debug.Log( "<color=cyan>Call scrollBar_ReCaluclation </color>");

        if (m_dataList != null)
        {
            // When every row fits, the bar is held at 0 and the list is not moved.
            if (m_dataList.Count <= (int)(m_scrollView.panel.GetViewSize().y / m_cellHeight))
            {
                m_scrollBar.value = 0.0f;
                return;
            }
        }
        
        // The list moves only during a bar drag, after layout, and when no background touch is
        // active; before layout the bar is forced to 0.
        if ( (m_isScrollBarTouch == false) || 
            (m_isRun == false) ||
             IsBackgroundTouch == true)
        {
            if ( m_isRun == false )
            {
                m_scrollBar.value = 0.0f;
            }
            return;
        }

        // m_poolSize − m_extraBuffer is the visible row count, so difference is the number of rows
        // that can scroll. With 20 rows and 5 visible, difference is 15, and a bar value of 0.5
        // gives 15 × 94 × 0.5 = 705.
        int difference = m_dataList.Count - (m_poolSize - m_extraBuffer);
        difference = (difference > 0) ? difference : 0;
        float displacement = (difference * m_cellHeight) * m_scrollBar.value;
        if (displacement == Mathf.NaN)
        {
            displacement = 0.0f;
        }

        // The list moves up by the displacement while the clip offset moves down by the same
        // amount, so the visible window slides over the content.
        transform.localPosition = new Vector3(transform.localPosition.x, displacement, transform.localPosition.z);
        m_scrollView.panel.clipOffset = new Vector2(0, -displacement);

        // スクロールバー操作開始
        for (int count = 0; count < m_itemsPool.Count; count++)
        {
            CListBaseObj obj = m_itemsPool[count].GetComponent<CListBaseObj>();
            obj.SetScrollBarTouch(true);
        }
    }
	
	public void dragFinish ()
    {
        // Ends a scroll bar drag. It works out the list offset for the final bar value and the
        // index near it, and leaves the repositioning to the next repositionList through
        // m_sScrollSave.
        if ( IsBackgroundTouch == true )
        {
            return;
        }

        Debug.Log("<color=cyan>Call dragFinish</color>");

        //スクロールバーが使用不可の状態でdragFinish()がおきたとき
        //スクロールバーの値(0.0)
        //領域を超えない為、例え場所が存在してもスクロールされない。
        //そこで処理を止める

        if (m_dataList != null)
        {
            // When every row fits, the bar is reset and nothing else is done.
            if (m_dataList.Count <= (int)(m_scrollView.panel.GetViewSize().y / m_cellHeight))
            {
                m_scrollBar.value = 0.0f;
                return;
            }
        }

        if ( (m_isScrollBarTouch == false) || (m_isRun == false) )
        {
            return;
        }
        //スクロールバー使用終了
        m_isScrollBarTouch = false;

        int difference              = m_dataList.Count - (int)(m_scrollView.panel.GetViewSize().y / m_cellHeight);
        // Offset is the scroll range times the bar value: 20 rows of 94, a 470 view and a value of
        // 0.5 give (1880 − 470) × 0.5 = 705. Result is 705/94 − 1 = 6.5, which floors to index 6.
        m_sScrollSave.m_realScrollBarPointY  = (m_dataList.Count * m_cellHeight - m_scrollView.panel.GetViewSize().y) * 
                                               m_scrollBar.value;

        float Result                         = (m_sScrollSave.m_realScrollBarPointY / m_cellHeight) - 1.0f;//スクロールバー値

        m_sScrollSave.m_SelectIndex          = (int)Mathf.Floor(Result);

        // A negative difference clamps the start index to zero or more and rebuilds the list
        // straight away, instead of waiting for the saved-scroll path.
        if (difference < 0 )
        {
            m_sScrollSave.m_SelectIndex = m_dataList.Count - (int)(m_scrollView.panel.GetViewSize().y / m_cellHeight);
            if ( m_sScrollSave.m_SelectIndex < 0 )
            {
                m_sScrollSave.m_SelectIndex = 0;
            }
            setStartIndex( m_sScrollSave.m_SelectIndex );
            refreshTableView();
            return;
        }
        //スクロール自動処理開始
        m_sScrollSave.m_isAction = true;

        for ( int count = 0; count < m_itemsPool.Count; count++ )
        {
            CListBaseObj obj = m_itemsPool[count].GetComponent<CListBaseObj>();
            if ( obj != null )
            {
                // Only active rows that the panel reports as visible keep their colliders enabled.
                if ( obj.gameObject.activeSelf )
                {
                    if ( ScrollView.panel.IsVisible( obj.BaseLabel ) == true )
                    {
                        obj.setBoxColliderEnable( true );
                    }
                    else
                    {
                        obj.setBoxColliderEnable( false );
					}
                }
            }
            if ( obj != null )
            {
                obj.SetScrollBarTouch(false);
            }
        }
    }

    private void setScrollPosition()
    {
        // Applies the offset saved by dragFinish to the list and the clip region in opposite
        // directions, as scrollBar_ReCaluclation does.
        transform.localPosition = new Vector3(transform.localPosition.x, m_sScrollSave.m_realScrollBarPointY, transform.localPosition.z);
        m_scrollView.panel.clipOffset = new Vector2(0, -m_sScrollSave.m_realScrollBarPointY);

        for ( int count = 0; count < m_itemsPool.Count; count++ )
        {
        }
        
        // Asks the recycling logic about every slot, so rows around the new offset are rebound to
        // the display indices now in view.
        for ( int count = 0; count < m_itemsPool.Count; count++ )
        {
            CListBaseObj obj = m_itemsPool[count].GetComponent<CListBaseObj>();
            itemIsInvisible( obj.ItemNumber );
        }

        // スクロール自動処理終了
        m_sScrollSave.m_isAction = false;
    }

    /// <summary>
    /// Builds a default header caption, such as "Section 2" for ordinal 2.
    /// </summary>
    private string getTitleForSection(int in_index)
    {
        return "Section " + in_index;
    }

    private void listSectionWithIndex( Transform in_tsItem , int in_index )
    {
        // The section receives its ordinal, its position in m_sectionsIndices, rather than a data
        // entry.
        in_tsItem.GetComponent<CListBaseObj>().setUpListData( in_index );
        in_tsItem.GetComponent<CListBaseObj>().SetHeight();
    }
    
    private void listItemWithIndex ( Transform in_tsItem, int in_dataIndex )
    {
        // Passes the m_dataList entry at the display index to the row. When that entry is a string
        // it is also written straight to the row's label.
        in_tsItem.GetComponent<CListBaseObj>().setUpListData( m_dataList[in_dataIndex] );
        in_tsItem.GetComponent<CListBaseObj>().SetHeight();

        string str  = m_dataList[in_dataIndex] as string;
        if ( str != null )
        {
            in_tsItem.GetComponent<CListBaseObj>().BaseLabel.text = str;
        }

    }

    /// <summary>
    /// Refreshs the select item.
    /// </summary>
    public void RefreshSelectItem()
    {
        // Rebinds the selected row from m_dataList using its ItemDataIndex, which is a display
        // index, so the caller must have updated the entry at that position.
        if ( m_selectObject != null )
        {
            CListBaseObj clistBase  = m_selectObject.GetComponent<CListBaseObj>();
            clistBase.setUpListData( m_dataList[ clistBase.ItemDataIndex ] );
            clistBase.SetHeight();
        }
    }

    public void setStartIndex(int in_startIndex)
    {
        // Converts a raw data index to a display index using the current section positions, for
        // use by the next refreshTableView.
        m_startIndex = getJumpIndexForItem( in_startIndex );
    }
    
    public void setOriginalData( ArrayList in_dataList , bool in_isDataClear = true )
    {
        // When clearing, m_dataList becomes null, so ListCount returns 0 and Update stops syncing
        // the bar until initTableView runs. The new data is copied into a fresh ArrayList.
        if ( in_isDataClear == true )
        {
            if ( m_originalData != null )
            {
                m_originalData.Clear();
                m_originalData.TrimToSize();
                m_originalData = null;
            }        
            if ( m_dataList != null )
            {
                m_dataList.Clear();
                m_dataList.TrimToSize();
                m_dataList = null;
            }
        }
        m_originalData = new ArrayList( in_dataList );
    }
    
    public void setSectionIndices( List<int> in_sectionsIndices )
    {
        // The list is stored by reference, so the next initTableView shifts the caller's own list
        // in place. Clearing m_rawSectionsIndices makes refreshTableView use this list instead of
        // the last raw copy.
        if ( in_sectionsIndices != null )
        {
            m_numberOfSections = in_sectionsIndices.Count;
        }
        else
        {
            m_numberOfSections = 0;
        }

        m_sectionsIndices = in_sectionsIndices;
        m_rawSectionsIndices = null;
    }

    /// <summary>
    /// リストの更新
    /// </summary>
    public void refreshTableView ()
    {
        // Rebuilds the list from the stored raw data and m_startIndex.
        IsFinishedRefresh = false;
        
        if (m_isEnableLog)
        {
            if ( m_originalData == null || m_originalData.Count == 0 )
            {
                Debug.LogError("refreshTableView Not Refresh Data : m_originalData");
            }
        }

        // A copy of the raw section indices is passed because initTableViewImp shifts the list it
        // gets. With raw [0,3], one pass gives [0,4]; passing the shifted list again would give
        // [0,5].
        initTableView( m_originalData , (m_rawSectionsIndices != null) ? new List<int>( m_rawSectionsIndices ) : m_sectionsIndices , m_startIndex );
    }

    /// <summary>
    /// リストの初期化
    /// </summary>
    /// <param name="in_dataList"></param>
    /// <param name="in_sectionIndices"></param>
    /// <param name="in_startIndex"></param>
    public void initTableView ( ArrayList in_dataList, List<int> in_sectionIndices = null, int in_startIndex = 0 )
    {
        // Public entry point; the raw data and section indices are copied and shifted inside
        // initTableViewImp.
        initTableViewImp( in_dataList, in_sectionIndices, in_startIndex );
    }

    private void initTableViewImp(ArrayList in_dataList, List<int> in_sectionsIndices, int in_startIndex)
    {
        Vector2 panelSize = m_scrollView.panel.GetViewSize();
        // Dragging is turned off when all rows fit: a 5-row view with 4 rows disables the scroll
        // view.
        if (in_dataList != null && Mathf.FloorToInt(panelSize.y / m_cellHeight) >= in_dataList.Count)
        {
            m_scrollView.enabled = false;
        }
        else
        {
            m_scrollView.enabled = true;
        }


        // With null or empty data m_isRun stays false, so Update keeps the list at the top and the
        // old pool is left in place.
        if (in_dataList == null)
        {
            m_isRun = false;
            return;
        }

        if (in_dataList.Count == 0)
        {
            m_isRun = false;
            return;
        }

        if (in_startIndex < 0)
        {
            in_startIndex = 0;
        }

        // Only a start index of 0 snaps the list to the top; any other start keeps the current
        // offset.
        if (in_startIndex == 0)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0.0f, transform.localPosition.z);
            m_scrollView.panel.clipOffset = new Vector2(m_scrollView.panel.clipOffset.x, 0.0f);
        }

        if (m_scrollBar != null)
        {
            m_isScrollBarTouch = false;
        }

        // The pool is destroyed and recreated before binding, so no slot keeps an old binding.
        refreshPool();

        m_startIndex = in_startIndex;
        m_scrollCursor = in_startIndex;

        if (m_dataTracker == null)
        {
            m_dataTracker = new Hashtable();
        }
        m_dataTracker.Clear();

        m_originalData = new ArrayList(in_dataList);
        m_dataList = new ArrayList(in_dataList);

        if (in_sectionsIndices != null)
        {
            m_numberOfSections = in_sectionsIndices.Count;
            m_rawSectionsIndices = new List<int>(in_sectionsIndices);
            m_sectionsIndices = in_sectionsIndices;
        }
        else
        {
            m_numberOfSections = 0;
            m_rawSectionsIndices = null;
            m_sectionsIndices = new List<int>();
        }

        if (m_numberOfSections > 0)
        {
            // Each raw index is shifted by the headers already inserted before it. Raw [0,3] with
            // 5 rows: null goes in at 0, then at 3 + 1 = 4, giving header, r0, r1, r2, header, r3,
            // r4.
            for (int count = 0; count < m_numberOfSections; count++)
            {
                m_sectionsIndices[count] += count;
                if (m_sectionsIndices[count] < m_dataList.Count)
                {
                    m_dataList.Insert(m_sectionsIndices[count], null);
                }
                else
                {
                    if (m_isEnableLog)
                    {
                        Debug.LogWarning("InitTableViewImp() section Index " + (m_sectionsIndices[count] - count).ToString() + " 値は最後のデータ・インデックスより大きく、無視されます。");
                    }
                    // An index at or past the end is dropped from the list, and the section count
                    // shrinks with it.
                    m_sectionsIndices.RemoveAt(count);
                    m_numberOfSections--;
                }
            }
        }

        int currentPoolIndex = 0;

        // Binds display indices from the start index into slots 0, 1, 2 and so on, until
        // getItemFromPool returns null past the pool size.
        for (int dataCount = m_startIndex; dataCount < m_dataList.Count; dataCount++)
        {
            Debug.Log("<color=lime>setScrollPosition</color>");

            Transform itemObj = getItemFromPool(currentPoolIndex);

            if (itemObj != null)
            {
                // A header position swaps the slot's item object for a new section instance; every
                // other index is bound as a normal row.
                if ((m_sectionsIndices.Contains(dataCount) == true) && (itemObj.tag == m_listItemTag))
                {
                    initSection(itemObj, dataCount, currentPoolIndex);
                }
                else
                {
                    initListItemWithIndex(itemObj, dataCount, currentPoolIndex);
                }

                if (m_isEnableLog)
                {
                    Debug.Log(itemObj.name + "::" + itemObj.tag);
                }

                currentPoolIndex++;
            }
            else
            {
                break;
            }
        }


        // Layout, m_isRun and IsFinishedRefresh all wait for repositionList 0.1 s later, so
        // nothing is positioned when this method returns.
        Invoke("repositionList", 0.100f);
    }

    /// <summary>
    /// Snaps the list to the top and lays it out immediately instead of after the delay.
    /// </summary>
    public void CallRepositionList()
    {
        // リストをリセット
        transform.localPosition = new Vector3(transform.localPosition.x, 0.0f, transform.localPosition.z);
        m_scrollView.panel.clipOffset = new Vector2(m_scrollView.panel.clipOffset.x, 0.0f);

        repositionList();
    }

    private void repositionList()
    {
        // The pool is null after kill, so a delayed call after kill does nothing.
        if (null == m_itemsPool)
        {
            return;
        }

        if (m_table != null)
        {
            m_table.Reposition();
            m_tablePosY = m_table.gameObject.transform.localPosition.y;
        }
        else if (m_grid != null)
        {
            m_grid.Reposition();
        }

        // リストをリポジションするとスクロールバーがリセットされるので戻す
        m_scrollView.SetDragAmount(0.0f, 0.0f, false);
        
        for (int count = 0; count < m_itemsPool.Count; count++)
        {	
			if ( !m_itemsPool[count].gameObject.activeSelf )
			{
				continue;
			}

            // Stacks active slots top-down by slot order: the first item is centred at −47 for
            // 94-unit rows, and the next item at −141. A section of height 40 after an item sits
            // at −47 − (47 + 20) = −114.
            float posY = -((m_cellHeight / 2) + (count * m_cellHeight));

            if (count > 0)
            {
                if (m_itemsPool[count].tag == m_listItemTag)
                {
                    if (m_itemsPool[count - 1].tag == m_listItemTag)
                    {
                        posY = m_itemsPool[count - 1].transform.localPosition.y - m_cellHeight;
                    }
                    else if (m_itemsPool[count - 1].tag == m_listSectionTag)
                    {
                        posY = m_itemsPool[count - 1].transform.localPosition.y -
                               ((m_cellHeight / 2) + (m_cellSectionHeight / 2));
                    }
                }
                else if (m_itemsPool[count].tag == m_listSectionTag)
                {
                    if (m_itemsPool[count - 1].tag == m_listItemTag)
                    {
                        posY = m_itemsPool[count - 1].transform.localPosition.y -
                               ((m_cellHeight / 2) + (m_cellSectionHeight / 2));
                    }
                    else if (m_itemsPool[count - 1].tag == m_listSectionTag)
                    {
                        posY = m_itemsPool[count - 1].transform.localPosition.y - m_cellHeight;
                    }
                }
            }
            else
            {
                if (m_itemsPool[count].tag == m_listSectionTag)
                {
                    posY = -((m_cellSectionHeight / 2) + (count * m_cellSectionHeight));
                }
                else if (m_itemsPool[count].tag == m_listItemTag)
                {
                    posY = -((m_cellHeight / 2) + (count * m_cellHeight));
                }
            }

            m_itemsPool[count].localPosition = new Vector3(m_itemsPool[count].localPosition.x,
                  posY, m_itemsPool[count].localPosition.z);
        }

        // Applies the offset saved by dragFinish once the rows have fresh positions.
        if (m_sScrollSave.m_isAction == true)
        {
            Debug.Log("<color=yellow>repositionList</color>");
            setScrollPosition();
        }

        if (m_isRun == false)
        {
            // Turns on Update's bar sync and the scroll handlers.
            m_isRun = true;
        }

        IsFinishedRefresh = true;
    }

    private void initSection(Transform in_tsItem, int in_dataIndex, int in_poolIndex)
    {
        // Swaps the item object in a slot for a new section instance at initial bind time, keeping
        // the slot number as ItemNumber. Unity's Destroy takes effect at the end of the frame. No
        // CheckListIndexEvent is subscribed for sections.
        if (m_isApplicationQuit)
        {
            return;
        }

        Destroy(in_tsItem.gameObject);

        in_tsItem = Instantiate(m_sectionPrefab) as Transform;
        in_tsItem.GetComponent<CListBaseObj>().ItemNumber = in_poolIndex;
        in_tsItem.name = "item_" + in_dataIndex;
        if ( m_table != null )
        {
            in_tsItem.parent = m_table.transform;
        }
        else if ( m_grid != null )
        {
            in_tsItem.parent = m_grid.transform;

        }

        in_tsItem.GetComponent<CListBaseObj>().ItemDataIndex    = in_dataIndex;
        in_tsItem.GetComponent<CListBaseObj>().ListCreator      = this;
        in_tsItem.GetComponent<CListBaseObj>().BasePanel        = m_scrollView.panel;
        listSectionWithIndex(in_tsItem, m_sectionsIndices.IndexOf(in_dataIndex));
        m_itemsPool[in_poolIndex] = in_tsItem;
        m_dataTracker.Add(m_itemsPool[in_poolIndex].GetComponent<CListBaseObj>().ItemDataIndex,
                            m_itemsPool[in_poolIndex].GetComponent<CListBaseObj>().ItemNumber);

    }

    private int NextPosY(bool in_isDown, int in_poolIndex, string in_tag)
    {
        // Sums the centre-to-centre gaps between neighbouring slots. The total equals every slot's
        // full height minus half the first and last slots' heights, so with 15 item rows of 94 it
        // is 14 × 94 = 1316. Both directions sum the same pairs. in_tag replaces the height of the
        // slot whose ItemNumber is in_poolIndex.
        float max = 0;

        for (int count = 0; count < m_itemsPool.Count; count++)
        {
            if (count == 0 && in_isDown)
            {
                continue;
            }

            if (count >= m_itemsPool.Count - 1 && !in_isDown)
            {
                continue;
            }

            int nextIndex = (in_isDown == true) ? count - 1 : count + 1;
            float currentIdexHeight = 0.0f;
            float nextIndexHeight   = 0.0f;

            currentIdexHeight = ((m_itemsPool[count].tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;
            nextIndexHeight = ((m_itemsPool[nextIndex].tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;

            string currentIndexType = m_itemsPool[count].tag;
            string nextIndexType = m_itemsPool[nextIndex].tag;

            if (!string.IsNullOrEmpty(in_tag))
            {
                if (m_itemsPool[count].GetComponent<CListBaseObj>().ItemNumber == in_poolIndex)
                {
                    currentIdexHeight = ((in_tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;
                }

                if (m_itemsPool[nextIndex].GetComponent<CListBaseObj>().ItemNumber == in_poolIndex)
                {
                    nextIndexHeight = ((in_tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;
                }
            }

            max += (currentIdexHeight + nextIndexHeight);
        }

        return (int)max;
    }

    private int NextPosY(bool in_isDown)
    {
        // Same pairwise sum, read from tags alone: a full row height between two items, half
        // heights between an item and a section, and nothing between two sections.
        float max = 0;

        for (int count = 0; count < m_itemsPool.Count; count++)
        {
            if (count == 0 && in_isDown == true)
            {
                continue;
            }

            if (count == m_itemsPool.Count - 1 && in_isDown == false)
            {
                continue;
            }

            int nextIndex = ( in_isDown == true ) ? count - 1 : count + 1;

            switch (m_itemsPool[count].tag)
            {
                case m_listItemTag:
                    {
                        switch (m_itemsPool[nextIndex].tag)
                        {
                            case m_listItemTag:
                                {
                                    max += m_cellHeight;
                                }
                                break;
                            case m_listSectionTag:
                                {
                                    max += (m_cellHeight / 2) + (m_cellSectionHeight / 2);
                                }
                                break;
                        }
                    }
                    break;

                case m_listSectionTag:
                    {
                        switch (m_itemsPool[nextIndex].tag)
                        {
                            case m_listItemTag:
                                {
                                    max += (m_cellHeight / 2) + (m_cellSectionHeight / 2);
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        return (((int)max));
    }

    private void changeItemToSection(Transform in_tsItem, int in_newIndex, int in_oldIndex)
    {
        // Recycles a row into a header: a new section instance takes the old object's slot, number
        // and position, then moves by the pool's span. With all 94-unit rows it moves 1316 + 47 +
        // 47 = 1410, which is 15 rows.
        if (m_isApplicationQuit)
        {
            return;
        }

        int itemNumber = 0;
        Vector3 itemNewPosition = Vector3.zero;

        // ItemNumber is read only for the two known tags; any other tag leaves slot 0.
        if (in_tsItem.tag == m_listItemTag)
        {
            itemNumber = in_tsItem.GetComponent<CListBaseObj>().ItemNumber;
        }

        if (in_tsItem.tag == m_listSectionTag)
        {
            itemNumber = in_tsItem.GetComponent<CListBaseObj>().ItemNumber;
        }

        itemNewPosition = in_tsItem.localPosition;

        float max = 0;
        string type = in_tsItem.tag;

        Destroy(in_tsItem.gameObject);

        in_tsItem = Instantiate(m_sectionPrefab) as Transform;
        if ( m_table != null )
        {
            in_tsItem.parent = m_table.transform;
        }
        else if ( m_grid != null )
        {
            in_tsItem.parent = m_grid.transform;
        }

        in_tsItem.localPosition         = itemNewPosition;
        in_tsItem.name                  = "item_" + in_newIndex.ToString();
        in_tsItem.GetComponent<CListBaseObj>().ItemNumber       = itemNumber;
        in_tsItem.GetComponent<CListBaseObj>().ItemDataIndex    = in_newIndex;
        in_tsItem.GetComponent<CListBaseObj>().ListCreator      = this;
        in_tsItem.GetComponent<CListBaseObj>().BasePanel        = m_scrollView.panel;
        listSectionWithIndex(in_tsItem, m_sectionsIndices.IndexOf(in_newIndex));
        m_itemsPool[itemNumber]         = in_tsItem;

        float currentItemHeight = in_tsItem.GetComponent<CListBaseObj>().CellHeight;
        // The moving row's half height comes from the tag of the object it replaced, and the other
        // half from slot 0 or the last slot, depending on direction.
        currentItemHeight = ((type == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;

        // A smaller new index means the row moves up, above the pool; otherwise it moves down,
        // below it.
        if (in_newIndex < in_oldIndex)
        {
            max = NextPosY(false, itemNumber, in_tsItem.tag);

            itemNumber = 0;
            currentItemHeight += ((m_itemsPool[itemNumber].tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;
            max += currentItemHeight;
            in_tsItem.localPosition += new Vector3(0.0f, max, 0.0f);
        }
        else
        {
            max = NextPosY(true, itemNumber, in_tsItem.tag);

            itemNumber = m_itemsPool.Count - 1;
            currentItemHeight += ((m_itemsPool[itemNumber].tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;
            max += currentItemHeight;
            in_tsItem.localPosition -= new Vector3(0.0f, max, 0.0f);
        }


        // Rekeys the slot from the old display index to the new one. The unboxing cast needs
        // in_oldIndex to be tracked, and Add throws if in_newIndex is already tracked.
        m_dataTracker.Add(in_newIndex, (int)m_dataTracker[in_oldIndex]);
        m_dataTracker.Remove(in_oldIndex);
    }

    void initListItemWithIndex ( Transform in_tsItem, int in_dataIndex, int in_poolIndex )
    {
        // Binds a pool slot to a display index at initial fill. It subscribes checkListIndex so
        // the row can report its index, and it records the slot in m_dataTracker.
        in_tsItem.GetComponent<CListBaseObj>().ItemDataIndex    = in_dataIndex;
        in_tsItem.GetComponent<CListBaseObj>().ListCreator      = this;
        in_tsItem.GetComponent<CListBaseObj>().BasePanel        = m_scrollView.panel;
        in_tsItem.name                                          = "item_" + in_dataIndex.ToString();

        in_tsItem.GetComponent<CListBaseObj>().CheckListIndexEvent  += checkListIndex;
        listItemWithIndex(in_tsItem, in_dataIndex);

        // Hashtable.Add throws on a duplicate display index, which is why initTableViewImp clears
        // the tracker first.
        m_dataTracker.Add( m_itemsPool[in_poolIndex].GetComponent<CListBaseObj>().ItemDataIndex,
                           m_itemsPool[in_poolIndex].GetComponent<CListBaseObj>().ItemNumber );
    }

    private void prepareListItemWithIndex( Transform in_tsItem, int in_newIndex, 
                                           int in_oldIndex, string in_tag = null,
                                           int in_oldPoolIndex = 0 )
    {
        // Moves a recycled row by the pool span plus the two end half-heights. With 15 rows of 94,
        // display 3 moving to 18 shifts down 1316 + 47 + 47 = 1410 units. The row is then rebound
        // to the new display index.
        float max = 0;
        int index = 0;

        float currentHight = 0.0f;
        currentHight = ((in_tsItem.tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;
        if (in_newIndex < in_oldIndex)
        
        {
            max = NextPosY(false, in_oldPoolIndex, in_tag);

            index = 0;
            currentHight += ((m_itemsPool[index].tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;
            max += currentHight;
            in_tsItem.localPosition += new Vector3(0.0f, max, 0.0f);
        }
        else
        {
            max = NextPosY(true, in_oldPoolIndex, in_tag);
            
            index = m_itemsPool.Count - 1;
            currentHight += ((m_itemsPool[index].tag == m_listItemTag) ? m_cellHeight : m_cellSectionHeight) / 2;
            max += currentHight;
            in_tsItem.localPosition -= new Vector3(0.0f, max, 0.0f);
        }

        in_tsItem.GetComponent<CListBaseObj>().ItemDataIndex = in_newIndex;
        in_tsItem.name                                       = "item_" + in_newIndex.ToString();

        // Removing before adding keeps a single checkListIndex subscription on a row that is
        // rebound many times.
        in_tsItem.GetComponent<CListBaseObj>().CheckListIndexEvent  -= checkListIndex;
        in_tsItem.GetComponent<CListBaseObj>().CheckListIndexEvent  += checkListIndex;
        listItemWithIndex(in_tsItem, in_newIndex);

        // Moves the tracker entry from the old display index to the new one; the slot number stays
        // the same.
        m_dataTracker.Add(in_newIndex, (int)m_dataTracker[in_oldIndex]);
        m_dataTracker.Remove(in_oldIndex);
    }

    private void changeSectionToItem(Transform in_tsItem, int in_newIndex, int in_oldIndex)
    {
        // Recycles a header slot into a normal row by putting a new item instance in the same slot
        // at the same position.
        if (m_isApplicationQuit)
        {
            return;
        }

        int itemNumber = 0;
        Vector3 itemNewPosition = Vector3.zero;

        itemNumber = in_tsItem.GetComponent<CListBaseObj>().ItemNumber;

        itemNewPosition = in_tsItem.localPosition;

        string type = in_tsItem.tag;
        in_tsItem.GetComponent<CListBaseObj>().CheckListIndexEvent -= checkListIndex;
        Destroy(in_tsItem.gameObject);

        in_tsItem = Instantiate(m_itemListPrefab) as Transform;
        if ( m_table != null )
        {
            in_tsItem.parent = m_table.transform;
        }
        else if ( m_grid != null )
        {
            in_tsItem.parent = m_grid.transform;
        }

        in_tsItem.localPosition                                 = itemNewPosition;
        in_tsItem.GetComponent<CListBaseObj>().ItemNumber       = itemNumber;
        in_tsItem.GetComponent<CListBaseObj>().ListCreator      = this;
        in_tsItem.GetComponent<CListBaseObj>().BasePanel        = m_scrollView.panel;
        m_itemsPool[itemNumber]                                 = in_tsItem;

        // The old section tag is passed so NextPosY counts this slot at header height in the span;
        // naming, data binding and tracker rekeying happen in prepareListItemWithIndex.
        prepareListItemWithIndex(in_tsItem, in_newIndex, in_oldIndex, type, itemNumber);
    }

    /// <summary>
    ///  プールから呼び出されたオブジェクトが画面外にいるかどうか
    /// </summary>
    /// <param name="in_ItemNumber"></param>
    public void itemIsInvisible(int  in_ItemNumber)
    {
        // Called with a slot number when rows may have left the view. It moves tracked, invisible
        // rows a pool length ahead or behind, towards where the user is scrolling.
        if (m_isUpdatingList == true)
        {
            return;
        }

        m_isUpdatingList = true;

        // With no more rows than pool slots every row is already bound, so nothing is recycled.
        if ( m_dataList.Count > m_poolSize )
        {
            Transform itemObj = m_itemsPool[in_ItemNumber];
            int itemIndex = 0;

            if (itemObj.tag == m_listItemTag ||itemObj.tag == m_listSectionTag)
            {
                itemIndex = itemObj.GetComponent<CListBaseObj>().ItemDataIndex;
            }

            int poolIndex = 0;
            CListBaseObj obj = null;

            // ドラッグUP時、下
            if (m_dataTracker.ContainsKey(itemIndex + 1))
            {
                obj = m_itemsPool[(int)m_dataTracker[itemIndex + 1]].GetComponent<CListBaseObj>();
                if (obj != null && obj.verifyVisibility() == true)
                {
                    poolIndex = itemIndex - (m_extraBuffer / 2);

                    if (m_dataTracker.ContainsKey(poolIndex))
                    {
                        for (int count = poolIndex; count >= 0; count--)
                        {
                            if (m_dataTracker.ContainsKey(count))
                            {
                                obj = m_itemsPool[(int)m_dataTracker[count]].GetComponent<CListBaseObj>();
                                if (obj != null && obj.verifyVisibility() == false)
                                {
                                    itemObj = m_itemsPool[(int)m_dataTracker[count]];

                                    if (count + m_poolSize < m_dataList.Count && count > -1)
                                    {
                                        if (m_sectionsIndices.Contains(count + m_poolSize) == true)
                                        {
                                            changeItemToSection(itemObj, count + m_poolSize, count);
                                        }
                                        else if (itemObj.tag == m_listSectionTag)
                                        {
                                            changeSectionToItem(itemObj, count + m_poolSize, count);
                                        }
                                        else
                                        {
                                            prepareListItemWithIndex(itemObj, count + m_poolSize, count, itemObj.tag, (int)m_dataTracker[count]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The walk stops at the first display index with no bound slot.
                                m_scrollCursor = itemIndex - 1;
                                break;
                            }
                        }
                    }
                }
            }

            // ドラッグUP時UP、上
            if (m_dataTracker.ContainsKey(itemIndex - 1))
            {
                obj = m_itemsPool[(int)m_dataTracker[itemIndex - 1]].GetComponent<CListBaseObj>();
                if (obj != null && obj.verifyVisibility() == true)
                {
                    poolIndex = itemIndex + (m_extraBuffer / 2);

                    if (m_dataTracker.ContainsKey(poolIndex))
                    {
                        for (int count = poolIndex; count < m_dataList.Count; count++)
                        {
                            if (m_dataTracker.ContainsKey(count))
                            {
                                obj = m_itemsPool[(int)m_dataTracker[count]].GetComponent<CListBaseObj>();
                                if (obj != null && obj.verifyVisibility() == false)
                                {
                                    itemObj = m_itemsPool[(int)m_dataTracker[count]];

                                    if (count - m_poolSize > -1 && count < m_dataList.Count)
                                    {
                                        if (m_sectionsIndices.Contains(count - m_poolSize) == true)
                                        {
                                            changeItemToSection(itemObj, count - m_poolSize, count);
                                        }
                                        else if (itemObj.tag == m_listSectionTag)
                                        {
                                            changeSectionToItem(itemObj, count - m_poolSize, count);
                                        }
                                        else
                                        {
                                            prepareListItemWithIndex(itemObj, count - m_poolSize, count, itemObj.tag, (int)m_dataTracker[count]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                m_scrollCursor = itemIndex + 1;
                                break;
                            }
                        }
                    }
                }
            }
        }
        m_isUpdatingList = false;
    }

    private int getJumpIndexForItem(int in_ItemDataIndex)
    {
        // Raw to display index. It finds the last header position below the index and adds that
        // header's ordinal + 1. With positions [0,4], 2 becomes 3 and 5 becomes 7; 0 stays 0.
        if (m_numberOfSections > 0 && in_ItemDataIndex > m_sectionsIndices[0])
        {
            for (int count = m_numberOfSections - 1; count >= 0; count--)
            {
                if (in_ItemDataIndex > m_sectionsIndices[count])
                {
                    in_ItemDataIndex += count + 1;
                    break;
                }
            }
        }

        return in_ItemDataIndex;
    }

    public int getRealIndexForIndex( int in_ItemDataIndex )
    {
        // Display to raw index, the reverse walk. With positions [0,4], display 5 becomes 3 and
        // display 3 becomes 2; indices before any header are unchanged.
        if (m_numberOfSections > 0 && in_ItemDataIndex > m_sectionsIndices[0])
        {
            for (int count = m_numberOfSections - 1; count >= 0; count--)
            {
                if (in_ItemDataIndex > m_sectionsIndices[count])
                {
                    in_ItemDataIndex -= count + 1;
                    break;
                }
            }
        }
        return in_ItemDataIndex;
    }
	
	public void itemIsPressed( int in_ItemDataIndex, bool in_isDown )
    {
        // Ignored while TweenButtonCustom.IsPush is set. Otherwise it records the active row
        // showing this display index as the selection, then raises the event with the raw index.
        if (TweenButtonCustom.IsPush == true)
        {
            return;
        }

        for (int count = 0; count < m_itemsPool.Count; count++)
        {
            if (m_itemsPool[count].gameObject.activeSelf)
            {
                CListBaseObj obj = m_itemsPool[count].GetComponent<CListBaseObj>();
                if (obj.ItemDataIndex == in_ItemDataIndex)
                {
                    m_selectObject = m_itemsPool[count];
                    break;
                }
            }
        }

        in_ItemDataIndex = getRealIndexForIndex(in_ItemDataIndex);

        if (m_isEnableLog)
        {
            Debug.Log("Pressed down item_" + in_ItemDataIndex.ToString() + " " + in_isDown.ToString() );
        }

        if ( InfiniteItemIsPressedEvent != null )
        {
            InfiniteItemIsPressedEvent ( in_ItemDataIndex, in_isDown );
        }
    }

    public void itemIsDrag(int in_ItemDataIndex, Vector2 in_delta )
    {
        // Same selection and index conversion as itemIsPressed, then forwards the drag delta.
        if (TweenButtonCustom.IsPush == true)
        {
            return;
        }

        for (int count = 0; count < m_itemsPool.Count; count++)
        {
            if (m_itemsPool[count].gameObject.activeSelf)
            {
                CListBaseObj obj = m_itemsPool[count].GetComponent<CListBaseObj>();
                if (obj.ItemDataIndex == in_ItemDataIndex)
                {
                    m_selectObject = m_itemsPool[count];
                    break;
                }
            }
        }

        in_ItemDataIndex = getRealIndexForIndex(in_ItemDataIndex);

        if (m_isEnableLog)
        {
            Debug.Log("<color=lime>Clicked item " + in_ItemDataIndex.ToString() + " Vec = " + in_delta.ToString() + "</color>");
        }

        if (InfiniteItemItemIsDragEvent != null)
        {
            InfiniteItemItemIsDragEvent(in_ItemDataIndex, in_delta);
        }
    }

    /// <summary>
    /// Itemsis the push button.
    /// </summary>
    public void itemIsPushButton()
    {
        // Ignored while TweenButtonCustom.IsPush is set; it has no index, so the selection is not
        // touched.
        if (TweenButtonCustom.IsPush == true)
        {
            return;
        }

        if ( InfiniteItemItemIsButtonPushEvent != null )
        {
            Debug.Log("<color=cyan>itemIsPushButton!</color>");
            InfiniteItemItemIsButtonPushEvent();
        }
    }
	
	public void itemClicked( int in_ItemDataIndex )
    {
        // Same selection and index conversion as itemIsPressed, then raises the click event with
        // the raw index.
        if (TweenButtonCustom.IsPush == true)
        {
            return;
        }

        for (int count = 0; count < m_itemsPool.Count; count++)
        {
            if (m_itemsPool[count].gameObject.activeSelf)
            {
                CListBaseObj obj = m_itemsPool[count].GetComponent<CListBaseObj>();
                if (obj.ItemDataIndex == in_ItemDataIndex)
                {
                    m_selectObject = m_itemsPool[count];
                    break;
                }
            }
        }

        in_ItemDataIndex = getRealIndexForIndex(in_ItemDataIndex);

        if (m_isEnableLog)
        {
            Debug.Log("<color=lime>Clicked item " + in_ItemDataIndex.ToString() + "</color>");
        }

        if (InfiniteItemItemIsClickedEvent != null)
        {
            InfiniteItemItemIsClickedEvent(in_ItemDataIndex);
        }
    }

    public Transform getSelectObject()
    {
        // Returns the slot object, which recycling may have rebound to another index since it was
        // selected.
        return m_selectObject;
    }

    /// <summary>
    /// m_itemsPool からオブジェクト取得
    /// </summary>
    /// <param name="in_index"></param>
    /// <returns></returns>
    private Transform getItemFromPool(int in_index)
    {
        // Activates and returns the slot. Indices outside the pool return null, which ends the
        // fill loop in initTableViewImp.
        if (in_index < m_poolSize && in_index >= 0)
        {
            m_itemsPool[in_index].gameObject.SetActive(true);
            return m_itemsPool[in_index];
        }

        return null;
    }

    private void refreshPool ()
    {
        if (m_isApplicationQuit)
        {
            return;
        }

        // Visible rows plus the buffer: a 470-unit clip with 94-unit rows and a buffer of 10 gives
        // 15 slots.
        m_poolSize = (int)(m_scrollView.panel.baseClipRegion.w / m_cellHeight) + m_extraBuffer;

        if (m_isEnableLog)
        {
            Debug.Log("REFRESH POOL SIZE :::" + m_poolSize.ToString());
        }

        if (m_itemsPool == null)
        {
            m_itemsPool = new List<Transform>();
        }

        for (int count = 0; count < m_itemsPool.Count; count++)
        {
            Destroy(m_itemsPool[count].gameObject);
        }
        m_itemsPool.Clear();
        m_itemsPool.TrimExcess();

        // Every new slot starts inactive as an item prefab, numbered by its position, and is
        // activated only when bound.
        for (int count = 0; count < m_poolSize; count++)
        {
            Transform obj = Instantiate(m_itemListPrefab) as Transform;
            obj.gameObject.SetActive(false);
            obj.GetComponent<CListBaseObj>().ItemNumber = count;
            obj.name = "item_" + count.ToString();
            if ( m_table != null )
            {
                obj.parent = m_table.transform;
            }
            else if ( m_grid != null )
            {
                obj.parent = m_grid.transform;
            }

            m_itemsPool.Add(obj);
        }
    }

    public void checkListIndex( int in_listIndex )
    {
        // Fires only for the last display index; with 20 entries in m_dataList that is index 19.
        if (m_dataList.Count - 1 == in_listIndex)
        {
            if (AddHistoryataEvent != null)
            {
                AddHistoryataEvent ();
            }
        }
    }

    /// <summary>
    /// m_dataList and m_originalData must be non-null, meaning initTableView has run since the last
    /// kill or clearing setOriginalData.
    /// </summary>
    public  void addDataList(ArrayList in_addList)
    {
        // Rows are appended after any header placeholders already in m_dataList. The same rows
        // are appended to m_originalData, which holds no placeholders. Recycling picks up the new rows
        // because itemIsInvisible reads m_dataList.Count.
        m_dataList.AddRange( in_addList.ToArray() );
        m_originalData.AddRange( in_addList.ToArray() );
    }
}
