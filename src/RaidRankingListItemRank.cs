/*
 * Shows one ranking row with a team's name, level, points, rank and logo, and passes a tap on it
 * to the parent view to open that user's team info. Initilize stores the user id and parent view
 * that OnClickTeamInfo later uses.
 */
using UnityEngine;
using DataBase;
using Network;

// ドラッグ処理検知のために存在しているレコードが反応しなくなってしまうので、断じて消さずに残しておくこと。
[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class RaidRankingListItemRank : MonoBehaviour 
{
	/// <summary>
	/// オーナーの名前
	/// </summary>
	[Header("--- UI関連参照 ---")]
	[SerializeField]
	private UILabel m_OwnerName;

	/// <summary>
	/// 経験値
	/// </summary>
	[SerializeField]
	private UILabel m_Level;

	/// <summary>
	/// ポイント
	/// </summary>
	[SerializeField]
	private UILabel m_Raid_Point;

	/// <summary>
	/// 順位のラベル
	/// </summary>
	[SerializeField]
	private UILabel m_RankLabel;

	/// <summary>
	/// 圏外のラベル
	/// </summary>
	[SerializeField]
	private UILabel m_RankOutLabel;

	/// <summary>
	/// ロゴ
	/// </summary>
	[SerializeField]
	private UISprite m_Logo;

	/// <summary>
	/// 個別の背景
	/// </summary>
	[SerializeField]
	private UISprite m_BackGround;

	/// <summary>
	/// ユーザーボタン
	/// </summary>
	[SerializeField]
	private GameObject m_UserButton;
	private int userId;

	private RaidRankingView m_parentView;
	/// <summary>
	/// 初期化関数
	/// </summary>
	public void Initilize(int user_id, string nickName , long raid_point, int rank , int original_team_id , int level
						, RaidRankingView parentView)
	{
		UserData userData = Singleton<GameStateManager>.Instance.User.Value;	// ユーザデータ

		// The signed-in user's own row hides the user button and gets a tinted white background
		// instead.
		if (user_id == NetworkManager.Instance.UserId) {
			m_UserButton.SetActive (false);
			m_BackGround.spriteName = "white_bg";
			m_BackGround.color = new Color (0.168f, 0.482f, 0.6f, 0.7f);
		}
		userId = user_id;

		// オーナーの名前
		m_OwnerName.text = nickName;

		// ポイント
		m_Raid_Point.text = raid_point.ToString();

		// ランキング
		if ( rank == 0 )
		{
			// Rank 0 means the team is out of the ranking, so the out-of-rank label is shown in
			// place of a number.
			m_RankOutLabel.gameObject.SetActive(true);
			m_RankLabel.gameObject.SetActive(false);
		}
		else
		{
			m_RankOutLabel.gameObject.SetActive (false);
			m_RankLabel.text = rank.ToString();
			m_RankLabel.gameObject.SetActive (true);
		}

		// 経験値
		m_Level.text = TextDataManager.Change("COMMON_LV");
		m_Level.text += level.ToString();

		// ロゴ
		m_Logo.spriteName = OriginalTeams.Get(original_team_id).team_logo_id;

		m_parentView = parentView;
	}

	public void OnClickTeamInfo()
	{
		// Does nothing until Initilize has supplied a parent view.
		if ( m_parentView != null )
		{
			m_parentView.DispUserTeamInfo( userId );
		}
	}
}
