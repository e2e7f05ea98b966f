/*
 * Shows one MVP award row: the award kind's crown colour and name, the winning player's card and
 * face, the score, rarity, owner and how many others won it. Setup stores the stats object and
 * fills the labels through the property setters. It shows the positive group only when both the
 * stats and the player's database entry exist, and the negative group otherwise. Child and parent
 * components are looked up lazily and cached on first use. OnClickDetail reads back what Setup
 * gave the player window and face to open the detail view through the parent Flow.
 */
namespace RENLEZA.Championship.FinalResult
{
	using UnityEngine;
	using DataBase;

	/// <summary>
	/// MVP選手の表示処理を行う基盤です。
	/// </summary>
	public class MvpPlayerIndicator :
		AbstractPlayerListItem
	{
		private Flow m_flow;
		private PlayerWindow m_playerIndicator;
		private PlayerFace m_playerFace;

		// MVPに選ばれた選手の情報。
		private Network.StatsMvpData m_statsMvp;

		// 正常データが設定されている時に表示するオブジェクトのグループ
		[SerializeField] private GameObject m_positiveGroup;
		// 負値データが設定されている時に表示するオブジェクトのグループ
		[SerializeField] private GameObject m_negativeGroup;

		// 選手のレアリティ（★～★★★★★★★★★★の数値）
		[SerializeField] private int m_playerRarity;

		// MVPの種類に応じた色を適用するUIスプライトウィジェット参照
		[SerializeField] private UISprite m_mvpCrownSprite;
		// MVP名を表示するラベルウィジェット参照
		[SerializeField] private UILabel m_mvpName;
		// MVPポイントを表示するラベル参照
		[SerializeField] private UILabel m_mvpScoreLabel;
		// レアリティ表示用のラベルウィジェット参照
		[SerializeField] private UILabel m_playerRarityLabel;
		// MVP取得者を表示するラベルウィジェット参照
		[SerializeField] private UILabel m_ownerNameLabel;
		// 自分以外のMVPを表示するラベル参照
		[SerializeField] private UILabel m_othersLabel;


		/// <summary>
		/// 所属するラウンドの管理機構を返します。
		/// </summary>
		public Flow Flow
		{
			get
			{
				// Looked up from the parents on first access and cached; while no Flow is found it
				// stays null and is searched again on the next access.
				if (m_flow == null) {
					m_flow = GetComponentInParent<Flow>();
				}
				return m_flow;
			}
		}

		/// <summary>
		/// 選手情報を表示するウィンドウの参照を返します。
		/// </summary>
		public PlayerWindow PlayerIndicator
		{
			get
			{
				if (m_playerIndicator == null) {
					// Passing true includes inactive children, so the window is found even while
					// its group is hidden.
					m_playerIndicator = this.GetComponentInChildren<PlayerWindow>(true);
				}
				return m_playerIndicator;
			}
		}

		/// <summary>
		/// 選手の顔表現の参照を返します。
		/// </summary>
		public PlayerFace PlayerFace
		{
			get
			{
				if (m_playerFace == null) {
					m_playerFace = this.GetComponentInChildren<PlayerFace>(true);
				}
				return m_playerFace;
			}
		}


		/// <summary>
		/// 王冠のスプライトに適用する色。
		/// </summary>
		public Color CrownColor
		{
			get { return m_mvpCrownSprite.color; }
			set { m_mvpCrownSprite.color = value; }
		}

		/// <summary>
		/// MVPの名前。
		/// </summary>
		public string MvpName
		{
			get { return m_mvpName.text; }
			set { m_mvpName.text = value; }
		}

		/// <summary>
		/// MVPの得点。
		/// </summary>
		public int MvpScore
		{
			// Reads through the stats object stored by Setup, so it needs Setup to have received
			// non-null data.
			get { return m_statsMvp.score; }
			set
			{
				m_statsMvp.score = value;
				// Writes back into the stored stats object and shows the score with thousands
				// separators, for example 12345 as "12,345".
				m_mvpScoreLabel.text = string.Format("{0:#,0}", m_statsMvp.score);
			}
		}

		/// <summary>
		/// 選手のレアリティ（★の数）。
		/// </summary>
		public int PlayerRarity
		{
			get { return m_playerRarity; }
			set
			{
				m_playerRarity = value;
				// For example, 5 is shown as "★5".
				m_playerRarityLabel.text = string.Format("★{0:#,0}", m_playerRarity);
			}
		}

		/// <summary>
		/// MVP選手の取得者の名前。
		/// </summary>
		public string OwnerName
		{
			get { return m_ownerNameLabel.text; }
			set { m_ownerNameLabel.text = value; }
		}

		/// <summary>
		/// 自分以外の取得者数。0の場合は表示しません。
		/// </summary>
		public int OthersNumber
		{
			get { return m_statsMvp.other_mvp_cnt; }
			set
			{
				m_statsMvp.other_mvp_cnt = value;

				// Label text is the localized format named by its CTLocalize key with the count
				// inserted; the label is hidden when the count is zero or less.
				var lconTarget = m_othersLabel.GetComponent<CTLocalize>();
				lconTarget.Label.text = string.Format(
					TextResources.Change(lconTarget.Key),
					m_statsMvp.other_mvp_cnt
				);
				lconTarget.Label.gameObject.SetActive(0 < m_statsMvp.other_mvp_cnt);
			}
		}


		/// <summary>
		/// MVP選手の情報と種類を指定して設定します。
		/// </summary>
		/// <param name="statsMvp">設定するMVP選手の情報。</param>
		/// <param name="kind">設定するMVP種類。</param>
		/// <param name="coroutineTarget">MVP選手の3Dモデル出力に必要なコルーチン処理ホストのスクリプト参照。</param>
		public void Setup(
			Network.StatsMvpData statsMvp,
			MvpKind kind,
			MonoBehaviour coroutineTarget
		)
		{
			m_statsMvp = statsMvp;

			// valid narrows in two steps: null stats skip everything but the group toggle, and a
			// player id missing from the database leaves the crown and name set but shows the
			// negative group.
			var valid = (statsMvp != null);
			if (valid) {
				this.CrownColor = kind.GetColor();
				this.MvpName = kind.GetName();

				var player = DataBase.Players.Get(statsMvp.user_player.player_id);
				valid &= (player != null);
				if (valid) {
					this.MvpScore = statsMvp.score;
					this.OwnerName = statsMvp.nickname;
					this.OthersNumber = statsMvp.other_mvp_cnt;

					this.PlayerIndicator.Setup(statsMvp.user_player);
					// Set before PlayerFace.Setup; this method's parameter doc ties the host to
					// the 3D model output.
					this.PlayerFace.Model3DCoroutineTarget = coroutineTarget;
					this.PlayerFace.Setup(
						player.player_id,
						statsMvp.original_team_id
					);

					// Star count comes from the Rarities table entry of the player's rarity id,
					// while the label colour is looked up by player id.
					var rarity = Rarities.Get(player.rarity_id);
					this.PlayerRarity = rarity.rarity;
					m_playerRarityLabel.color = PlayerDataUtility.GetPlayerRarityColor(player.player_id);
				}
			}

			m_positiveGroup.SetActive(valid);
			m_negativeGroup.SetActive(!valid);

			// Row index is the MVP kind's numeric value, so the background alternation follows
			// kind order whether or not the data was valid.
			ItemDataIndex = (int)kind;
			this.SetBackgroundAlternately(ItemDataIndex);
		}

		/// <summary>
		/// [MVPを詳しく見る]ボタンが押されたときの処理。
		/// </summary>
		public void OnClickDetail()
		{
			Debug.Log("<color=gray>OnClickDetail</color> '" + this + "'");
			// Uses the user player and team id that Setup handed to the window and face.
			this.Flow.OpenPlayerDetail(
				this.PlayerIndicator.UserPlayer,
				this.PlayerFace.TeamId
			);
		}

		/// <summary>
		/// 初期化処理です。
		/// </summary>
		protected override void init()
		{
		}

		/// <summary>
		/// 双方向リストの移動確認処理です。
		/// </summary>
		protected override bool moveCheck()
		{
			return false;
		}

		/// <summary>
		/// データ設定の処理です。
		/// </summary>
		/// <param name="in_listOneData">データ</param>
		public override void setUpListData(object in_listOneData)
		{
		}
	}
}
