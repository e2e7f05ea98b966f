/*
 * Marks a match result as won or lost by comparing the summed owner scores with the summed
 * opponent scores and toggling the two labels.
 */
using UnityEngine;

namespace ResultItem
{
    // マッチ結果アイテム
    public class MatchItem : ResultItemBase
    {
        [Header("各種ラベルをセットする")]
        [SerializeField]
        UILabel m_winLabel;
        [SerializeField]
        UILabel m_loseLabel;

        public override void Setup(ResultData data)
        {
            int ownerScore = 0;
            foreach (var score in data.owner_scores) ownerScore += score;

            int partnerScore = 0;
            foreach (var score in data.opponent_scores) partnerScore += score;

            bool isWin = ownerScore > partnerScore;

            m_winLabel.gameObject.SetActive(isWin);
            // A tie, such as 7 against 7, leaves both labels hidden.
            m_loseLabel.gameObject.SetActive(ownerScore < partnerScore);
        }
    }
}
