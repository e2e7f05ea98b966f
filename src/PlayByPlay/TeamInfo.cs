/*
 * Shows one team's header in the play-by-play view: team name and logo, user name, total power,
 * score and bonus power. Setup fills the fixed parts and clears the score and bonus labels.
 * SetScore and SetFixPower update their labels, and play an effect only when asked and when the
 * new value is above the last one stored.
 */
using UnityEngine;
using DataBase;

namespace PlayByPlay
{
    public class TeamInfo : MonoBehaviour
    {
        [SerializeField]
        UILabel teamName;
        [SerializeField]
        UILabel userName;
        [SerializeField]
        UITexture teamLogo;
        [SerializeField]
        UILabel totalPower;
        [SerializeField]
        UILabel fixPower;
        [SerializeField]
        UILabel totalScore;
        [SerializeField]
        UILabel scoreEffect;

        [SerializeField]
        UIPlayTween effectTween;

        [SerializeField]
        UIPlayTween powerEffect;

        int score;
        int power;

        public void Setup(string _name, int _teamId, int _totalPower)
        {
            var original = ManagerBase<OriginalTeams, OriginalTeamData>.Get(_teamId);
            // Unknown team ids fall back to team 1.
            if (original == null) original = ManagerBase<OriginalTeams, OriginalTeamData>.Get(1);

            teamName.text = TextDataManagerBase<OriginalTeamNames>.Change(original.original_team_id);
            // The logo loads in a coroutine at size 64 and is assigned when the callback runs.
            StartCoroutine(Singleton<CacheManager>.Instance.TeamLogo.LoadLogo(original.original_team_id, 64, (tex) =>
            {
                teamLogo.mainTexture = tex;
            }));
            userName.text = _name;
            totalPower.text = _totalPower.ToString();
            // Left blank until SetFixPower and SetScore are called.
            fixPower.text = string.Empty;
            totalScore.text = string.Empty;
        }

        public void SetScore(int _score, bool _playEffect = false, bool _isOwner = false)
        {
            totalScore.text = _score.ToString();

            if (_playEffect)
            {
                // Effect and sound play only on an increase; the stored score starts at 0, so the
                // first positive score triggers them. The sound depends on _isOwner.
                if (_score > score)
                {
                    scoreEffect.gameObject.SetActive(true);
                    scoreEffect.text = _score.ToString();
                    effectTween.Play(true);
                    SoundManager.Instance.PlaySe(_isOwner ? "428_pbp_point_self" : "429_pbp_point_other");
                }
            }

            // Stored even when no effect plays, so the next comparison uses the latest value.
            score = _score;
        }

        public void SetFixPower(int _fixPower , bool _playEffect = false)
        {
            // Shown with a plus sign, so 12 appears as +12.
            fixPower.text = "+" + _fixPower.ToString();

            if (_playEffect)
            {
                if (_fixPower > power)
                {
                    powerEffect.tweenTarget.GetComponent<UILabel>().text = " " + _fixPower.ToString();
                    powerEffect.Play(true);
                }
            }

            power = _fixPower;
        }
    }
}
