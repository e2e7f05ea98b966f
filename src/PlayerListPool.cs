/*
 * Builds a player list view once, lets callers read players by index, and tears the view down.
 * Create copies the players into an array, registers them with TeamUtility, fills the table view
 * from TeamUtility's array and subscribes the click callback. Destroy reverses these steps. A
 * created flag allows Create and Destroy only in alternation, and Get works only between the two.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Network;

public class PlayerListPool
{
    #region Variables

    private readonly CListPoolCreator m_listPoolCreator;
    private readonly CListPoolCreator.InfiniteItemItemIsClicked m_onSelectCallback;

    /// <summary>
    /// Only Create sets this and only Destroy clears it.
    /// </summary>
    private bool m_created;

    /// <summary>
    /// Read by Get. It is null before Create and after Destroy, so Get throws then.
    /// </summary>
    private UserPlayerData[] m_userPlayers;

    #endregion // Variables


    #region Properties

    public int ListItemCount
    {
        get { return m_listPoolCreator.ListCount; }
    }

    #endregion // Properties


    #region Constructor

    public PlayerListPool( CListPoolCreator listPoolCreator, CListPoolCreator.InfiniteItemItemIsClicked onSelectCallback )
    {
        m_listPoolCreator = listPoolCreator;
        m_onSelectCallback = onSelectCallback;
    }

    #endregion // Constructor

    #region Methods

    public void Create( IEnumerable<UserPlayerData> userPlayers, int initialPosition = 0 )
    {
        if ( m_created ) {
            Debug.LogWarning( "<color=yellow>選手一覧が既に作られているのにまた作ろうとした！</color>", null );
            return;
        }

        m_userPlayers = userPlayers.ToArray();

        // 使いまわされているため、初期化してやる必要がある
        // 詳しくは TrainingSelectMainScene.OpenRefillPanel で、 TeamUtility.SetAllUserPlayerData を検索するべし
        TeamUtility.SetAllUserPlayerData( m_userPlayers );

        // The view reads TeamUtility's array, so SetAllUserPlayerData must run first.
        m_listPoolCreator.initTableView( new ArrayList( TeamUtility._UserPlayerDataArray ), null, initialPosition );
        m_listPoolCreator.InfiniteItemItemIsClickedEvent += m_onSelectCallback;

        m_created = true;
    }

    public void Destroy()
    {
        if ( !m_created ) {
            Debug.LogWarning( "<color=yellow>選手一覧が作られていないのに破棄しようとした！</color>", null );
            return;
        }

        // Without this, the next Create would add the handler a second time and clicks would
        // invoke it twice.
        m_listPoolCreator.InfiniteItemItemIsClickedEvent -= m_onSelectCallback;
        m_listPoolCreator.kill( true );

        TeamUtility.DataClear();

        m_userPlayers = null;
        m_created = false;
    }

    public UserPlayerData Get( int index )
    {
        return m_userPlayers[index];
    }

    #endregion // Methods
}
