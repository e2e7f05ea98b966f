/*
 * Shows the team's final rank as a row of animated digit objects under a message naming the entry
 * category. Setup rebuilds the message and replaces the digit objects with new ones made from the
 * rank. When the window starts opening, the grid is laid out and shrunk for longer ranks, and each
 * digit's animation starts with its own delay. Setup has to run before the window opens, since the
 * opening handler reads the digit array it creates.
 */
namespace RENLEZA.Championship.FinalResult
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Network;
	using DataBase;
	using Popups;

	/// <summary>
	/// 自分のチームが出場した大会結果における順位を表示するウィンドウです。
	/// </summary>
	public sealed class YourTeamRankPopup :
		AbstractPopup
	{
		[Header("UI")]
		[Header("--- 桁別の順位数値を表示するラベルオブジェクトのプレハブ ---")]
		[SerializeField] private GameObject m_rankDigitPrefab;
		[Header("--- 順位の前に表示するラベル ---")]
		[SerializeField] private UILabel m_messagePreLabel;
		[Header("--- 順位の数値スプライトを整頓するグリッド ---")]
		[SerializeField] private UIGrid m_rankDigitsGrid;
		private RankNumberDigit[] m_rankNumberDigits;

		[SerializeField, Header("--- アニメーション再生の遅延時間（秒単位） ---")]
		private float m_delay = 1.0f;
		[Header("--- 数字アニメーションの間隔（秒単位） ---")]
		[SerializeField] private float m_interval = 0.5f;

		/// <summary>
		/// ウィンドウの種類を返します。
		/// 継承先のウィンドウに合わせて種類を登録して対応させてください。
		/// </summary>
		public override Kind PopupKind
		{
			get { return Kind.YourTeamRank; }
		}

		private void Awake()
		{
			this.Opening += this.OnSelfOpening;
		}

		private void OnDestroy()
		{
			this.Opening -= this.OnSelfOpening;
		}

		/// <summary>
		/// ウィンドウの各表示オブジェクトの表示を行います。
		/// </summary>
		/// <param name="userResult">自分のチームの大会結果。</param>
		public void Setup(ChampionshipUserResultData userResult)
		{
			var localize = m_messagePreLabel.GetComponent<CTLocalize>();
			var message = TextResources.Change(localize.Key);
			// Message is the localized format named by the label's CTLocalize key, with the
			// category name inserted.
			var name = CategoryUtility.GetName(userResult.entry_category, false);
			localize.Label.text = string.Format(message, name);

			// Old digits are destroyed before new ones are created, so a repeated Setup does not
			// leave extra digits.
			this.DeleteDigits(m_rankNumberDigits);
			m_rankNumberDigits = this.CreateDigits(userResult.rank);
		}

		/// <summary>
		/// 順位を構成する数値を配置します。
		/// </summary>
		private RankNumberDigit[] CreateDigits(int rankNumber)
		{
			// 順位の数値の桁の配列
			var digits = rankNumber.GetNumbersDivideIntoDigit();

			// 順位を示す数値の配置
			var lconGroup = new List<RankNumberDigit>(digits.Length);

			for (var i = 0; i < digits.Length; i++) {
				var digit = digits[i];

				var lconObj = Instantiate(m_rankDigitPrefab) as GameObject;
				lconObj.SetParent(m_rankDigitsGrid);
				// Named by position and value, for example "Figure 0 (3)".
				lconObj.name = "Figure " + i + " (" + digit + ")";

				var num = lconObj.GetComponent<RankNumberDigit>();
				num.SetNumber(digit);

				lconGroup.Add(num);
			}

			return lconGroup.ToArray();
		}
		
		/// <summary>
		/// 順位を構成する数値を削除します。
		/// </summary>
		private void DeleteDigits(RankNumberDigit[] digits)
		{
			if (digits != null) {
				for (var i=0; i<digits.Length; i++) {
					Destroy(digits[i].gameObject);
				}
			}
		}

		/// <summary>
		/// ウィンドウが開き始めたときの処理。
		/// </summary>
		private void OnSelfOpening(BlackWindowPopup popup)
		{
			if (popup == this) {
				Reposition();
			}

			this.RunAnimations();
		}

		/// <summary>
		/// 再配置処理。
		/// </summary>
		[ContextMenu("Reposition")]
		private void Reposition()
		{
			m_rankDigitsGrid.Reposition();
			var digits = m_rankDigitsGrid.GetComponentsInChildren<RankNumberDigit>();
			// Shrinks by 0.1 per extra digit down to half size: 1 digit keeps 1.0, 3 digits give
			// 0.8, and 6 or more give 0.5.
			var scale = Mathf.Max(1f - ((digits.Length - 1) * 0.1f), 0.5f);
			m_rankDigitsGrid.transform.localScale = new Vector3(scale, scale, 1f);
		}
		
		/// <summary>
		/// 下位の桁から順に順位を示す数値の演出を開始させます。
		/// </summary>
		private void RunAnimations()
		{
			var max = m_rankNumberDigits.Length;
			for (var i=0; i<max; i++) {
				var digit = m_rankNumberDigits[i];
				// Later array entries start earlier: with 3 digits and the default delays, indices
				// 0, 1 and 2 start at 2.0, 1.5 and 1.0 seconds.
				digit.Begin(m_delay + ((max - i - 1) * m_interval));
			}
		}
	}
}
