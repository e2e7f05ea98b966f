/*
 * A popup that filters and sorts a copy of the user's player list by the positions and the sort
 * condition the player picks, then hands the result to TeamUtility.SetAllUserPlayerData. Init or
 * OpenWithPlayers must run before any toggle handler or Decide, because they take a copy of the
 * list, seed the position dictionary and set m_isRun; until then every handler returns early.
 * Decide runs Search, which reads the Conditions snapshot and calls SearchAtPositionDivision,
 * which runs ExtractByPositions and Sort on each selected position. Close plays a shrink-and-fade
 * tween, and only when the tween ends does it pass m_isPositiveAnswer to the stored ChangeEnd
 * callback and hide the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network;
using Util;

public class SearchPopupGroup : Popups.PopupBase
{
    public delegate void ChangeEnd( bool in_isResetting = true);
    /// <summary>
    /// Set by Init and called once when the close tween finishes; it stays null when the popup is
    /// opened through Open or OpenWithPlayers.
    /// </summary>
    ChangeEnd callBackChangeEnd;

    public enum PlayerSortType
    {
        None,               //使用しない
        Stamina_Bench,
        TotalPower,         //総合力
        Level,              //レベル
        Rarity,             //レアリティ
    }
	
	/// <summary>
	/// Starts at None; SetSortType switches it to the chosen condition, or back to None when the
	/// same condition is chosen twice.
	/// </summary>
	PlayerSortType m_searchConditionIndex;
    public SearchPopupGroup.PlayerSortType SearchConditionIndex { get { return m_searchConditionIndex; } }


    public enum Usage
    {
        None,
        TeamEdit,
        Training,
        Breakthrough,
        Transfer,
    }
    /// <summary>
    /// Set in the inspector; Usage.Transfer is the only value the shown code tests, and it is
    /// passed to PlayerDataUtility.SortAsDefault.
    /// </summary>
    [SerializeField]
    Usage m_usage;

    /// <summary>
    /// Filled with false for every position the first time Init runs; Conditions indexes it
    /// directly, so reading Conditions before that throws, and Search catches the exception and
    /// returns false.
    /// </summary>
    Dictionary< PositionId, bool >	m_isSearchPositionDictionary = new Dictionary<PositionId, bool>();
    /// <summary>
    /// Index i is the toggle for PositionId i+1, both in OnPushAllButton and in ChangeIconColor, so
    /// the array order must follow the PositionId values starting at 1.
    /// </summary>
    [SerializeField]
    UIToggle[]          PositionToggleArray;       

    /// <summary>
    /// Index i is the toggle for PlayerSortType i+1, so Stamina_Bench (value 1) sits at index 0 and
    /// Rarity (value 4) at index 3.
    /// </summary>
    [SerializeField]
    UIToggle[]          ConditionToggleArray;      
	
    /// <summary>
    /// Guards every input handler and Decide; set once by Init and never cleared here, so the
    /// dictionary is seeded only on the first open.
    /// </summary>
    bool            m_isRun = false;
    bool            m_isAllCheck = false;

    /// <summary>
    /// Private copy of the list to search; Cancel sets it to null, after which
    /// SearchAtPositionDivision returns null and Search reports failure.
    /// </summary>
    Network.UserPlayerData[]			mChangePlayerList;

    //******************************************************************************
    [SerializeField]
    float AnimatiolnRate = 0.15f;
    [SerializeField]
    TweenAlpha  TwAlpha;
    [SerializeField]
    TweenScale  TwScale;

    /// <summary>
    /// True when at least one position is switched on; a position missing from the dictionary
    /// counts as off.
    /// </summary>
    public bool IsSelectPosition
    {
        get
        {
            bool ret = false;
			for ( int positionId = (int)PositionId.PointGuard ; positionId < (int)PositionId.Max ; positionId ++ )
            {
				var isOk = false;
				var eP = (PositionId)positionId;
				if(m_isSearchPositionDictionary.ContainsKey(eP))
				{
					isOk = m_isSearchPositionDictionary[eP];
				}
                ret |= isOk;
            }

            return ret;
        }
    }

    /// <summary>
    /// Takes the list, then the callback, seeds the dictionary, and restarts the open tween from
    /// zero scale and alpha so every open animates from nothing up to full size.
    /// </summary>
    public void Init(ChangeEnd in_callBackChangeEnd ,Network.UserPlayerData[] list)
    {
        SetupChangePlayerList(list);
        if ( callBackChangeEnd != null )
        {
            callBackChangeEnd = null;
        }
        callBackChangeEnd = in_callBackChangeEnd;

        // Dictionary entries are added only when missing, so choices made in an earlier open
        // survive later calls to Init.
        if ( false == m_isRun )
        {
            for ( int positionId = (int)PositionId.PointGuard ; positionId < (int)PositionId.Max ; positionId ++ )
            {
				var eP = (PositionId)positionId;
				if(m_isSearchPositionDictionary.ContainsKey(eP) == false)
				{
					m_isSearchPositionDictionary.Add( eP , false );
				}
            }
            m_isRun = true;
        }
        // Tweens are started only when the object is active; OpenWithPlayers calls
        // SetVisible(true) first, which lets this branch run when the popup opens.
        if(this.gameObject.activeSelf)
        {
            this.TwScale.gameObject.gameObject.transform.localScale = new UnityEngine.Vector3(0, 0, 0);
            this.TwAlpha.gameObject.GetComponent<UISprite>().alpha = 0;
            this.TwScale   = TweenScale.Begin( this.TwScale.gameObject, this.AnimatiolnRate, new UnityEngine.Vector3( 1 , 1 , 1 ) );
            this.TwScale.from = new UnityEngine.Vector3( 0 , 0 , 0);
            this.TwAlpha   = TweenAlpha.Begin( this.TwAlpha.gameObject, this.AnimatiolnRate, 1f );
            this.TwAlpha.from  = 0 ;
        }
    }

    /// <summary>
    /// A null list falls back to TeamUtility._UserPlayerDataArray; either way the elements are
    /// copied into a new array, so later changes to the caller's array do not alter what is
    /// searched.
    /// </summary>
    private void SetupChangePlayerList(Network.UserPlayerData[] list)
    {
        if (list == null)
        {
            list = TeamUtility._UserPlayerDataArray;
        }

        var playerList = new Network.UserPlayerData[list.Length];
        list.CopyTo(playerList, 0);

        mChangePlayerList = playerList;
    }

    void Start()
    {
        FitToScreenSize();
    }

    #region implemented abstract members of PopupBase
    public override bool Open()
    {
        return OpenWithPlayers(null);
    }
    /// <summary>
    /// Refuses a second open while already open. The enumerable is turned into an array, or null,
    /// which makes Init fall back to the team's full list.
    /// </summary>
    public bool OpenWithPlayers(IEnumerable<Network.UserPlayerData> userPlayers)
    {
        if (this.IsOpened)
        {
            return false;
        }

        this.SetVisible(true);
        this.Init(null, userPlayers != null ? userPlayers.ToArray() : null);
        // Reset so that a popup closed without a successful search reports false to the callback.
        m_isPositiveAnswer = false;
        return true;
    }

    /// <summary>
    /// Returns false while a close tween is running, so repeated presses cannot queue more than one
    /// close.
    /// </summary>
    public override bool Close()
    {
        if (!this.IsOpened)
        {
            return false;
        }
        if (this.IsTweenRunning)
        {
            return false;
        }

        this.TwScale = TweenScale.Begin(this.TwScale.gameObject, this.AnimatiolnRate, new UnityEngine.Vector3(0, 0, 0));
        this.TwScale.from = new UnityEngine.Vector3(1, 1, 1);
        this.TwAlpha = TweenAlpha.Begin(this.TwAlpha.gameObject, this.AnimatiolnRate, 0f);
        this.TwAlpha.from = 1;
        // 終了検出
        EventDelegate.Add(this.TwAlpha.onFinished, () =>
        {
            if (this.callBackChangeEnd != null)
            {
                callBackChangeEnd(this.m_isPositiveAnswer);
            }


            this.SetVisible(false);
            this.IsTweenRunning = false;
            this.OnClosed();
        }, true);
        // Set after the tween is started; the finish handler clears it again, which lets the next
        // Close go ahead.
        this.IsTweenRunning = true;

        return true;
    }

    /// <summary>
    /// Returns true whenever m_isRun is set, even when the search finds nothing; in that case a
    /// one-button dialog is shown, and its button closes the popup with a negative answer.
    /// </summary>
    protected override bool Decide()
    {
        if (!m_isRun)
        {
            return false;
        }

        // On success the answer is marked positive before Close, so the finish handler passes true
        // to the callback.
        if ( Search() == true )
        {
            m_isPositiveAnswer = true;
            Close();
        }
        else
        {
            //******************************************************************************
            string str = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_MESSAGE_NO_PLAYER_SEARCH");

            SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
                                                str,
                                                () =>
                                                {
                                                    SimpleDialogManager.Instance.Exit();
                                                    m_isPositiveAnswer = false;
                                                    Close();
                                                },
                                                null );

        }

        return true;
    }
    /// <summary>
    /// Drops the copied list and closes with a negative answer; the result of Close, false while
    /// already closing, is returned.
    /// </summary>
    protected override bool Cancel()
    {
        mChangePlayerList = null;
        m_isPositiveAnswer = false;

        return Close();
    }
    #endregion
    //--- メニューのオブジェクトのコールバック処理 -----------------------------------

    /// <summary>
    /// 決定ボタン押下コールバック
    /// </summary>
    public void OnSearchCheck()
    {
        this.Decide();
    }

    //決定に使わないので無効化
    public void OnOk()
    {

    }

    public void OnCancel()
    {

    }
    //--- オブジェクトのコールバック実装ここまで -------------------------------------

    public void OnBackStep()
    {
        Cancel();
    }

    /// <summary>
    /// Flips between selecting all positions and none; for example, after two presses every toggle
    /// and dictionary entry is false again.
    /// </summary>
    public void OnPushAllButton()
    {
        if (!m_isRun)
        {
            return;
        }

        m_isAllCheck = !m_isAllCheck;
        for( int i = 0; i < PositionToggleArray.Length; ++i )
        {
            PositionId positionId = (PositionId)(i+1);
            PositionToggleArray[i].value = m_isAllCheck;
            if ( true == m_isSearchPositionDictionary.ContainsKey( positionId ))
            {
                m_isSearchPositionDictionary[ positionId ] = m_isAllCheck;
            }

        }
    }

    /// <summary>
    /// Only child widgets named "Background" are recoloured: white when checked, grey (0.4 per
    /// channel) when unchecked.
    /// </summary>
    void ChangeIconColor(PositionId in_positionId, bool in_isCheckMark)
    {
        foreach (UIWidget widget in PositionToggleArray[(int)in_positionId - 1].GetComponentsInChildren<UIWidget>())
        {
            if (widget.name == "Background")
            {
                widget.color = (true == in_isCheckMark) ? new Color(1.0f, 1.0f, 1.0f) : new Color(0.4f, 0.4f, 0.4f);
            }
        }
    }    

    /// <summary>
    /// Descending by default; OnOrderPush replaces it with the number after the first underscore in
    /// the pressed toggle's name.
    /// </summary>
    SortOrder m_eSortOrder = SortOrder.Descending;
    public void OnOrderPush()
    {
        if ( m_isRun == false )
        {
            return;
        }

        // Only the toggle that turns on sets the order, so the matching turn-off event of the
        // other toggle in the group does not overwrite it.
        if ( UIToggle.current.value == true )
        {
            string[] toggleNameArray = UIToggle.current.name.Split('_');
            int iSearchConditionIndex = int.Parse( toggleNameArray[ 1 ] );
            m_eSortOrder = (SortOrder)iSearchConditionIndex;
        }
    }

    //ポジション
    public void OnTogglePositionPush()
    {
        if (!m_isRun)
        {
            return;
        }

        //ポジションの状態を保持
        UIToggle toggle = UIToggle.current;
        string prefabName = toggle.name;
        string[] toggleNameArray = prefabName.Split('_');
        // The position comes from the toggle name, so a toggle named "Position_2" maps to
        // PositionId 2; a name with no number after the underscore makes int.Parse throw.
        PositionId positionId = (PositionId)(int.Parse(toggleNameArray[1]));
        if (m_isSearchPositionDictionary.ContainsKey(positionId))
        {
            m_isSearchPositionDictionary[positionId] = toggle.value;
        }
        else
        {
            m_isSearchPositionDictionary.Add(positionId, toggle.value);
        }

        ChangeIconColor(positionId, toggle.value);

        Debug.Log("<color=lime>TogglePositionPush = " + prefabName + "</color>");
    }

    //表示条件
    public void OnToggleConditionPush()
    {
        if (!m_isRun)
        {
            return;
        }

        string prefabName = UIToggle.current.name;
        string[] toggleNameArray = prefabName.Split('_');
        SetSortType((PlayerSortType)(int.Parse(toggleNameArray[1])));
    }

    /// <summary>
    /// Clears every condition toggle, then turns one back on. Choosing the current condition again
    /// leaves all toggles off and the sort type at None.
    /// </summary>
    void SetSortType(PlayerSortType sortType)
    {
        for (int i = 0; i < ConditionToggleArray.Length; ++i)
        {
            ConditionToggleArray[i].value = false;
        }

        if (sortType != m_searchConditionIndex)
        {
            ConditionToggleArray[(int)sortType - 1].value = true;
            m_searchConditionIndex = sortType;
        }
        else
        {
            ConditionToggleArray[(int)sortType - 1].value = false;
            m_searchConditionIndex = PlayerSortType.None;
        }

        Debug.Log("<color=lime>ToggleConditionPush = " + sortType + "</color>");
    }

    /// <summary>
    /// Builds a new snapshot on each read, ORing in the flag of each selected position and copying
    /// the current sort type and order.
    /// </summary>
    public SearchConditions Conditions
    {
        get
        {
            SearchConditions conditions;
            conditions = new SearchConditions();

            for ( int positionId = (int)PositionId.PointGuard ; positionId < (int)PositionId.Max ; positionId ++ )
            {
                if (m_isSearchPositionDictionary[(PositionId)positionId])
                {
                    conditions.positionFlags |= PlayerDataUtility.GetPositionFlag((PositionId)positionId);
                }
            }

            conditions.sortType = m_searchConditionIndex;
            conditions.sortOrder = m_eSortOrder;

            return conditions;
        }
    }

    /// <summary>
    /// 指定ポジション以外の選手を除外する
    /// </summary>
    private static UserPlayerData[] ExtractByPositions(IEnumerable<UserPlayerData> userPlayers, PositionFlags positions)
    {
        // With no position flags nothing is filtered, and the whole input is copied to an array.
        if (positions == PositionFlags.None)
        {
            return userPlayers.ToArray();
        }

        var result = userPlayers;
        result = PlayerDataUtility.ExtractPlayers(result, n =>
            {
                // Players whose master record is missing are dropped from the result instead of
                // being matched.
                var playerData = DataBase.Players.Get(n.player_id);
                if (playerData == null)
                {
                    return false;
                }

                return PlayerDataUtility.IsInFlag((PositionId)playerData.position_id_main, positions);
            }
        );
        return result.ToArray();
    }

    /// <summary>
    /// Rarity value from the rarity table; 0 when the record is missing, so such players rank
    /// lowest by rarity.
    /// </summary>
    static int SortItemRarityStar(UserPlayerData userPlayer)
    {
        var rank = DataBase.Rarities.Get(userPlayer.rarity_id);
        return rank != null ? rank.rarity : 0;
    }

    /// <summary>
    /// Used as the last tie-breaker, always ascending, so equal players with the same power and
    /// rarity keep a fixed order; 0 when the player record is missing.
    /// </summary>
    static int SortItemSamePlayerId(UserPlayerData userPlayer)
    {
        var playerData = DataBase.Players.Get(userPlayer.player_id);
        return playerData != null ? playerData.same_player_id : 0;
    }

    //******************************************************************************
    //スターティング、ベンチ
    UserPlayerData[] SortByStartingMember(IEnumerable<UserPlayerData> userPlayers, SortOrder order)
    {
        var result = userPlayers;

        // Delegates to the default team sort and passes whether this popup is used for transfers.
        result = PlayerDataUtility.SortAsDefault(result, m_usage == SearchPopupGroup.Usage.Transfer);

        return result.ToArray();
    }

    //総合力
    UserPlayerData[] SortByTotalPower(IEnumerable<UserPlayerData> userPlayers, SortOrder order)
    {
        var result = userPlayers;

        // Keys run from first to last: total power, then rarity value, then the same-player id;
        // only the first two follow the chosen order.
        if (order == SortOrder.Descending)
        {
            result = result.SortOrderBy(
                  new LinqSorter<UserPlayerData> { func = n => TeamUtility.TotalPower(n), order = SortOrder.Descending }
                , new LinqSorter<UserPlayerData> { func = n => SortItemRarityStar(n), order = SortOrder.Descending }
                , new LinqSorter<UserPlayerData> { func = n => SortItemSamePlayerId(n) }
            );
        }
        else
        {
            result = result.SortOrderBy(
                  new LinqSorter<UserPlayerData> { func = n => TeamUtility.TotalPower(n) }
                , new LinqSorter<UserPlayerData> { func = n => SortItemRarityStar(n) }
                , new LinqSorter<UserPlayerData> { func = n => SortItemSamePlayerId(n) }
            );
        }

        return result.ToArray();
    }

    //レベル
    UserPlayerData[] SortByLevel(IEnumerable<UserPlayerData> userPlayers, SortOrder order)
    {
        var result = userPlayers;

        // Same key chain as the total power sort, with level as the first key.
        if (order == SortOrder.Descending)
        {
            result = result.SortOrderBy(
                  new LinqSorter<UserPlayerData> { func = n => n.level, order = SortOrder.Descending }
                , new LinqSorter<UserPlayerData> { func = n => SortItemRarityStar(n), order = SortOrder.Descending }
                , new LinqSorter<UserPlayerData> { func = n => SortItemSamePlayerId(n) }
            );
        }
        else
        {
            result = result.SortOrderBy(
                  new LinqSorter<UserPlayerData> { func = n => n.level }
                , new LinqSorter<UserPlayerData> { func = n => SortItemRarityStar(n) }
                , new LinqSorter<UserPlayerData> { func = n => SortItemSamePlayerId(n) }
            );
        }
        Debug.Log(result);

        return result.ToArray();
    }


    //レアリティ
    UserPlayerData[] SortByRarity(IEnumerable<UserPlayerData> userPlayers, SortOrder order)
    {
        var result = userPlayers;

        // Only the rarity value follows the chosen order; the same-player id stays ascending, and
        // rarity_id and exp_total stay descending in both branches.
        if (order == SortOrder.Descending)
        {
            result = result.SortOrderBy(
                  new LinqSorter<UserPlayerData> { func = n => SortItemRarityStar(n), order = SortOrder.Descending }
                , new LinqSorter<UserPlayerData> { func = n => SortItemSamePlayerId(n) }
                , new LinqSorter<UserPlayerData> { func = n => n.rarity_id, order = SortOrder.Descending }
                , new LinqSorter<UserPlayerData> { func = n => n.exp_total, order = SortOrder.Descending }
            );
        }
        else
        {
            result = result.SortOrderBy(
                  new LinqSorter<UserPlayerData> { func = n => SortItemRarityStar(n) }
                , new LinqSorter<UserPlayerData> { func = n => SortItemSamePlayerId(n) }
                , new LinqSorter<UserPlayerData> { func = n => n.rarity_id, order = SortOrder.Descending }
                , new LinqSorter<UserPlayerData> { func = n => n.exp_total, order = SortOrder.Descending }
            );
        }

        return result.ToArray();
    }

    UserPlayerData[] Sort(IEnumerable<UserPlayerData> userPlayers, PlayerSortType sortType, SortOrder order = SortOrder.Descending)
    {
        SortMethod sortMethod = null;

        // Any type without its own case, None included, falls through to the default sort.
        switch (sortType)
        {
            case PlayerSortType.Stamina_Bench:
            default:
                sortMethod = this.SortByStartingMember;
                break;
            case PlayerSortType.TotalPower:
                sortMethod = this.SortByTotalPower;
                break;
            case PlayerSortType.Level:
                sortMethod = this.SortByLevel;
                break;
            case PlayerSortType.Rarity:
                sortMethod = this.SortByRarity;
                break;
        }

        if (sortMethod == null)
        {
            return userPlayers.ToArray();
        }

        return sortMethod(userPlayers, order).ToArray();
    }

    public delegate UserPlayerData[] SortMethod(IEnumerable<UserPlayerData> source, SortOrder order);

    public struct SearchConditions
    {
        public PositionFlags positionFlags;
        public PlayerSortType sortType;
        public SortOrder sortOrder;
    }

    public delegate UserPlayerData[] SearchMethod(IEnumerable<UserPlayerData> source, SearchConditions conditions);

    /// <summary>
    /// ポジション分けしたデータを作る
    /// </summary>
    public UserPlayerData[] SearchAtPositionDivision(IEnumerable<UserPlayerData> userPlayers, SearchConditions conditions)
    {
        // A null list, as after Cancel, returns null so that Search reports failure.
        if (userPlayers == null)
        {
            return null;
        }

        // With no positions chosen, the whole list is sorted once without grouping.
        if (conditions.positionFlags == PositionFlags.None)
        {

            return this.Sort(userPlayers, conditions.sortType, conditions.sortOrder);
        }

        var result = new List<UserPlayerData>();

        // Builds one group for each chosen position, in PositionId order, and sorts each group on
        // its own. Because a player is matched only on their main position, each player lands in
        // at most one group; for example, choosing two positions gives that first position's
        // players, sorted, followed by those of the second.
        for ( int positionId = (int)PositionId.PointGuard ; positionId < (int)PositionId.Max ; positionId ++ )
        {
            var eP = (PositionId)positionId;
			var flag = PlayerDataUtility.GetPositionFlag(eP);
			if( conditions.positionFlags.HasFlag(flag) == false )
			{
				continue;
			}
            IEnumerable<UserPlayerData> data = userPlayers;
            data = ExtractByPositions(data, flag);
            // Positions with no matching players add nothing to the result.
            if (data.Count() == 0)
            {
                continue;
            }

            data = this.Sort(data, conditions.sortType, conditions.sortOrder);
            result.AddRange(data);
        }
        return result.ToArray();
    }

    /// <summary>
    /// mChangePlayerListのデータを入力データ元に検索し、結果を設定する
    /// </summary>
    public bool Search()
    {
		// Any exception from building the conditions or running the search is logged and treated
		// as no result.
		var playerList = mChangePlayerList;
		try
		{
			playerList = this.SearchAtPositionDivision(playerList, this.Conditions);
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
			return false;
		}
		// An empty result is a failure, so the team data is only replaced when at least one player
		// matched.
		if (playerList == null || playerList.Length == 0)
		{
			return false;
		}
		TeamUtility.SetAllUserPlayerData(playerList);
        return true;
    }
}
