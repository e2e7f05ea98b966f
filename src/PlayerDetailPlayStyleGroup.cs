/*
 * Shows the player's type name for the user's own players and a fixed opponent-tactics text
 * otherwise, and does nothing while the parent object is inactive.
 */
using UnityEngine;
using DataBase;
using Network;

public class PlayerDetailPlayStyleGroup : MonoBehaviour
{
    [HeaderAttribute("---選手の所持チームスキル")]
    [SerializeField] private UILabel PlayStyleNameLabel;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    
    public void Setup(PlayerData in_playerData,bool in_isUser = true)
    {
        //アクティブになるのを待つ
        if (transform.parent.gameObject.activeSelf == false)
        {
            return;
        }
        // When in_isUser is false, player_type_id is not read.
        PlayStyleNameLabel.text = in_isUser ?PlayerTypeNames.Change(in_playerData.player_type_id) : TextDataManagerBase<TextResources>.Change("TEAM_OPPONENT_TACTICS");
    }
}
