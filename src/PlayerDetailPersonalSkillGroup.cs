/*
 * Shows the names of up to three personal skills. They come from the user player data when it is
 * given, and otherwise from the master data. A skill id of 0 shows the no-data text. While the
 * parent object is inactive Setup returns at once, so the labels keep whatever text they had.
 */
using DataBase;
using Network;
using UnityEngine;

public class PlayerDetailPersonalSkillGroup : MonoBehaviour
{
    [HeaderAttribute("---スキル 1")]
    [SerializeField] private UILabel PersonalSkill1_Label;
    [SerializeField]
    [HeaderAttribute("---スキル 2")]
    private UILabel PersonalSkill2_Label;
    [SerializeField]
    [HeaderAttribute("---スキル 3")]
    private UILabel PersonalSkill3_Label;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
    public void Setup(PlayerData in_playerData, Network.UserPlayerData in_userPlayerData)
    {
        //アクティブになるのを待つ
        if (transform.parent.gameObject.activeSelf == false)
        {
            return;
        }

        // When user data is present, it alone decides all three labels, even where its ids are 0
        // and the master record has skills.
        if (in_userPlayerData != null)
        {
            PersonalSkill1_Label.text = (in_userPlayerData.skill_id1 != 0) ?
                SkillNames.Change(in_userPlayerData.skill_id1) : TextResources.Change("COMMON_NO_DATA");

            PersonalSkill2_Label.text = (in_userPlayerData.skill_id2 != 0) ?
                SkillNames.Change(in_userPlayerData.skill_id2) : TextResources.Change("COMMON_NO_DATA");

            PersonalSkill3_Label.text = (in_userPlayerData.skill_id3 != 0) ?
                SkillNames.Change(in_userPlayerData.skill_id3) : TextResources.Change("COMMON_NO_DATA");
        }
        else
        {
            PersonalSkill1_Label.text = (in_playerData.skill_id1 != 0) ?
                SkillNames.Change(in_playerData.skill_id1) : TextResources.Change("COMMON_NO_DATA");

            PersonalSkill2_Label.text = (in_playerData.skill_id2 != 0) ?
                SkillNames.Change(in_playerData.skill_id2) : TextResources.Change("COMMON_NO_DATA");

            PersonalSkill3_Label.text = (in_playerData.skill_id3 != 0) ?
                SkillNames.Change(in_playerData.skill_id3) : TextResources.Change("COMMON_NO_DATA");
        }
    }
}
