/*
 * Fills one championship card from rank data. Setup sets the title from the open number's text
 * lookup and shows the rank number. It also picks one of three widgets to show. Null data clears
 * the title, sets the rank to 0 and counts as not entered.
 */
using UnityEngine;
using DataBase;

public class Competition : MonoBehaviour
{
	[SerializeField]
	[Header("大会情報")]
	Network.UserChampionshipRankData m_data;

	[SerializeField]
	UILabel m_titleLabel;

	[SerializeField]
	[Header("現在のチャンピオンシップのランクを表示する")]
	NumberToLabel m_rank;

	[SerializeField]
	UILabel m_rankOutLabel;

	[SerializeField]
	[Header("未エントリー時に表示するラベル")]
	UILabel m_notEntryLabel;

	public Network.UserChampionshipRankData Data
	{
		get { return this.m_data; }
	}

	public int CurrentRank
	{
		get { return this.m_rank.Number; }
		set { this.m_rank.Number = value; }
	}

	public bool IsRankOut
	{
		// A rank of 0 means out of rank; Setup also stores 0 when data is null.
		get { return 0 == this.CurrentRank; }
	}

	/// <summary>
	/// Setup the specified data.
	/// </summary>
	public void Setup(Network.UserChampionshipRankData data)
	{
		this.m_data = data;

		bool isEntried = (null != data && Network.EntryStatus.Entried == data.entry_status);
		bool isRankOut = (null != data && 0 == data.rank);

		// チャンピオンシップ情報/

		if ( null == data )
		{
			this.name = this.GetType().Name;
			this.m_titleLabel.text = string.Empty;

			this.CurrentRank = 0;
		}
		else
		{
			// title&rank
			string open_number = ( 0 != data.open_number ) ? TextDataManagerBase<ChampionshipNames>.Change( data.open_number ) : string.Empty;

			this.name = open_number;
			this.m_titleLabel.text = open_number;

			this.CurrentRank = data.rank;
		}

		// Only one widget shows: the rank when entered with a nonzero rank, the out-of-rank label
		// when entered with rank 0, and the not-entered label otherwise.
		this.m_rank.gameObject.SetActive( isEntried && ! isRankOut );
		this.m_rankOutLabel.gameObject.SetActive( isRankOut && isEntried );
		this.m_notEntryLabel.gameObject.SetActive( ! isEntried );
	}
}
