/*
 * Fills one player's entry in a play-by-play row: name, first skill or action text, tactic icon,
 * position and rarity sprites, score digit and face texture. TableBase calls Setup; OnSkip and
 * OnMoved later read the table's Data.isWatched, and OnMoved reports back to the table through
 * OnItemMoved.
 */
using UnityEngine;
using DataBase;

namespace PlayByPlay
{
    public class TableItem : MonoBehaviour
    {
        /// <summary>
        /// Picks the skill background sprite when a skill is shown.
        /// </summary>
        [SerializeField]
        bool isUserPrefab;

        [SerializeField]
        UISprite rarity;
        [SerializeField]
        UISprite position;
        [SerializeField]
        UILabel playerName;
        [SerializeField]
        UILabel skillName;
        [SerializeField]
        UISprite score;
        [SerializeField]
        UITweener scoreTween;
        [SerializeField]
        UITexture face;
        [SerializeField]
        UISprite effect;
        [SerializeField]
        UIPlayTween PointTweeen;
        [SerializeField]
        GameObject pointIcon;

        [SerializeField]
        GameObject tacticsIcon;

        [SerializeField]
        UISprite skillBg;

        int scoreNum;
        private TableBase table;

        public void Setup(TableBase _table, PlayerData _data, Texture _face, int _position, int _score, int[] _skills ,string _lastAction, bool _isOffence, bool _isDefeatPlayer = false)
        {
            table = _table;

            scoreNum = _score;
            // Stored for OnMoved, which ignores defeat entries.
            this._isDefeatPlayer = _isDefeatPlayer;

            pointIcon.SetActive(false);

            playerName.text = PlayerNames.ChangeFromSamePlayerId(_data.same_player_id);
            skillName.text = string.Empty;

            // Only the first skill is named; with no skills, the action text is shown.
            if (_skills != null && _skills.Length > 0)
            {
                skillName.text = TextDataManagerBase<SkillNames>.Change(_skills[0]);
                skillBg.spriteName = isUserPrefab ? "cost_bg1" : "cost_bg2";
            }
            else
            {
                skillName.text = _lastAction;
            }

            // The tactic icon is shown only on the offensive entry when Data.Tactics is above
            // zero, and the skill label is then pushed right by half the icon's width.
            var isTacticUse = _table.Data.Tactics > 0 && _isOffence;

            tacticsIcon.SetActive(isTacticUse);

            if (isTacticUse)
            {
                skillName.transform.localPosition += new Vector3(tacticsIcon.GetComponent<UISprite>().localSize.x * 0.5f, 0, 0);
            }

            position.spriteName = PlayerDataUtility.GetPositionIconName(_position);

            // The current width is scaled by the rarity value: a width of 20 with rarity 3 becomes
            // 60.
            rarity.width = rarity.width * ManagerBase<Rarities, RarityData>.Get(_data.rarity_id).rarity;
            rarity.color = PlayerDataUtility.GetPlayerRarityColor(_data.player_id);

            if (scoreNum > 0)
            {
                // The digit sprite is picked by name, so a score of 3 uses number_count_3; the
                // point icon shows only once the event is watched.
                score.spriteName = "number_count_" + _score.ToString();
                pointIcon.SetActive(_table.Data.isWatched);
            }

            if (_face != null)
            {
                face.mainTexture = _face;
            }
        }

        public void OnSkip()
        {
            // Used for watched events that are shown without tweens.
            if (scoreNum > 0)
            {
                pointIcon.SetActive(table.Data.isWatched);
            }
        }

        public void OnMoved()
        {
            // Defeat entries neither play the point tween nor report movement to the table.
            if (_isDefeatPlayer) return;
            if (scoreNum > 0)
            {
                PointTweeen.Play(true);
            }

            table.OnItemMoved();
        }

        bool _isDefeatPlayer;
    }

}
