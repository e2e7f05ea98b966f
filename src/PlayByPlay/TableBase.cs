/*
 * Builds and drives one row of the play-by-play table for a single MatchData event. Setup clears
 * earlier items, formats the time and background, and creates a TableItem for the scoring side.
 * When Data.CheckDoublePut is true it also creates a second defeat item for the other side, then
 * resolves each player's record, slot, skills and action text, and hides the items until the event
 * counts as watched. Show later reveals them with tweens or a preview effect; the scoring item's
 * OnMoved calls OnItemMoved, which marks the event watched and tells the scene during auto scroll.
 * Tapping the row runs PreviewMatchScene to replay this one event.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using DataBase;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;

namespace PlayByPlay
{
    public class TableBase : MonoBehaviour
    {
        /// <summary>
        /// Applied only to even rows; odd rows keep their current sprite.
        /// </summary>
        const string AlternateBackgroundSprite = "Table_bg02";

        [SerializeField, Header("変更するUIWidget")]
        UISprite background;
        [SerializeField]
        UILabel timeLabel;
        [SerializeField]
        GameObject previewIcon;
        [SerializeField]
        UIPlayTween iconShowTween;
        [SerializeField]
        UIPlayTween previewEffect;

        [SerializeField, Header("テーブル上に表示する情報")]
        GameObject itemPrefab_Left;
        [SerializeField]
        GameObject itemPrefab_Right;

        [SerializeField]
        Transform topPosition;

        public Transform TopPosition { get { return topPosition; } }

        PlayByPlayScene scene;
        TableItem tableItem;
        TableItem defeattableItem;
        /// <summary>
        /// Set by Setup and read by Show, OnItemMoved, PreviewMatchScene and by TableItem through
        /// its table reference.
        /// </summary>
        public MatchData Data { get; set; }

        /// <summary>
        /// テーブルにプレイヤー情報やスキル情報を、プレイ情報を読み込み反映する
        /// </summary>
        public IEnumerator Setup(PlayByPlayScene _scene, MatchData _data)
        {
            // Items from an earlier Setup are destroyed so a reused row never shows two sets.
            if (tableItem != null)
            {
                Destroy(tableItem.gameObject);
                tableItem = null;
            }

            if (defeattableItem != null)
            {
                Destroy(defeattableItem.gameObject);
                defeattableItem = null;
            }

            scene = _scene;
            Data = _data;

            // Floors the seconds and shows them as mm:ss: 125.7 becomes 125, shown as 02:05.
            int time = Mathf.FloorToInt(Data.time);
            timeLabel.text = string.Format("{0:00}:{1:00}", time / 60, time % 60);

            // Only rows with an even id get the alternate background sprite.
            if (Data.id % 2 == 0)
            {
                background.spriteName = AlternateBackgroundSprite;
            }

            PlayerData player = null;
            PlayerData defeatPlayer = null;

            int teamId = 0;
            int defeatTeamId = 0;

            int[] skillIds = null;
            int[] defeatSkillIds = null;

            int position = 0;
            int defeatPosition = 0;

            // Decides whether a second item is built for the player on the other side of the
            // event.
            bool isDefeat = Data.CheckDoublePut();

            // The user's side uses the right prefab and the opponent's side the left; the defeat
            // item takes the opposite side.
            tableItem = GetTableItem(Data.Result == StateTypes.ResultType.User);
            if (isDefeat)
            {
                defeattableItem = GetTableItem(Data.Result != StateTypes.ResultType.User);
            }

            // Scorer and defeat player are looked up in opposite teams: user team data and skills
            // for the user side, opponent data for the other side.
            if (Data.Result == StateTypes.ResultType.User)
            {
                teamId = GameStateManager.Instance.User.Value.original_team_id;
                
                //--- 得点者のプレイヤー情報の取得 ---//
                player = ManagerBase<Players, PlayerData>.Get(GetPlayerId(Data.pointPlayerId, scene.UserTeamData, true));
                position = GetPlayerPosition(Data.pointPlayerId, scene.UserTeamData);
                skillIds = GetUserSkills(Data.UserPlayerSkills, Data.pointPlayerId);

                if (isDefeat)
                {
                    defeatTeamId = GameStateManager.Instance.OpponentUser.original_team_id;

                    //--- 失点者のプレイヤー情報の取得 ---//
                    defeatPlayer = ManagerBase<Players, PlayerData>.Get(GetPlayerId(Data.defeatPlayerId, scene.OpponentTeamData, false));
                    defeatPosition = GetPlayerPosition(Data.defeatPlayerId, scene.OpponentTeamData);
                    defeatSkillIds = GetUserSkills(Data.OpponentPlayerSkills, Data.defeatPlayerId);
                }
            }
            else
            {
                teamId = GameStateManager.Instance.OpponentUser.original_team_id;
                
                //--- 得点者のプレイヤー情報の取得 ---//
                player = ManagerBase<Players, PlayerData>.Get(GetPlayerId(Data.pointPlayerId, scene.OpponentTeamData, false));
                position = GetPlayerPosition(Data.pointPlayerId, scene.OpponentTeamData);
                skillIds = GetUserSkills(Data.OpponentPlayerSkills, Data.pointPlayerId);

                if (isDefeat)
                {
                    defeatTeamId = GameStateManager.Instance.User.Value.original_team_id;

                    //--- 失点者のプレイヤー情報の取得 ---//
                    defeatPlayer = ManagerBase<Players, PlayerData>.Get(GetPlayerId(Data.defeatPlayerId, scene.UserTeamData, true));
                    defeatPosition = GetPlayerPosition(Data.defeatPlayerId, scene.UserTeamData);
                    defeatSkillIds = GetUserSkills(Data.UserPlayerSkills, Data.defeatPlayerId);
                }
            }
 
            // Falls back to player record 1 so the item can still be built; the lookup failure is
            // logged.
            if (player == null)
            {
                player = ManagerBase<Players, PlayerData>.Get(1);
                Debug.LogError("UserPlayerDataの取得に失敗, pointPlayerID = " + Data.pointPlayerId);
            }

            if (isDefeat && defeatPlayer == null)
            {
                defeatPlayer = ManagerBase<Players, PlayerData>.Get(1);
                Debug.LogError("UserPlayerDataの取得に失敗, pointPlayerID = " + Data.pointPlayerId);
            }

            bool isUser = Data.Result == StateTypes.ResultType.User;
            bool isHome = TeamUtility._MatchType == StateTypes.MatchType.FriendlyMatch ? !isUser : isUser;

            bool isUserOffense = Data.UserAction == StateTypes.ActionType.Offense;

            int action = 0;
            int defeatAction = 0;

            bool isOffense;

            // The scorer's action is the offense action when the scorer was attacking, that is,
            // the user scoring on offense or the opponent scoring while the user defends.
            // Otherwise it is the defense action, and the defeat item gets the other one.
            if ((isUser && isUserOffense) || (!isUser && !isUserOffense))
            {
                action = Data.offenseLastActionId; //ユーザーとオーナーの判定によってactionを変える(ある)
                defeatAction = Data.defenseLastActionId;
                isOffense = true;
            }
            else
            {
                action = Data.defenseLastActionId;
                defeatAction = Data.offenseLastActionId;
                isOffense = false;
            }

            if (Data.FreeThrowIds != null)
            {
                skillIds = null;//フリースロー時はスキル名非表示
            }

            if (Data.isClutchTime)
            {
                skillIds = null;//逆転の1点フラグは立っているので必ずスキル名非表示
            }

            // The face uses the own or the opponent uniform flag depending on the scoring side, at
            // 256x256; the action text is a format string filled with the points as {0} and the
            // free-throw count as {1}, which is 0 when there are none.
            tableItem.Setup(this,
                           player,
                           TextureManager.GetFaceTexture(player.player_id, teamId, isUser ? _scene.mIsOwnUniformHome : _scene.mIsOppUniformHome, isUser, true, true, 256, 256),
                           position,
                           (int)Data.Point,
                           skillIds,
                           string.Format(TextDataManagerBase<LastActionNames>.Change(action), (int)Data.Point, Data.FreeThrowIds == null ? 0 : Data.FreeThrowIds.Count),
                           isOffense);

            if (defeattableItem != null)
            {
                // The defeat item gets score 0, the unformatted action text and the defeat flag,
                // so it shows no point icon and its OnMoved does nothing.
                defeattableItem.Setup(this,
                                      defeatPlayer,
                                      TextureManager.GetFaceTexture(defeatPlayer.player_id, defeatTeamId, !isUser ? _scene.mIsOwnUniformHome : _scene.mIsOppUniformHome, !isUser, true, true, 256, 256),
                                      defeatPosition,
                                      0,
                                      defeatSkillIds,
                                      TextDataManagerBase<LastActionNames>.Change(defeatAction),
                                      isOffense,
                                      true);
            }

            if (!GameStateManager.Instance.IsInMatch)//試合結果にいくとき
            {
                // Marking the event watched here makes the items and preview icon below visible at
                // once, with no reveal tween.
                Data.isWatched = true;
            }

            // Unwatched events start hidden; Show reveals them later.
            tableItem.gameObject.SetActive(Data.isWatched);

            if (defeattableItem != null)
            {
                defeattableItem.gameObject.SetActive(Data.isWatched);
            }

            previewIcon.SetActive(Data.isWatched);

            // Yields once, so all the work above runs on the coroutine's first step.
            yield return true;
        }

        /// <summary>
        /// スキル情報の取得
        /// </summary>
        int[] GetUserSkills(List<SkillInvocation> _skills, int _userPlayerId)
        {
            // Takes the first invocation for this player and copies its skills to an array; with
            // no entry it returns null, and TableItem then shows the action text instead.
            var skillInvocaton = _skills.FirstOrDefault(n => n.userPlayerID == _userPlayerId);

            if (skillInvocaton == null)
            {
                return null;
            }

            return skillInvocaton.skills.ToArray();
        }

        /// <summary>
        /// playerIDの取得
        /// </summary>
        public static int GetPlayerId(int _userPlayerId, UserTeamData _userTeamData, bool _isUser)
        {
            // Looks the player up in the team; when none is found it logs an error and returns 1,
            // the same fallback record Setup uses.
            var user = PlayerDataUtility.GetUserPlayerData(TeamUtility.SearchPlayerId(_userTeamData, false, _isUser), _userPlayerId);

            if (user != null)
            {
                return user.player_id;
            }

            Debug.LogError("PlayerIDの取得に失敗しました");
            return 1;
        }

        /// <summary>
        /// Creates an item under this row with zero local offset and unit scale; the user side uses
        /// the right prefab.
        /// </summary>
        TableItem GetTableItem(bool _isUser)
        {
            GameObject obj = null;

            if (_isUser)
            {
                obj = Instantiate(itemPrefab_Right) as GameObject;
            }
            else
            {
                obj = Instantiate(itemPrefab_Left) as GameObject;
            }

            obj.transform.parent = transform;

            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            return obj.GetComponent<TableItem>();
        }

        /// <summary>
        /// リプレイのタップ領域
        /// </summary>
        public void PreviewMatchScene()
        {
            // Ignored without data, or while the scene is skipping or already previewing; setting
            // Preview before the fade blocks further taps.
            if (Data == null || scene.state == PlayByPlayScene.State.Skip || scene.state == PlayByPlayScene.State.Preview) return;

            scene.state = PlayByPlayScene.State.Preview;

            FadeManager.Instance.FadeOut(0.5f,
                () =>
                {
                    // The match scene receives a new list holding only this event.
                    GameStateManager.Instance.SceneMatchData = new List<MatchData>();
                    GameStateManager.Instance.SceneMatchData.Add(Data);

                    GameStateManager.Instance.GotoScene(GameScene.Match, false);
                });
        }

        /// <summary>
        /// リプレイを回した後の見えてる表示の状態
        /// </summary>
        public void Show()
        {
            // Both items are activated first; an already watched event only refreshes the point
            // icon through OnSkip and skips all tweens.
            tableItem.gameObject.SetActive(true);
            if (defeattableItem != null)
            {
                defeattableItem.gameObject.SetActive(true);
            }

            if (Data.isWatched)
            {
                previewIcon.SetActive(Data.isWatched);

                tableItem.OnSkip();

                return;
            }

            // For an unwatched event the icon tween always plays. A preview event outside skip
            // mode then shows the preview effect and keeps the items hidden; otherwise each item's
            // position tween restarts from its beginning.
            iconShowTween.Play(true);

            if (Data.isPreview && scene.state != PlayByPlayScene.State.Skip)
            {
                previewEffect.Play(true);
                tableItem.gameObject.SetActive(false);
                if (defeattableItem != null)
                {
                    defeattableItem.gameObject.SetActive(false);
                }
            }
            else
            {
                var tweenPos = tableItem.GetComponent<TweenPosition>();
                if (tweenPos)
                {
                    tweenPos.enabled = true;
                    tweenPos.ResetToBeginning();
                    tweenPos.PlayForward();
                }

                if (defeattableItem != null)
                {
                    var tweenPosDefeat = defeattableItem.GetComponent<TweenPosition>();
                    if (tweenPosDefeat)
                    {
                        tweenPosDefeat.enabled = true;
                        tweenPosDefeat.ResetToBeginning();
                        tweenPosDefeat.PlayForward();
                    }
                }
            }
        }

        public void CancelTween()
        {
            // Resets and disables each tweener under the preview effect's target and hides that
            // target.
            var uitweens = previewEffect.tweenTarget.GetComponentsInChildren<UITweener>();
            foreach (var uitween in uitweens)
            {
                uitween.ResetToBeginning();
                uitween.enabled = false;
                previewEffect.tweenTarget.SetActive(false);
            }
        }

        public void OnItemMoved()
        {
            // Acts once per event, because after isWatched is set further calls return; the scene
            // is notified only in AutoScroll state.
            if (Data.isWatched) return;

            Data.isWatched = true;

            if (scene.state != PlayByPlayScene.State.AutoScroll) return;

            scene.OnTableShowed();
        }

        /// <summary>
        /// 取得ポジション情報
        /// </summary>
        int GetPlayerPosition(int _playerId, UserTeamData _team)
        {
            // Returns the 1-based lineup slot that holds the id, or 0 when none does; the overload
            // below does the same for opponent data.
            if (_playerId == _team.user_player_id1) return 1;
            if (_playerId == _team.user_player_id2) return 2;
            if (_playerId == _team.user_player_id3) return 3;
            if (_playerId == _team.user_player_id4) return 4;
            if (_playerId == _team.user_player_id5) return 5;

            return 0;
        }
        int GetPlayerPosition(int _playerId, OpponentTeamData _team)
        {
            if (_playerId == _team.user_player_id1) return 1;
            if (_playerId == _team.user_player_id2) return 2;
            if (_playerId == _team.user_player_id3) return 3;
            if (_playerId == _team.user_player_id4) return 4;
            if (_playerId == _team.user_player_id5) return 5;

            return 0;
        }
    }
}
