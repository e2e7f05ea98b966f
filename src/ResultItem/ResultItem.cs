/*
 * Fills in the team panels and per-player rows of a match result screen. TeamItem, which
 * ResultView calls through ResultItemBase, uses its isOwner flag to pick the owner or opponent
 * side. It sets the names, starts loading the logo, and passes the same data and flag to one
 * QuaterPoints and to each TotalScore, which read the matching score array. PlayerResultInfo is
 * set up once per player row: it computes the gained experience, switches the level-up tween and
 * label colour, and scales an experience bar, and its Update writes that gained value into the exp
 * label. TotalScore draws a number of up to three digits with one sprite per digit.
 */
using UnityEngine;

namespace ResultItem
{
    public class PlayerResultInfo : MonoBehaviour
    {
        [SerializeField]
        [Header("獲得経験値")]
        private GameObject m_GetExp;

        [SerializeField]
        [Header("1. 以下プレハブ用設定。")]
        [Header("2. ヘッダの場合は設定しない")]
        [Header("3. プレイヤーのポジションアイコン")]
        private UISprite m_positionSprite;

        [SerializeField]
        [Header("4. 各ステータスのラベル")]
        private UILabel m_nameLabel;
        [SerializeField]
        private UILabel m_expLabel;
        [SerializeField]
        private UILabel m_levelLabel;

        [SerializeField]
        [Header("5. 経験値バー")]
        private GameObject m_Gauge_Add;     // 獲得経験値バー
        [SerializeField]
        private TweenPosition TwLevelupAnim;


        /// <summary>
        /// Experience gained in this match as set by Setup; Update shows it in the exp label.
        /// </summary>
        private int getExp = 0;

        private void Start()
        {
        }

        private void Update()
        {
            if (m_expLabel)
            {
                // The label's own current text is the format pattern, so a "{0}" in it is replaced
                // with getExp on the first frame, and later frames find no placeholder and leave
                // the text as it is.
                m_expLabel.text = string.Format(m_expLabel.text, getExp);
            }
        }

        public void Setup(PlayerResultData data, bool changeBg)
        {
            // Moves this row and its children onto the layer of its parent, so the row must
            // already be parented when Setup runs, as AddPlayerItem does before calling it.
            TeamUtility.ChangeLayersChildlen(this.gameObject, LayerMask.LayerToName(gameObject.transform.parent.gameObject.layer));

            // Gained experience is the new exp minus the previous exp, floored at zero; for
            // example exp 120 and exp_prev 80 give 40, while exp 30 and exp_prev 80 give 0. On a
            // level-up it is recomputed further down.
            this.getExp = data.exp - data.exp_prev;

            if (getExp < 0) getExp = 0;

            m_nameLabel.text = data.name;

            bool levelup = false;
            // Both branches set the tween's active state and the label colour, so a level-up shows
            // and restarts the tween from its start and tints the label orange-yellow, and
            // otherwise the tween is hidden and the label is white.
            if (data.level > data.level_prev)
            {
                levelup = true;
                TwLevelupAnim.gameObject.SetActive(true);
                TwLevelupAnim.ResetToBeginning();
                TwLevelupAnim.PlayForward();
                // レベルアップしたらラベルを黄色にしておく。
                m_levelLabel.color = new Color(1f, 0.69803921568627450980392156862745f, 0f);
            }
            else
            {
                TwLevelupAnim.gameObject.SetActive(false);
                m_levelLabel.color = Color.white;
            }

            m_levelLabel.text = data.level.ToString();

            m_positionSprite.spriteName = PlayerDataUtility.GetPositionIconName(data.position);

            // AddPlayerItem passes true for even row indices, so alternate rows swap every
            // "Table_bg02" sprite, inactive children included, for "Table_bg01".
            if (changeBg)
            {
                UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
                foreach (UISprite sprite in sprites)
                {
                    if (sprite.spriteName != "Table_bg02") continue;
                    sprite.spriteName = "Table_bg01";
                }
            }

            // 獲得経験値バー
            int displayExp = 0;
            int allExp = 0;

            // 最後のレベルの経験値
            if (levelup)
            {
                // On a level-up, displayExp is what was left to finish the old level: that level's
                // exp value minus exp_prev. If no data is found it stays 0.
                DataBase.PlayerLevelData prevLevel = DataBase.PlayerLevels.Get(data.level_prev, data.rarity_id);
                if (prevLevel != null) displayExp = prevLevel.exp - data.exp_prev;
            }

            // 現在レベルの経験値
            DataBase.PlayerLevelData nowLevel = DataBase.PlayerLevels.Get(data.level, data.rarity_id);
            // allExp is the current level's exp value and becomes the bar's denominator; a missing
            // entry or a zero value falls back to 100.
            if (nowLevel != null) allExp = nowLevel.exp;
            if (allExp == 0)
            {
                // 100はFull
                allExp = 100;
            }

            // レベルアップ時の経験値変更
            if (levelup)
            {
                // 2つ以上レベルが上がっていた場合
                int levelupExp = 0;
                // Only a jump of two or more levels adds anything: the loop sums the exp value of
                // every full level in between, so level_prev 3 to level 6 sums levels 4 and 5.
                if (data.level - data.level_prev > 1)
                {
                    for (int animExp = data.level_prev + 1; animExp < data.level; animExp++)
                    {
                        levelupExp += DataBase.PlayerLevels.Get(animExp, data.rarity_id).exp;
                    }
                }

                // Total gained on a level-up is the rest of the old level, plus the skipped
                // levels, plus the progress in the new level. For example 20 + 150 + 30 gives 200.
                getExp = displayExp + levelupExp + data.exp;
            }


            // The bar's width is the current-level progress over allExp, clamped to [0.001, 1] so
            // it never fully collapses or overflows; exp 30 of 150 gives 0.2.
            float ratio = Mathf.Clamp((float)data.exp / (float)allExp, 0.001f, 1f);
            m_Gauge_Add.transform.localScale = new Vector3(ratio, 1, 1);
        }

    }

    public class QuaterPoints : MonoBehaviour
    {
        [Header("スコアラベル")]
        public UILabel[] m_scoreLabels;

        public void Setup(ResultData data, bool isOwner)
        {
            // Each label i shows the absolute value of entry i of the chosen side's quarter
            // scores, so that array needs at least as many entries as there are labels.
            int[] scores;
            if (isOwner)
            {
                scores = data.owner_scores;
            }
            else
            {
                scores = data.opponent_scores;
            }

            for (int i = 0; i < m_scoreLabels.Length; i++)
            {
                m_scoreLabels[i].text = Mathf.Abs(scores[i]).ToString();
            }
        }
    }

    /// <summary>
    /// ResultView finds every ResultItemBase among its children, inactive ones included, and calls
    /// Setup with the whole result; the base implementation does nothing.
    /// </summary>
    public class ResultItemBase : MonoBehaviour
    {
        public virtual void Setup(ResultData data)
        {
        }
    }

    public class TeamItem : ResultItemBase
    {
        [Header("ユーザー側のチーム情報だった場合はTrue")]
        [SerializeField]
        private bool isOwner;

        private const string TEAM_LOGO_NAME_FORMAT = "logo_256_{0:000}";

        [Header("各オブジェクトをセットする")]
        [SerializeField]
        private UILabel m_userNameLabel;
        [SerializeField]
        private UILabel m_teamNameLabel;
        [SerializeField]
        private UITexture m_teamLogoSprite;
        [SerializeField]
        private UITexture m_teamLogoBackgroundSprite;

        [SerializeField]
        private TotalScore[] m_totalScoreItems;
        [SerializeField]
        private QuaterPoints m_quaterPointsItem;


        public override void Setup(ResultData data)
        {
            // Both branches differ only in which side's nickname and team id they read. The logo
            // loads in a coroutine run on this component, and its callback puts the same texture
            // on both the logo and its background.
            if (isOwner)
            {
                m_userNameLabel.text = data.owner_nickname;
                m_teamNameLabel.text = DataBase.OriginalTeamNames.Change(data.owner_team_data.original_team_id);

                StartCoroutine(Singleton<CacheManager>.Instance.TeamLogo.LoadLogo(data.owner_team_data.original_team_id,256,delegate(Texture2D tex) 
                {
                    m_teamLogoBackgroundSprite.mainTexture = tex;
                    m_teamLogoSprite.mainTexture = tex;
                }));
            }
            else
            {
                m_userNameLabel.text = data.opponent_nickname;
                m_teamNameLabel.text = DataBase.OriginalTeamNames.Change(data.opponent_team_data.original_team_id);

                StartCoroutine(Singleton<CacheManager>.Instance.TeamLogo.LoadLogo(data.opponent_team_data.original_team_id,256,delegate(Texture2D tex) 
                {
                    m_teamLogoBackgroundSprite.mainTexture = tex;
                    m_teamLogoSprite.mainTexture = tex;
                }));
            }

            // The chosen side is passed on, so the quarter labels and every total score show the
            // same team as the names.
            m_quaterPointsItem.Setup(data, isOwner);

            foreach (var item in m_totalScoreItems)
            {
                item.Setup(data, isOwner);
            }
        }
    }

    /// <summary>
    /// 合計得点(ユーザー側部分)
    /// </summary>
    public class TotalScore : MonoBehaviour
    {
        private const string NUMBER_SPRITE_NAME_FORMAT = "number_count_{0}";

        [Header("3桁分のUISpriteを置く")]
        public UISprite[] m_digits;

        public void Setup(ResultData data,bool isOwner)
        {
            int[] scores;
            if (isOwner)
            {
                scores = data.owner_scores;
            }
            else
            {
                scores = data.opponent_scores;
            }

            // The total is the sum of every quarter score, made positive and then capped at 999.
            int score = 0;
            foreach (var num in scores)
            {
                score += num;
            }

            score = Mathf.Abs(score);

            if (score < 0) score = 0;
            if(score > 999) score= 999;

            // m_digits[i] holds the 10^i place, with index 0 the ones digit. A place is hidden
            // when the score is below 10^i, except the ones place, so 0 shows a single "0" and
            // there are no leading zeros.
            for (int i = 0; i < m_digits.Length; i++)
            {
                int keta = (int)Mathf.Pow(10.0f, (float)i);
                if (score < keta && i != 0)
                {
                    m_digits[i].enabled = false;
                }
                else
                {
                    int largeNum = score; ;
                    if (keta > 0)
                    {
                        largeNum = score / keta;
                    }
                    // The digit at each place is (score / 10^i) % 10; for 105 this gives 5, then
                    // 10 % 10 = 0 (shown because 105 >= 10), then 1.
                    largeNum = largeNum % 10;
                    m_digits[i].enabled = true;
                    m_digits[i].spriteName = string.Format(NUMBER_SPRITE_NAME_FORMAT, largeNum);
                }
            }
        }

        /// <summary>
        /// Draws an arbitrary number with the same digit rules; negatives become 0 here rather than
        /// being made positive.
        /// </summary>
        public void Setup(int _num)
        {
            if(_num < 0) _num = 0;
            if(_num > 999) _num = 999;

            for(int i = 0; i < m_digits.Length; i++)
            {
                int keta = (int)Mathf.Pow(10.0f, (float)i);
                if(_num < keta && i != 0)
                {
                    m_digits[i].enabled = false;
                }
                else
                {
                    int largeNum = _num; ;
                    if(keta > 0)
                    {
                        largeNum = _num / keta;
                    }
                    largeNum = largeNum % 10;
                    m_digits[i].enabled = true;
                    m_digits[i].spriteName = string.Format(NUMBER_SPRITE_NAME_FORMAT, largeNum);
                }
            }
        }
    }
}
