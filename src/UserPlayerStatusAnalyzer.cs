/*
 * Builds a status table for user players by combining PlayerDataUtility.GetStatus with membership
 * in championship entry teams. CommunicateToGetEntryTeam fills the entered-id list from the server
 * reply and raises Communicated once that reply is handled. Analyze should run after that, since
 * it only adds InEntry for ids already in the list. Results are stored by user player id and read
 * back through GetStatus.
 */
using System.Collections.Generic;
using Network;

public class UserPlayerStatusAnalyzer
{
    /// <summary>
    /// Returns a copy, so callers cannot change the internal list.
    /// </summary>
    public int[] EntriedUserPlayerIds { get { return m_entriedUserPlayerIds != null ? m_entriedUserPlayerIds.ToArray() : null; } }

    List<int> m_entriedUserPlayerIds;

    Dictionary<int, UserPlayerStatus> m_statusDictionary;

    public UserPlayerStatusAnalyzer()
    {
        m_entriedUserPlayerIds = new List<int>();
        m_statusDictionary = new Dictionary<int, UserPlayerStatus>();
    }

    public override string ToString()
    {
        string result = string.Format("{0} ({1})\n", GetType().Name, m_statusDictionary.Count);

        foreach (int userPlayerId in m_statusDictionary.Keys)
	    {
            result += string.Format("{0}: {1}\n", userPlayerId, m_statusDictionary[userPlayerId]);
	    }

        return result;
    }
    
    public delegate void CommunicatingDelegate(UserPlayerStatusAnalyzer sender);
    public event CommunicatingDelegate Communicating;
    
    public delegate void CommunicatedDelegate(UserPlayerStatusAnalyzer sender);
    public event CommunicatedDelegate Communicated;

    public void CommunicateToGetEntryTeam()
    {
        var message = new MessageChampionshipGetEntryTeams(
            (Message result) =>
            {
                var castResult = result as MessageChampionshipGetEntryTeams;
                // Every user player id of each non-null entry team is appended; a second call
                // appends again, so ids can repeat.
                for (int i = 0; i < castResult.EntryTeams.Length; i++)
                {
                    EntryTeamData entryTeam = castResult.EntryTeams[i];
                    if (entryTeam != null)
                    {
                        int[] userPlayerIds = TeamUtility.GetUserPlayerIds(entryTeam, UserTeamCategory.All);
                        // Add(AddRange) で内容をそのまま追加してくれるのがおどろき
                        m_entriedUserPlayerIds.AddRange(userPlayerIds);
                    }
                }

                Debug.Log("<color=gray>通信完了 チャンピオンシップ登録情報取得</color>");

                OnCommunicated();

                return true;
            }
        );
        message.Send();

        Debug.Log("<color=gray>通信開始 チャンピオンシップ登録情報取得</color>");

        // Communicating is raised after Send returns; Communicated is raised from the reply
        // callback.
        OnCommunicating();
    }

    public void Analyze(UserPlayerData userPlayer)
    {
        Analyze(new UserPlayerData[] { userPlayer });
    }

    public void Analyze(IEnumerable<UserPlayerData> userPlayers)
    {
        UserPlayerStatus status;
        foreach (UserPlayerData userPlayer in userPlayers)
        {
            if (userPlayer == null) { continue; }

            status = PlayerDataUtility.GetStatus(userPlayer);
            // Status flags are combined bitwise, so InEntry is added on top of whatever GetStatus
            // reported. Analyzing a player again overwrites its earlier entry.
            if (m_entriedUserPlayerIds.Contains(userPlayer.user_player_id))
            {
                status |= UserPlayerStatus.InEntry;
            }
            m_statusDictionary[userPlayer.user_player_id] = status;
        }

        Debug.Log("<color=gray>選手解析完了</color>\n" + this);
    }

    public bool IsAnalyzed(int userPlayerId)
    {
        return m_statusDictionary.ContainsKey(userPlayerId);
    }

    public UserPlayerStatus GetStatus(int userPlayerId)
    {
        // Players never passed to Analyze report None.
        if (!IsAnalyzed(userPlayerId)) { return UserPlayerStatus.None; }
        return m_statusDictionary[userPlayerId];
    }

    protected virtual void OnCommunicating()
    {
        if (Communicating != null)
        {
            Communicating.Invoke(this);
        }
    }

    protected virtual void OnCommunicated()
    {
        if (Communicated != null)
        {
            Communicated.Invoke(this);
        }
    }
}
