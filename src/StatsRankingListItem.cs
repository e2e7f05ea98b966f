/*
 * Fills one ranking row from either an overall or an own-ranking entry, looking up the player's
 * master data for name and rarity. Both overloads share the same layout and differ only in where
 * the owner name comes from.
 */
using UnityEngine;
using DataBase;
using Network;

public class StatsRankingListItem : MonoBehaviour
{
    [SerializeField]
    [Header("選手名")]
    private UILabel m_PlayerName;

    [SerializeField]
    [Header("レベル")]
    private UILabel m_PlayerLv;

    [SerializeField]
    [Header("オーナー名")]
    private UILabel m_OwnerName;

    [Header("ポイント")]
    [SerializeField]
    private UILabel m_Point;

    [Header("ランク")]
    [SerializeField]
    private UISprite m_Rank;

    [Header("10位用セット")]
    [SerializeField]
    private GameObject m_Rank10Set;

    [Header("レアリティーの★")]
    [SerializeField]
    private UISprite[] m_Stars;

    //----------------------

    public void SetData(StatsRankingDetailData _data)
    {
        // Player master lookup by id; its rarity id then gives the star count.
        var data = Players.Get(_data.player_id);
        var rarity = Rarities.Get(data.rarity_id).rarity;

        m_PlayerName.text = PlayerNames.ChangeFromSamePlayerId(data.same_player_id);  

        m_PlayerLv.text = TextDataManagerBase<TextResources>.Change("COMMON_LV") + _data.level.ToString();
        m_OwnerName.text = _data.nickname;
        m_Point.text = _data.score.ToString() + TextDataManagerBase<TextResources>.Change("COMMON_POINTS_ENGLISH");

        // Rank 10 hides the number sprite and shows a separate set; other ranks pick a sprite by
        // name, for example rank 3 uses number_count_3.
        if (_data.rank == 10)
        {
            m_Rank.gameObject.SetActive(false);
            m_Rank10Set.SetActive(true);
        }
        else
            m_Rank.spriteName = "number_count_" + _data.rank.ToString();


        // Colours and enables the first rarity stars, so a rarity of 3 turns on stars 0 to 2;
        // m_Stars needs at least that many entries and the rest keep their prefab state.
        for (int i = 0; i < rarity; i++)
        {
            m_Stars[i].color = PlayerDataUtility.GetPlayerRarityColor(data.player_id);
            m_Stars[i].gameObject.SetActive(true);
        }

    }

    public void SetData(OwnerStatsRankingDetailData _data)
    {
        // The owner name comes from the current user rather than from the entry.
        var user = Singleton<GameStateManager>.Instance.User.Value;

        var data = Players.Get(_data.player_id);
        var rarity = Rarities.Get(data.rarity_id).rarity;

        m_PlayerName.text = PlayerNames.ChangeFromSamePlayerId(data.same_player_id);

        m_PlayerLv.text = TextDataManagerBase<TextResources>.Change("COMMON_LV") + _data.level.ToString();
        m_OwnerName.text = user.nickname;
        m_Point.text = _data.score.ToString() + TextDataManagerBase<TextResources>.Change("COMMON_POINTS_ENGLISH");

        if (_data.rank == 10)
        {
            m_Rank.gameObject.SetActive(false);
            m_Rank10Set.SetActive(true);
        }
        else
            m_Rank.spriteName = "number_count_" + _data.rank.ToString();


        for (int i = 0; i < rarity; i++)
        {
            m_Stars[i].color = PlayerDataUtility.GetPlayerRarityColor(data.player_id);
            m_Stars[i].gameObject.SetActive(true);
        }

    }
}
