/*
 * Fills a championship info panel for one phase with the phase caption, the start and end time,
 * the entry category, the win/loss record, and the winning rate with goal difference. It also
 * shows the player's rank out of all users, or a rank-out marker when there is no rank.
 * SetNotOpenInfoWindow instead dashes every text and hides all three rank labels.
 */
using UnityEngine;
using Network;
using DataBase;

public class ChampionshipInfoWindow : MonoBehaviour
{
	//-----TopInfo-----
	[Header("--- TopInfo ---")]
	public UILabel m_Phase;
	public UILabel m_Category;
	public UILabel m_DayTime;

	//-----CenterInfo-----
	[Header("--- CenterInfo ---")]
	public UILabel m_VictryOrDefeat;
	public UILabel m_Winning;

	//-----RankingInfo-----
	[Header("--- RankingInfo ---")]
	public UILabel m_Ranking;
	public UILabel m_RankingValue;
	public UILabel m_RankingAll;
	public UILabel m_RankOut;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetInfoWindow(ChampionshipPhaseScheduleData _phase)
	{
		// A null phase leaves the panel exactly as it was.
		if (_phase == null)
		{
			return;
		}

		ChampionshipUserResultData data = _phase.user_result;

		m_Phase.text = CategoryUtility.GetPhaseName(_phase.phase_number);
		m_DayTime.text = Utility.ToDateTimeString(_phase.start_at) + "~\n" + Utility.ToDateTimeString(_phase.end_at);

		// The rank labels are reset to their shown state first, so a rank-out state from an
		// earlier call does not carry over; each branch below then hides what it doesn't use.
		m_RankingValue.gameObject.SetActive(true);
		m_RankingAll.gameObject.SetActive(true);
		m_RankOut.gameObject.SetActive(false);

		if (data != null)
		{
			m_Category.text = CategoryUtility.GetName(_phase.user_result.entry_category);

			m_VictryOrDefeat.text = PlayerDataUtility.GetRecordText(data.win, data.lose);
			m_Winning.text = PlayerDataUtility.GetWinningPercentageText(data.win, data.lose) + "/" + PlayerDataUtility.GetPointDiffText(data.goal_diff);

			// A rank of zero or less counts as unranked.
			if (data.rank <= 0)
			{
				// =================
				// 順位なし
				// =================
				m_RankingValue.gameObject.SetActive(false);
				m_RankingAll.gameObject.SetActive(false);
				m_RankOut.gameObject.SetActive(true);
			}
			else
			{
				// =================
				// 順位の表示
				// =================
				m_RankingValue.text = data.rank.ToString() + TextDataManagerBase<TextResources>.Change("COMMON_PLACE");

				// When the user count is zero, only the slash is shown after the rank.
				if (_phase.all_user_cnt != 0)
				{
					m_RankingAll.text = "/" + _phase.all_user_cnt + TextDataManagerBase<TextResources>.Change("COMMON_PLACE");
				}
				else
				{
					m_RankingAll.text = "/";
				}

				m_RankOut.gameObject.SetActive(false);
			}
		}
		else
		{
			// =================
			// 全てデフォルト
			// =================
			m_Category.text = string.Empty;
			// Without a user result, the record, rate and difference are built from zeros and the
			// category is blanked.
			m_VictryOrDefeat.text = PlayerDataUtility.GetRecordText(0, 0);
			m_Winning.text = PlayerDataUtility.GetWinningPercentageText(0, 0) + "/" + PlayerDataUtility.GetPointDiffText(0);
			m_RankingValue.gameObject.SetActive(false);
			m_RankingAll.gameObject.SetActive(false);
			m_RankOut.gameObject.SetActive(true);
		}
	}

	public void SetNotOpenInfoWindow()
	{
		m_Phase.text = "-";
		m_DayTime.text = "-";
		m_Category.text = "-";
		m_VictryOrDefeat.text = "-";
		m_Winning.text = "-";
		// Unlike the no-result case, this also hides the rank-out marker.
		m_RankingValue.gameObject.SetActive(false);
		m_RankingAll.gameObject.SetActive(false);
		m_RankOut.gameObject.SetActive(false);
	}
}
