/*
 * Acts as a test harness for the entry popup prefab. At Start it passes the inspector's awards and
 * announce kind to the popup, waits the configured seconds, then opens it.
 */
using System.Collections;
using RENLEZA.Championship;
using UnityEngine;

namespace RENLEZA.Championship
{
    /// <summary>
    /// 大会への参加ポップアッププレファブのテスト用のコンポーネント
    /// </summary>
    public class EntriedPopupTest : MonoBehaviour
    {
        /// <summary>
        /// テストしたいプレファブ
        /// </summary>
        [SerializeField]
        private EntriedPopup m_popup;
        /// <summary>
        /// ポップアップに表示する文言の種類
        /// </summary>
        [SerializeField]
        private EntriedPopup.Announce m_announce;
        /// <summary>
        /// ポップアップが開くまでの時間
        /// </summary>
        [SerializeField]
        private float m_delaySeconds = 1.0f;
        /// <summary>
        /// ポップアップに渡してみる褒賞品
        /// </summary>
        [SerializeField]
        private AwardItem[] m_awardItems;

        /// <summary>
        /// 開始イベント
        /// </summary>
        private IEnumerator Start()
        {
            //　ポップアップ情報を設定する
            m_popup.AwardItems = m_awardItems;
            // Awards are assigned before Setup, so Setup's show-or-hide of the award row applies
            // to the rows just built.
            m_popup.Setup(m_announce);

            //　指定した時間待つ
            yield return new WaitForSeconds(m_delaySeconds);

            //　ポップアップを開く
            m_popup.Open();
        }
    }
}
