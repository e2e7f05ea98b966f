/*
 * Fills ten status labels: the individual parameters followed by a total in the last label. The
 * master-only Setup builds level-1 sample user data. The non-team Setup shows plain values with a
 * coloured total. The team-scene Setup compares position-adjusted values with the base values and
 * adds a coloured difference. GetPlayerParametor builds the base array, and PositilonCheck builds
 * the adjusted one from the player's slot in the starting lineup.
 */
using UnityEngine;

using DataBase;
using Network;
using GameDecisions.StateTypes;

public class PlayerDetailStatusGroup : MonoBehaviour
{
    [HeaderAttribute("---各パラメータ操作用")]
    [SerializeField] private UILabel[] StatusValueLabelArray;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Builds a level-1 instance with 0 exp, and exp_total set to the level-1 requirement for the
    /// master rarity.
    /// </summary>
    private UserPlayerData CopyUserPlayerData(PlayerData in_playerData)
    {
        UserPlayerData userPlayerData = new UserPlayerData();

        userPlayerData.player_id = in_playerData.player_id;
        userPlayerData.level = 1;
        userPlayerData.rarity_id = in_playerData.rarity_id;

        userPlayerData.exp = 0;
        userPlayerData.exp_total = DataBase.PlayerLevels.Get(userPlayerData.level, userPlayerData.rarity_id).exp;
        return userPlayerData;
    }

    public void Setup(PlayerData in_playerData)
    {
        //アクティブになるのを待つ
        if (transform.parent.gameObject.activeSelf == false)
        {
            return;
        }

        var sampleUserPlayerData = CopyUserPlayerData(in_playerData);
        // The sample data is never null, so the values come from GetOneParam rather than from the
        // raw master array.
        var doParams = GetPlayerParametor(in_playerData, sampleUserPlayerData);

        for (int i = 0; i < doParams.Length; i++)
        {
            StatusValueLabelArray[i].text = doParams[i].ToString();
        }
    }

    public void Setup(PlayerData in_playerData, Network.UserPlayerData in_userPlayerData, bool in_isTeamScene, Network.UserTeamData in_team = null)
    {
        //アクティブになるのを待つ
        if (transform.parent.gameObject.activeSelf == false)
        {
            return;
        }

        if (in_isTeamScene)
        {
            Setup(in_playerData, in_userPlayerData, in_team);
        }
        else
        {
            var doParams = GetPlayerParametor(in_playerData, in_userPlayerData);

            // The last entry is the total and is written separately with a colour prefix.
            for (int i = 0; i < doParams.Length - 1; i++)
            {
                StatusValueLabelArray[i].text = doParams[i].ToString();
            }

            StatusValueLabelArray[doParams.Length - 1].text = PlayerDataUtility.GetColorOfTotalPowerString(doParams[doParams.Length - 1])
                                + doParams[doParams.Length - 1].ToString();
        }
    }
    public void Setup(PlayerData in_playerData, Network.UserPlayerData in_userPlayerData, Network.UserTeamData in_team = null)
    {
        //アクティブになるのを待つ
        if (transform.parent.gameObject.activeSelf == false)
        {
            return;
        }

        var doParams = GetPlayerParametor(in_playerData, in_userPlayerData);
        var doPositionParams = PositilonCheck(in_team, in_playerData, in_userPlayerData);

        int diffValue = 0; //差分

        var textColorRed = PlayerDataUtility.GetColorStringWithGameConstants("TEXT_COLOR_RED");
        var textColorBlue = PlayerDataUtility.GetColorStringWithGameConstants("TEXT_COLOR_BLUE");
        for (int i = 0; i < doParams.Length - 1; i++)
        {
            // If the base is 50 and the position value is 55, the label reads "55 " followed by
            // "+5" in red. If the position value is 47, it reads "47 " followed by "-3" in blue,
            // the minus coming from the number itself. With no difference, only the value and a
            // space remain.
            diffValue = doPositionParams[i] - doParams[i];
            StatusValueLabelArray[i].text = doPositionParams[i].ToString() + " " + ((diffValue != 0) ?
            (diffValue < 0 ? textColorBlue : textColorRed + "+") + diffValue + "[-]" : string.Empty);
        }

        diffValue = doPositionParams[doParams.Length - 1] - doParams[doParams.Length - 1];
        StatusValueLabelArray[doParams.Length - 1].text = PlayerDataUtility.GetColorOfTotalPowerString(doPositionParams[doParams.Length - 1])
                            + doPositionParams[doParams.Length - 1] + "[-]" +  " " + ((diffValue != 0) ?
                            (diffValue < 0 ? textColorBlue : textColorRed + "+") + diffValue + "[-]" : string.Empty);
    }

    /// <summary>
    /// 各パラメータの設定
    /// </summary>
    /// <param name="in_playerData">選手の情報</param>
    /// <param name="in_userPlayerData">選手の個体情報</param>
    /// <returns></returns>
    private int[] GetPlayerParametor(PlayerData in_playerData, Network.UserPlayerData in_userPlayerData = null)
    {
        int[] doParams = new int[10];

        var setData = PlayerDataUtility.ToParameterArray(in_playerData);

        // Fills indexes 0 to Stamina-1 from the enum values 1 to Stamina; index 9 is kept for the
        // total.
        for (int i = 1; i <= (int)ParamType.Stamina; i++)
        {
            doParams[i - 1] = (in_userPlayerData == null) ? setData[i - 1] :
                PlayerDataUtility.GetOneParam(in_userPlayerData, (ParamType)i, false);
        }
        doParams[9] = TeamUtility.TotalPower(in_userPlayerData);

        return doParams;
    }

    public int[] PositilonCheck(Network.UserTeamData in_team, PlayerData in_playerData, UserPlayerData in_userPlayer)
    {
        if (in_userPlayer == null)
        {
            // Without user data every entry, the total included, is 0.
            return new int[10];
        }

        Network.UserTeamData checkTeam = new Network.UserTeamData();
        if (in_team == null)
        {
            // With no team given, the first of the user's teams is used.
            checkTeam.CopyFrom(Singleton<GameStateManager>.Instance.UserTeams.Value[0]);
        }
        else
        {
            checkTeam.CopyFrom(in_team);
        }

        // A player who is not in the starting members gets PositionId.None.
        PositionId checkPositionId = CheckStamenPositionId(checkTeam, in_userPlayer.user_player_id);

        int[] doParams = new int[10];

        //各パラメータ
        for (int i = 1; i < (int)ParamType.Stamina; i++)
        {
            doParams[i - 1] = PlayerDataUtility.GetOneParam(in_userPlayer, (ParamType)i, checkPositionId, false);
        }

        doParams[(int)ParamType.Stamina - 1] = PlayerDataUtility.GetOneParam(in_userPlayer, ParamType.Stamina, false);
       
        //総合力
        doParams[9] = GetTotalParam(doParams);

        return doParams;
    }

    private int GetTotalParam(int[] in_paramArray)
    {
        int totalValue = 0;
        for (int i = 0; i < in_paramArray.Length - 1; i++)
        {
            totalValue += in_paramArray[i];
        }

        return totalValue;
    }

    private PositionId CheckStamenPositionId(Network.UserTeamData in_team, int in_userPlayerId)
    {
        var userTeamMemberArray = TeamUtility.GetTeamMemberArray(in_team, UserTeamCategory.StartingMember);

        for (int i = 0; i < userTeamMemberArray.Length; i++)
        {
            if (userTeamMemberArray[i] == in_userPlayerId)
            {
                // Lineup slot i maps to PositionId i + 1, so slot 0 gives position 1.
                return (PositionId)(i + 1);
            }
        }

        return PositionId.None;
    }
}
