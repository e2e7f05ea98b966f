/*
 * Renders one row of the competition selection list from a CompetitionInfo and forwards a tap to
 * the parent CompetitionSelectView. setUpListData fills in the title, the rank and a joined rule
 * string, then picks which status objects to show from the entry status. init must have found the
 * parent view before OnClickItem is used.
 */
using UnityEngine;
using RENLEZA.Championship.Competitions;
using RENLEZA.Championship.Views;
using Network;

namespace RENLEZA.Championship.CompetitionSelect
{
	public class CompetitionListItem : CListBaseObj
	{
		[Header("---------- 大会リスト項目固有のデータ ----------")]
		private CompetitionSelectView m_view;

		[SerializeField]
		CompetitionInfo m_competition;
		[SerializeField]
		UISprite m_SelectLightSprite;
		[SerializeField]
		UILabel m_TitleLabel;
		[SerializeField]
		UILabel m_RuleLabel;

		[Header("---- 非エントリー時の表示 ----")]
		[SerializeField]
		GameObject m_NotEntryObject;

		[Header("---- 大会が終わっている場合の表示 ----")]
		[SerializeField]
		GameObject m_FinishedObject;

		[Header("---- ランキング情報 ----")]
		[SerializeField]
		GameObject m_RankingObject;
		[SerializeField]
		UILabel m_CurrentParamLabel;
		[SerializeField]
		UILabel m_RankValueLabel;
		[SerializeField]
		UILabel m_RankParamLabel;

		[Header("---- ランキング外情報を表示するオブジェクト ----")]
		[SerializeField]
		GameObject m_outRankObject;

		protected override void init()
		{
			// The parent view is resolved before base initialization; it is the target of
			// OnClickItem.
			m_view = GetComponentInParent<CompetitionSelectView>();
			Debug.Log("View: '" + m_view + "'");
			base.init();
		}

		protected override bool moveCheck()
		{
			// The row does not move until a list creator is assigned.
			if (m_listCreator == null)
				return false;

			return base.moveCheck();
		}

		public override void setUpListData(object in_listOneData)
		{
			CompetitionInfo competition = in_listOneData as CompetitionInfo;
			// Data that is not a CompetitionInfo is ignored, and the row keeps its previous
			// content.
			if (competition == null)
			{
				return;
			}
			m_competition = competition;
			SetupTitle(competition.Name);
			SetupRanking(competition.RankNumber);
			var limitFormat = TextRecouceCheckKey.CheckTextResourcesKey("CHAMPIONSHIP_LIMIT_FORMAT", "/【{0}】/");
			var ruleBuilder = new System.Text.StringBuilder();
			// Each rule with a non-empty name is formatted with the limit format and appended with
			// no separator, so two named rules yield two formatted pieces back to back.
			for (var i = 0; i < competition.Rules.Length; ++i)
			{
				var rule = competition.Rules[i];
				if (string.IsNullOrEmpty(rule.Name))
				{
					continue;
				}
				ruleBuilder.AppendFormat(limitFormat, rule.Name);
			}
			SetupRule(ruleBuilder.ToString());
			var entried = competition.EntryStatus == EntryStatus.Entried;
			var finished = competition.EntryStatus == EntryStatus.Finished;
			// Entried shows the light and the ranking. Finished shows the light and the finished
			// marker. Any other status shows only the not-entered marker.
			ActiveSelectLight = entried || finished;
			m_NotEntryObject.SetActive(!entried && !finished);
			m_FinishedObject.SetActive(finished);
			m_RankingObject.SetActive(entried && !finished);
		}

		#region ライト（背景が光る表示）
		public bool ActiveSelectLight
		{
			get
			{
				if (m_SelectLightSprite == null)
				{
					return false;
				}
				return m_SelectLightSprite.gameObject.activeSelf;
			}
			set
			{
				if (m_SelectLightSprite != null)
				{
					m_SelectLightSprite.gameObject.SetActive(value);
				}
			}
		}
		#endregion

		#region UI更新
		private void SetupTitle(string title)
		{
			if (m_TitleLabel != null)
			{
				m_TitleLabel.text = title;
			}
		}
		private void SetupRule(string rule)
		{
			if (m_RuleLabel != null)
			{
				m_RuleLabel.text = rule;
			}
		}

		private void SetupRanking(int rank)
		{
			// A rank of 0 or less counts as out of ranking: the out-of-rank object shows and the
			// value and its label hide, though the text is still written. Rank 12 shows "12".
			var outRanking = rank <= 0;
			m_outRankObject.SetActive(outRanking);
			m_RankValueLabel.gameObject.SetActive(!outRanking);
			m_RankValueLabel.text = rank.ToString("D");
			m_RankParamLabel.gameObject.SetActive(!outRanking);
		}
		#endregion

		#region シーン遷移
		public void OnClickItem()
		{
			// Requires m_view from init and a competition from setUpListData.
			m_view.SelectCompetition(m_competition.OpenNumber);
		}
		#endregion
	}
}
