/*
 * Displays one player record as a tappable icon and reports taps through its callback. The owner
 * sets playerData and callback and then calls Init, which fills the labels and sprites and builds
 * userPlayerData from the record's stats.
 */
using UnityEngine;

/// <summary>
/// 選手アイコン.
/// </summary>
public class PlayerIcon : MonoBehaviour
{
    /// <summary>
    /// アイコン選択時のコールバック.
    /// </summary>
    /// <param name="_icon">選択した PlayerIcon のインスタンス</param>
    public delegate void PressedIconCallback(PlayerIcon _icon);

    /// <summary>
    /// 選手データ.
    /// </summary>
    public DataBase.PlayerData playerData { get; set; }

    /// <summary>
    /// プレイヤー育成データ.
    /// </summary>
    public Network.UserPlayerData userPlayerData { get; set; }

    /// <summary>
    /// アイコン選択時のコールバック.
    /// </summary>
    public PressedIconCallback callback { get; set; }

    [Header("プレイヤー名ラベル")]
    [SerializeField]
    private UILabel m_labelName = null;

    [SerializeField]
    [Header("チーム名ラベル")]
    private UILabel m_labelTeam = null;

    [Header("レアリティ画像")]
    [SerializeField]
    private UISprite m_spriteRarity = null;

    [Header("ポジションアイコン")]
    [SerializeField]
    private UISprite m_spritePosition = null;
    /// <summary>
    /// Indexed by position_id_main, so valid ids are 0 to 5: 3 gives the sprite name position_SF, 0
    /// gives position_, and any other id throws IndexOutOfRangeException.
    /// </summary>
    private string[] positions = new string[] { string.Empty, "PG", "SG", "SF", "PF", "C" };

    /// <summary>
    /// 表示する.
    /// </summary>
    public void Init()
    {
        m_labelName.text = playerData.name;
        // Multiplies the sprite's current width, so width 40 with rarity 3 becomes 120; a second
        // Init call would multiply it again.
        m_spriteRarity.width *= playerData.rarity_id;

        // チーム名設定
        m_labelTeam.text = DataBase.ManagerBase<DataBase.OriginalTeams, DataBase.OriginalTeamData>.Get(playerData.original_team_id).name;

        // ポジション設定
        m_spritePosition.spriteName = "position_" + positions[playerData.position_id_main];

        // A new UserPlayerData is made on each Init, carrying the record's id, stats and skill
        // ids.
        userPlayerData = new Network.UserPlayerData();
        userPlayerData.player_id = playerData.player_id;
        userPlayerData.pass      = playerData.pass;
        userPlayerData.passcut   = playerData.passcut;
        userPlayerData.dribble   = playerData.dribble;
        userPlayerData.rebound   = playerData.rebound;
        userPlayerData.block     = playerData.block;
        userPlayerData.stamina   = playerData.stamina;
        userPlayerData.steal     = playerData.steal;
        userPlayerData.skill_id1 = playerData.skill_id1;
        userPlayerData.skill_id2 = playerData.skill_id2;
        userPlayerData.skill_id3 = playerData.skill_id3;
    }

    /// <summary>
    /// アイコンを選択したときのタップ判定用.
    /// </summary>
    public void OnClickButton()
    {
        // A tap with no callback assigned does nothing.
        if (callback != null)
        {
            callback(this);
        }
    }
}
