/*
 * Fills one category card on the stats ranking top page with two halves: the overall first entry
 * with its owner, and the user's own first entry. All labels are cleared and both empty labels
 * shown first, then each half is filled only where the entry fields differ from the -1
 * placeholders that StatsRanking uses for missing data. Rank, score and level are checked one by
 * one, so a partial entry shows just the fields it has.
 */
using UnityEngine;
using Network;
using DataBase;

public class StatsRankingTopItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_Rank;

    [SerializeField]
    private UILabel m_Point;

    [SerializeField]
    private UISprite[] m_Stars;

    [SerializeField]
    private UILabel m_PlayerName;

    [SerializeField]
    private UILabel m_Lv;

    [SerializeField]
    private UILabel m_OwnerName;

    [SerializeField]
    private UITexture m_PlayerTex;

    [SerializeField]
    private UILabel m_OwnerEmpty;


    [SerializeField]
    private UILabel m_UserRank;

    [SerializeField]
    private UILabel m_UserPoint;

    [SerializeField]
    private UISprite[] m_UserStars;

    [SerializeField]
    private UILabel m_UserPlayerName;

    [SerializeField]
    private UILabel m_UserLv;

    [SerializeField]
    private UITexture m_UserPlayerTex;

    [SerializeField]
    private UILabel m_UserEmpty;

    //--------------------

    public void SetTopItemInfo(StatsRankingDetailData _allData, OwnerStatsRankingDetailData _user)
    {
        // The current user supplies the team id for the own face texture below.
        var user = Singleton<GameStateManager>.Instance.User.Value;
        m_Rank.text = string.Empty;
        m_Point.text = string.Empty;
        m_PlayerName.text = string.Empty;
        m_Lv.text = string.Empty;
        m_OwnerName.text = string.Empty;
        m_OwnerEmpty.gameObject.SetActive(true);

        m_UserRank.text = string.Empty;
        m_UserPoint.text = string.Empty;
        m_UserPlayerName.text = string.Empty;
        m_UserLv.text = string.Empty;
        m_UserEmpty.gameObject.SetActive(true);

        int rarity = 0;

        // A real player id hides the empty label and fills name, rarity stars, face texture and
        // the owner caption prefixed by CHAMPIONSHIP_RANKING_OWNER.
        if (_allData.player_id != -1)
        { 
            m_OwnerEmpty.gameObject.SetActive(false);
            var playerData = Players.Get(_allData.player_id);
            rarity = Rarities.Get(playerData.rarity_id).rarity;
            m_PlayerName.text = PlayerNames.ChangeFromSamePlayerId(playerData.same_player_id);
            // Stars 0 to rarity minus one are coloured and shown; m_Stars needs at least as many
            // entries as the highest rarity.
            for (int i = 0; i < rarity; i++)
            {
                m_Stars[i].color = PlayerDataUtility.GetPlayerRarityColor(playerData.player_id);
                m_Stars[i].gameObject.SetActive(true);
            }
            m_PlayerTex.mainTexture = TextureManager.GetFaceTexture(_allData.player_id, _allData.original_team_id, true);

            m_OwnerName.text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANKING_OWNER") + _allData.nickname;
        }
        // Each value is joined to its text suffix, so rank 2 gives 2 followed by the COMMON_PLACE
        // text.
        if (_allData.rank != -1) m_Rank.text = _allData.rank + TextDataManagerBase<TextResources>.Change("COMMON_PLACE");
        if (_allData.score != -1) m_Point.text = _allData.score + TextDataManagerBase<TextResources>.Change("COMMON_POINTS_ENGLISH");
        if (_allData.level != -1) m_Lv.text = TextDataManagerBase<TextResources>.Change("COMMON_LV") + _allData.level;

        if (_user.player_id != -1)
        {
            m_UserEmpty.gameObject.SetActive(false);
            var playerData = Players.Get(_user.player_id);
            rarity = Rarities.Get(playerData.rarity_id).rarity;
            m_UserPlayerName.text = PlayerNames.ChangeFromSamePlayerId(playerData.same_player_id);
            for (int i = 0; i < rarity; i++)
            {
                m_UserStars[i].color = PlayerDataUtility.GetPlayerRarityColor(playerData.player_id);
                m_UserStars[i].gameObject.SetActive(true);
            }
            // The own face uses the user's original team id, while the overall face uses the
            // entry's original_team_id.
            m_UserPlayerTex.mainTexture = TextureManager.GetFaceTexture(_user.player_id, user.original_team_id, true);
        }
        if (_user.rank != -1) m_UserRank.text = _user.rank.ToString() + TextDataManagerBase<TextResources>.Change("COMMON_PLACE");
        if (_user.score != -1) m_UserPoint.text = _user.score.ToString() + TextDataManagerBase<TextResources>.Change("COMMON_POINTS_ENGLISH");
        if (_user.level != -1) m_UserLv.text = TextDataManagerBase<TextResources>.Change("COMMON_LV") + _user.level.ToString();
    }
}
