using Popups;
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    /// <summary>
    /// リザルトポップアップの基底クラス
    /// </summary>
    public abstract class AbstractPopup : BlackWindowPopup
    {
        /// <summary>
        /// 大会のリザルトポップアップの種類
        /// </summary>
        public enum Kind
        {
            /// <summary>
            /// （この値は使わないでください）
            /// </summary>
            Unknown = -1,
            /// <summary>
            /// 何もない状態。最初はこれ。大会後の画面からコレではない別の画面に遷移する。
            /// </summary>
            None,
            /// <summary>
            /// 大会の結果、優勝チームの簡易情報
            /// </summary>
            ChampionView,
            /// <summary>
            /// チーム全体の成績と自分のチーム、勝ったチーム、負けたチーム、優勝チーム、準優勝チームのMVP選手情報
            /// </summary>
            ChampionDetail,
            /// <summary>
            /// 自分のチームの大会順位（順位と勝敗数など）
            /// </summary>
            YourTeamRank,
            /// <summary>
            /// 自分のチームの戦績ボーナス
            /// </summary>
            YourTeamAwards,
            /// <summary>
            /// 最優秀選手の発表
            /// </summary>
            MvpBegin,
            /// <summary>
            /// 最優秀プレイヤー候補をスクロールしながら登場するポップアップ
            /// </summary>
            MvpList,
            /// <summary>
            /// 最優秀プレイヤーが決定した
            /// </summary>
            MvpAwards,
            /// <summary>
            /// ※フック（大会 / バトル / クライアント） 大会でMVPを逃したプレイヤーを探す
            /// </summary>
            NearMvp,
            /// <summary>
            /// ※フック（大会 / バトル / クライアント） 次の大会に向けてOWNER次のフェーズへの進出状況 / N位へ急く偉人 / 日曜大会の自由枠に挑め / 君だけの最強チームを作れ
            /// </summary>
            NextPhase
        }

        /// <summary>
        /// 大会のリザルトポップアップの種類
        /// </summary>
        [SerializeField]
        [Tooltip("--- 次のポップアップの種類 ---")]
        [Header("AbstractPopup")]
        private Kind m_nextPopupKind;

        /// <summary>
        /// 大会のリザルトポップアップの種類
        /// </summary>
        public abstract Kind PopupKind { get; }

        /// <summary>
        /// このポップアップはスキップするかどうか
        /// </summary>
        public bool IsSkip
        {
            get
            {
                return m_isSkip;
            }
            private set
            {
                m_isSkip = value;
            }
        }

        /// <summary>
        /// 次のポップアップの種類
        /// </summary>
        public Kind NextPopupKind
        {
            get
            {
                return m_nextPopupKind;
            }
            set
            {
                m_nextPopupKind = value;
            }
        }

        /// <summary>
        /// ナビゲーターキャラクターのポーズ
        /// </summary>
        public int NavigatorCharacterPose
        {
            get
            {
                return m_navigatorCharacterPose;
            }
        }

        /// <summary>
        /// このポップアップはスキップするかどうか
        /// </summary>
        [SerializeField]
        private bool m_isSkip;

        /// <summary>
        /// ナビゲーターキャラクターのポーズ
        /// </summary>
        [Header("--- ナビゲーターキャラクターのポーズ ---")]
        [SerializeField]
        private int m_navigatorCharacterPose;

        /// <summary>
        /// クリックイベント
        /// </summary>
        private void OnClick()
        {
            Debug.Log("<color=gray>Popup Click</color>");
        }
        /// <summary>
        /// このポップアップをスキップします
        /// </summary>
        public void Skip()
        {
            Debug.Log("<color=gray>このポップアップはスキップ！</color> '" + this + "'");
            IsSkip = true;
        }
        /// <summary>
        /// ポップアップを開く処理
        /// もしスキップなら、一瞬で開いて、一瞬で閉じる処理になります
        /// </summary>
        public override bool Open()
        {
            // もしスキップなら、一瞬で開いて、一瞬で閉じる処理になります
            if (m_isSkip)
            {
                // A skipped popup still fires every lifecycle callback in order, so listeners that
                // chain popups advance as if it had been shown.
                OnOpening();
                OnOpened();
                OnClosing();
                OnClosed();
                return true;
            }
            return base.Open();
        }
    }
}
