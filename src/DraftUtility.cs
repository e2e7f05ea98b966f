/*
 * Works out how many draws of a draft entry the user's team points can pay for, and maps
 * point-type numbers to icon sprite names; the user is read from GameStateManager on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

public static class DraftUtility
{
    // TeamPointで返す
    public static int CalcTeamPoint(List<DraftData> in_draftDataList)
    {
        // Always uses list index 1, so the list needs at least two entries.
        return CalcTeamPoint(in_draftDataList, 1);
    }
    // 指定データで返す

    public static int CalcTeamPoint(List<DraftData> in_draftDataList, int in_draftType)
    {
        int setPrice = 0;
        UserData user = GameStateManager.Instance.User.Value;
        // The price is normal_price unless campaign_status is 3, which uses price instead; integer
        // division floors, so 250 points at a price of 100 gives 2. When normal_price is 0 or
        // below, the count stays 0 until the payment-type adjustment.
        if (in_draftDataList[in_draftType].normal_price > 0)
        {
            if (in_draftDataList[in_draftType].campaign_status != 3)
            {
                if (in_draftDataList[in_draftType].normal_price == 0)
                {
                    Debug.LogWarning("draftGroup = " + in_draftDataList[in_draftType].draft_group_id + "normal_price = " + in_draftDataList[in_draftType].normal_price);
                    return 0;
                }
                setPrice = user.team_point / in_draftDataList[in_draftType].normal_price;
            }
            else
            {
                if (in_draftDataList[in_draftType].price == 0)
                {
                    Debug.LogWarning("draftGroup = " + in_draftDataList[in_draftType].draft_group_id + "price = " + in_draftDataList[in_draftType].price);
                    return 0;
                }
                setPrice = user.team_point / in_draftDataList[in_draftType].price;
            }
        }

        // For payment_type 2, campaign status 2 adds one draw to the count, and status 1 or 4
        // forces it to exactly 1, overriding the division.
        if (in_draftDataList[in_draftType].payment_type == 2)
        {
            Debug.Log("<color=lime> CampaignStatus = " + in_draftDataList[in_draftType].campaign_status.ToString() + "</color>");
            if (in_draftDataList[in_draftType].campaign_status == 2)
            {
                setPrice++;
            }
            if (in_draftDataList[in_draftType].campaign_status == 1 ||
                in_draftDataList[in_draftType].campaign_status == 4)
            {
                setPrice = 1;
            }
        }
        Debug.Log("<color=yellow>FirendPointDraft Count = " + setPrice + "</color>");

        return setPrice;
    }
    /// <summary>
    /// Only 1, 2 and 3 map to icons; any other value returns an empty string.
    /// </summary>
    public static string getPointIcon(int in_pointTypeIndex)
    {
        switch (in_pointTypeIndex)
        {
        case 1:
            return "Icon_CTcoin";
        case 2:
            return "Icon_Tpoint";
        case 3:
            return "Icon_tickt_entry";
        }
        return string.Empty;
    }
}
