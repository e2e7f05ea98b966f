/*
 * Drives the auto-training screen. It shows the team status and the selected player, runs the
 * AutoBackground demo, and on the done button sends an auto-training request. The response handler
 * shows floating experience and level-up labels, queues level-up popups and writes the new user
 * and player data into the shared state. Unity's update callbacks pass through to the background;
 * the fixed update waits until _Initialize has finished. Popups run through TaskManager, a
 * coroutine that pops one task per frame and, by default, pauses after each one until a popup
 * close calls RestartTask.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Network;
using static Training.AutoTraining;
using DataBase;

namespace Training
{
    public class AutoTrainingView : AbstractView
    {
        #region member variables
        /// <summary>
        /// Set to true only at the end of _Initialize. It gates FixedUpdate only; Update and
        /// LateUpdate pass through to the background at all times.
        /// </summary>
        [Header("★ パラメータ")]
        private bool mIsFinishInitial = false;
        /// <summary>
        /// Created and started in OnInitialize and stopped in OnUninitialize. It holds the level-up
        /// popups waiting to be shown.
        /// </summary>
        private TaskManager<AutoTrainingTask> m_task;

        /// <summary>
        /// Instantiated by GenerateGettingValueObject for each floating label.
        /// </summary>
        [Header("★ プレハブ")]
        [SerializeField]
        private GameObject m_getValuePrefab;
        #endregion // member variables

        #region UI 2D
        [Header("★ UI 2D")]

        // マルチのチームのステータス表示
        [SerializeField]
        private MultipleWindow m_multipleWindow;

        // プレイヤー詳細画面
        [Tooltip("")]
        [SerializeField]
        private PlayerWindow m_playerDetail;

        // 完了ボタン
        [Tooltip("")]
        [SerializeField]
        private UIButton m_doneButton;

        /// <summary>
        /// Parent for the floating experience and level-up labels.
        /// </summary>
        [SerializeField]
        [Tooltip("獲得経験値を表示する位置（仮）")]
        private Transform m_gettingExpTransform;
        #endregion

        #region UI 3D
        [Header("★ UI 3D")]
        [SerializeField]
        private global::Training.AutoBackground m_3dbg; // 特訓3D画面
        #endregion

        #region Unity Events
        /// <summary>
        /// 定期更新
        /// </summary>
        private void FixedUpdate()
        {
            // Uses the fixed time step, which AutoBackground adds up for its 3.6 second cycle.
            float deltaTime = Time.fixedDeltaTime;

            if (mIsFinishInitial == false)
            {
                return;
            }

            m_3dbg.FixedUpdateTraining(deltaTime);
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            float deltaTime = Time.deltaTime;

            // Runs before initialisation is done as well. AutoBackground.UpdateTraining returns
            // early until its balls exist.
            m_3dbg.UpdateTraining(deltaTime);
        }

        /// <summary>
        /// 遅延更新
        /// </summary>
        private void LateUpdate()
        {
            float deltaTime = Time.deltaTime;

            m_3dbg.LateUpdateTraining(deltaTime);
        }
        #endregion // Unity Events

        #region 初期化
        /// <summary>
        /// The callback runs before mIsFinishInitial becomes true, so the background's fixed
        /// updates start only after it returns.
        /// </summary>
        public IEnumerator _Initialize(TrainingScene trainingScene, Action callback)
        {
            mIsFinishInitial = false;

            // 3D リソース初期化
            yield return StartCoroutine(m_3dbg.InitialTraining(this.Scene));

            // ローディング停止
            LoadingManager.Instance.SceneChangeLoadingDraw(false);
            // ローディング破棄
            LoadingManager.Instance.DestroyObj();

            if (callback != null)
                callback();

            mIsFinishInitial = true;
        }
        #endregion // 初期化

        #region AbstractView Propaties
        public override ViewType PreviousView { get { return ViewType.PlayerSelect; } }
        public override string Title { get { return TextResources.Change("COMMON_TRAINING_AUTO"); } }
        #endregion // AbstractView Propaties

        #region AbstractView methods
        /// <summary>
        /// _Initialize runs up to its first yield and then continues over later frames, while the
        /// UI setup below runs at once. The popup close handlers added here are removed in
        /// OnUninitialize. StartTask uses the default of pausing after each task.
        /// </summary>
        protected override void OnInitialize()
        {
            LoadingManager.Instance.SceneChangeLoadingDraw(true);

            StartCoroutine(_Initialize(Scene, () =>
            {
                LoadingManager.Instance.LoadingDraw(false);
                LoadingManager.Instance.DestroyObj();

                PlayTween.Play(true);
            }));

            // The PlayerSelect view's tweens are rewound and replayed by DoneAllTween below.
            GameObject obj = Scene.GetViewObject(ViewType.PlayerSelect);
            PlayerSelectView view = obj.GetComponent<PlayerSelectView>();

            // マルチチームのステータス表示
            MultipleInfo multipleInfo = Scene.Personal.ActiveMultipleInfo;
            m_multipleWindow.Setup(multipleInfo);

            var player = Scene.Personal.SelectedPlayer;
            m_playerDetail.Setup(player);

            // Closing either popup resumes the task queue, so the next queued popup can show.
            Scene.PlayerLevelUpPopup.OnClose += OnClosePopup;
            Scene.TeamLevelUpPopup.OnClose += OnClosePopup;

            DoneAllTween(view);

            m_task = new TaskManager<AutoTrainingTask>();
            m_task.StartTask(this);
            Scene.Background.IsWhiteShadowVisible = false;
        }

        /// <summary>
        /// Stops the queue coroutine and drops any popups still waiting, then undoes the event
        /// subscriptions and the white-shadow change from OnInitialize.
        /// </summary>
        protected override void OnUninitialize()
        {
            if (m_task != null)
            {
                m_task.StopTask();

            }
            Scene.PlayerLevelUpPopup.OnClose -= OnClosePopup;
            Scene.TeamLevelUpPopup.OnClose -= OnClosePopup;

            Scene.Background.IsWhiteShadowVisible = true;
        }
        #endregion // AbstractView methods

        #region 手動制御
        /// <summary>
        /// Rewinds each tweener under the component and enables it so it plays again from the
        /// start. GetComponentsInChildren without arguments skips inactive children.
        /// </summary>
        static void DoneAllTween(Component aComponent)
        {
            UITweener[] tweeners = aComponent.GetComponentsInChildren<UITweener>();

            foreach (UITweener tweener in tweeners)
            {
                tweener.ResetToBeginning();
                tweener.enabled = true;
            }
        }

        // --------------------------------------
        // UIのイベント
        // --------------------------------------

        // 決定ボタン ( 1回 )
        public void OnClickDoneButton()
        {
            Debug.Log("<color=gray>オート練習実行</color>");

            // Both checks return without re-enabling anything, because the button has not been
            // disabled at that point.
            if (Scene.CheckTrainingPoint() == false) { return; }
            if (Scene.CheckPlayerLevel() == false) { return; }

            // Disabling prevents a second request while one is pending; OnAutoTrainingSaved re-enables the button
            // when the response arrives.
            if (m_doneButton.isEnabled == false)
            {
                return;
            }
            m_doneButton.isEnabled = false;

            // OnAutoTrainingSaved receives the response and is the place that enables the button
            // again.
            Scene.Personal.Auto.CommunicateAutoTraining(OnAutoTrainingSaved);
        }
        #endregion // 手動制御

        #region Popup
        /// <summary>
        /// The popup's result flag is ignored. RestartTask returns false when the queue is not
        /// paused, and then nothing is logged.
        /// </summary>
        void OnClosePopup(bool isPositive)
        {
            if (m_task.RestartTask())
            {
                Debug.Log("Task 再開");
            }
        }
        #endregion // Popup

        #region 獲得経験値画像を生成
        /// <summary>
        /// Setting transform.parent keeps the world position, so localPosition and localScale are
        /// set afterwards. Integer Random.Range gives offsets from -4 to 3.
        /// </summary>
        private GameObject GenerateGettingValueObject(Transform parent)
        {
            GameObject prefab = Instantiate(m_getValuePrefab) as GameObject;
            prefab.transform.parent = parent;

            prefab.transform.localPosition = new Vector3(UnityEngine.Random.Range(-4, 4), UnityEngine.Random.Range(-4, 4), 0);

            prefab.transform.localScale = Vector3.one;
            GettingValue gettingValue = prefab.GetComponent<GettingValue>();
            gettingValue.IsTextVisible = true;
            gettingValue.IsValueVisible = true;
            gettingValue.IsValueSignVisible = true;
            return prefab;
        }
        #endregion 獲得経験値画像を生成

        #region コールバック
        /// <summary>
        /// The order matters: the experience difference and both level comparisons use the old
        /// data, and only afterwards are the shared user, player list and selected player
        /// overwritten.
        /// </summary>
        private void OnAutoTrainingSaved(MessageTrainingSavePersonalTrainingAuto resultMessage)
        {
            var gameStateManager = Singleton<GameStateManager>.Instance;

            UserPlayerData before_user_player = Scene.Personal.SelectedPlayer;
            UserPlayerData after_user_player = resultMessage.UserPlayer;

            // 経験値の差
            int diff_exp_total = after_user_player.exp_total - before_user_player.exp_total;
            GameObject getValueObj = GenerateGettingValueObject(m_gettingExpTransform);
            GettingValue getValue = getValueObj.GetComponent<GettingValue>();
            getValue.Text = string.Format(TextResources.Change("TRAINING_EXP_PLUS"), diff_exp_total);
            getValue.Value = diff_exp_total;
            getValue.IsValueVisible = false;
            getValue.Show();

            // トレーナーレベルアップ判定
            bool is_levelup_team = gameStateManager.User.Value.level < resultMessage.User.level;
            // プレイヤーキャラレベルアップ判定
            bool is_levelup_player = before_user_player.level < after_user_player.level;

            if (is_levelup_player == true)
            {
                GameObject getLevelUpObject = GenerateGettingValueObject(m_gettingExpTransform);
                getLevelUpObject.transform.localPosition = getLevelUpObject.transform.localPosition + new Vector3(0, 24, 0);
                GettingValue levelUp = getLevelUpObject.GetComponent<GettingValue>();
                levelUp.Text = TextResources.Change("TRAINING_LEVELUP");
                levelUp.IsValueVisible = false;
                levelUp.Show();

                // The jingle is played only when the team did not also level up. The stack is last
                // in, first out, so a team popup pushed after this one is shown first, and this
                // one shows after that popup closes.
                m_task.PushTask(new PlayerLevelUpTask(Scene, before_user_player, after_user_player, !is_levelup_team));
            }

            // When no team level data exists for the new level, the team popup is skipped and the
            // stored user is not updated.
            TeamLevelData next_team_level_data = TeamLevels.Get(resultMessage.User.level);

            if (next_team_level_data != null)
            {
                if (is_levelup_team == true)
                {
                    m_task.PushTask(new TeamLevelUpTask(Scene, gameStateManager.User.Value, resultMessage.User, true));
                }

                gameStateManager.User.UpdateData(resultMessage.User);
            }

            PlayerDataUtility.UpdateToList(after_user_player, gameStateManager.UserPlayers.Value);

            // Copies the response into the matching list entry by user_player_id, stopping at the
            // first match.
            foreach (UserPlayerData up in gameStateManager.UserPlayers.Value)
            {
                if (up.user_player_id == after_user_player.user_player_id)
                {
                    Debug.Log("Player Update.");
                    up.CopyFrom(after_user_player);
                    break;
                }
            }

            // before_user_player is the scene's selected player, so it is updated in place. This
            // is safe for the queued popup only because PlayerLevelUpTask took its own copies.
            before_user_player.CopyFrom(after_user_player);

            m_playerDetail.Change(after_user_player, Extensions.CalcDurationFromAcquireExp(diff_exp_total));

            // Allows the next request only now that this response has been applied.
            m_doneButton.isEnabled = true;
        }
        #endregion コールバック

        #region タスク管理
        public abstract class Task
        {
            public abstract void Done();
        }
        /// <summary>
        /// Runs tasks last in, first out. PushTask can be called at any time, but tasks only run
        /// after StartTask has begun the DoTasks coroutine on the given MonoBehaviour.
        /// </summary>
        public class TaskManager<T> where T : Task
        {
            private Stack<T> m_taskStack;
            private MonoBehaviour m_monoBehaviour;
            private IEnumerator m_routine;

            public TaskManager()
            {
                m_taskStack = new Stack<T>();
            }
            private bool PausePerOneTask
            {
                get;
                set;
            }
            private bool IsPauseTask
            {
                get;
                set;
            }
            public void StartTask(MonoBehaviour mono, bool pausePerOneTask = true)
            {
                PausePerOneTask = pausePerOneTask;
                m_monoBehaviour = mono;
                m_routine = this.DoTasks();
                m_monoBehaviour.StartCoroutine(m_routine);
            }
            /// <summary>
            /// Clears any waiting tasks but leaves the pause flag as it is.
            /// </summary>
            public void StopTask()
            {
                m_monoBehaviour.StopCoroutine(m_routine);
                m_monoBehaviour = null;
                m_taskStack.Clear();
            }

            /// <summary>
            /// Returns false and changes nothing when the queue is already paused. RestartTask
            /// works the same way for the opposite case.
            /// </summary>
            public bool PauseTask()
            {
                if (IsPauseTask == true)
                {
                    return false;
                }

                IsPauseTask = true;
                return true;
            }

            public bool RestartTask()
            {
                if (IsPauseTask == false)
                {
                    return false;
                }

                IsPauseTask = false;
                return true;
            }


            public void PushTask(T newTask)
            {
                m_taskStack.Push(newTask);
            }
            /// <summary>
            /// Runs at most one task per frame. When PausePerOneTask is set, each task pauses the
            /// loop until RestartTask is called, so popups appear one at a time.
            /// </summary>
            private IEnumerator DoTasks()
            {
                while (true)
                {
                    if (IsPauseTask == false && 0 < m_taskStack.Count)
                    {
                        T task = m_taskStack.Pop();
                        task.Done();

                        if (PausePerOneTask)
                        {
                            IsPauseTask = true;
                        }
                    }

                    yield return null;
                }
            }
        }

        /// <summary>
        /// Holds the scene that Done uses to open its popup, and a kind tag.
        /// </summary>
        private abstract class AutoTrainingTask : Task
        {
            public enum TaskKind
            {
                None,
                PlayerLevelUp,
                TeamLevelUp,
            }

            public AutoTrainingTask(TrainingScene trainingScene, TaskKind kind)
            {
                Scene = trainingScene;
                Kind = kind;
            }

            public TrainingScene Scene
            {
                private set;
                get;

            }
            public TaskKind Kind
            {
                private set;
                get;
            }
        }

        private class PlayerLevelUpTask : AutoTrainingTask
        {
            UserPlayerData beforeUserPlayer;
            UserPlayerData afterUserPlayer;
            bool playJingle;

            /// <summary>
            /// Makes copies so that the later in-place update of the selected player does not
            /// change what the popup shows.
            /// </summary>
            public PlayerLevelUpTask(TrainingScene scene, UserPlayerData beforeUserPlayer, UserPlayerData afterUserPlayer, bool playJingle)
                : base(scene, TaskKind.PlayerLevelUp)
            {
                this.beforeUserPlayer = new UserPlayerData();
                this.beforeUserPlayer.CopyFrom(beforeUserPlayer);
                this.afterUserPlayer = new UserPlayerData();
                this.afterUserPlayer.CopyFrom(afterUserPlayer);
                this.playJingle = playJingle;
            }
            public override void Done()
            {
                Scene.ShowPlayerLevelUpPopup(beforeUserPlayer, afterUserPlayer, playJingle);
            }
        }
        private class TeamLevelUpTask : AutoTrainingTask
        {
            UserData beforeUser;
            UserData afterUser;
            bool playJingle;

            /// <summary>
            /// Makes copies so that the popup keeps the old user values after the stored user is
            /// replaced.
            /// </summary>
            public TeamLevelUpTask(TrainingScene scene, UserData beforeUser, UserData afterUser, bool playJingle)
                : base(scene, TaskKind.TeamLevelUp)
            {
                this.beforeUser = new UserData();
                this.beforeUser.CopyFrom(beforeUser);
                this.afterUser = new UserData();
                this.afterUser.CopyFrom(afterUser);
                this.playJingle = playJingle;
            }
            public override void Done()
            {
                Scene.ShowTeamLevelUpPopup(beforeUser, afterUser, playJingle);
            }
        }
        #endregion タスク管理
    }
}
