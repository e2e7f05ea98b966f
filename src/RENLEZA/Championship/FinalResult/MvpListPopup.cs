/*
 * Fills the MVP player rows under a grid with one statistic each, in the fixed order point,
 * assist, rebound, steal, block, and then lays the grid out.
 */
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    /// <summary>
    /// MVP display controller.
    /// </summary>
    public sealed class MvpListPopup : AbstractPopup
    {
        #region SerializeField members
        [SerializeField , Header("UI"), Tooltip("選手情報の欄を整頓するグリッド")]
        private UIGrid m_playerGrid;

        [SerializeField]
        private MvpPlayerIndicator[] m_mvpPlayerIndicators;
        #endregion

        #region Overriding members
        public override AbstractPopup.Kind PopupKind
        {
            get
            {
                return Kind.MvpList;
            }
        }
        #endregion

        #region Public methods
        public void Setup(Network.StatsMvps statsMvps, MonoBehaviour coroutineTarget)
        {
            // Indicators are collected including inactive ones, in hierarchy order, and each call
            // refreshes the list.
            m_mvpPlayerIndicators = m_playerGrid.GetComponentsInChildren<MvpPlayerIndicator>(true);

            // An array position is cast to MvpKind, so this order must match MvpKind's numbering.
            var datas = new Network.StatsMvpData[]
            {
                statsMvps.point,
                statsMvps.assist,
                statsMvps.rebound,
                statsMvps.steal,
                statsMvps.block,
            };

            int index = 0;
            for (int i = 0; i < datas.Length; i++)
            {
                var data = datas[i];
                // With fewer than five indicators, the extra statistics are dropped: three
                // indicators show only point, assist and rebound.
                if (m_mvpPlayerIndicators.Length <= i)
                {
                    break;
                }

                var indicator = m_mvpPlayerIndicators[i];
                indicator.Setup(data, (MvpKind)i, coroutineTarget);

                index++;
            }
            m_playerGrid.Reposition();
        }
        #endregion
    }
}
