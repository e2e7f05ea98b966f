/*
 * Runs a looping 3D background demo in which one player passes the ball to one of five spots and
 * another player shoots, restarting every 3.6 seconds. InitialTraining sets the camera, resets the
 * state, builds the motion sequence tables and creates the players and a ball if they do not exist
 * yet. FixedUpdateTraining steps a small state machine: each START picks a random pass spot and
 * pass style, writes the spot into the pass sequence, and changes the shoot sequence's hand and
 * motion to match. UpdateTraining and LateUpdateTraining pass per-frame updates to the balls and
 * players. OnDisable restores the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Training
{
    public class AutoBackground : MiniGameBase
    {
        // ボールを投げる選手のobject index
        private const int PLAYER_OBJECT_INDEX_SHOOT = 1;
        // パスする選手のobject index
        private const int PLAYER_OBJECT_INDEX_PASS = 2;

        // シュートのシーケンス番号
        private const int PLAYER_SEQUENCE_INDEX_SHOOT = 1;
        // パスのシーケンス番号（ストレートパス）
        private const int PLAYER_SEQUENCE_INDEX_PASS_STRAIGHT = 2;
        // パスのシーケンス番号（ボールを上に飛ばすパス）
        private const int PLAYER_SEQUENCE_INDEX_PASS_PROJECTILE = 3;
        // パスのシーケンス番号（ボールをバウンドさせるパス）
        private const int PLAYER_SEQUENCE_INDEX_PASS_BOUND = 4;

        /// <summary>
        /// Values for mCurrentState. InitialParameters sets STATE_NONE, and after that ChangeState
        /// moves between them.
        /// </summary>
        private const int STATE_NONE = 0;
        private const int STATE_START = 1;
        private const int STATE_MINI_GAME = 2;
        private const int STATE_FINISH = 3;

        /// <summary>
        /// Current loop state, compared against the STATE_ constants in FixedUpdateTraining.
        /// </summary>
        [Header("Mini Game")]
        private int mCurrentState;

        /// <summary>
        /// Index into mBasketBalls. InitialParameters sets it to 0 and nothing here changes it, so
        /// the passer and the shooter share the first ball.
        /// </summary>
        private int mCurrentBasketBallIndex;

        /// <summary>
        /// Index into PassDestinationPosition, from 0 to 4. InitialPassPlayer picks it and
        /// InitialShootPlayer reads it, so the pass must be set up first in each cycle.
        /// </summary>
        private int mCurrentPassPositionIndex;

        /// <summary>
        /// Seconds spent in the current state, counted only in STATE_MINI_GAME and reset by every
        /// ChangeState.
        /// </summary>
        private float mTime;

        /// <summary>
        /// Used twice: by SetCamera in InitialTraining and again by SetupCamera after the objects
        /// are created.
        /// </summary>
        [Tooltip("オート練習の時のカメラの位置を設定します。")]
        [SerializeField]
        private Vector3 m_cameraPosition = new Vector3(3.5f, 1.5f, 2.5f);
        [Tooltip("オート練習の時のカメラの角度を設定します。")]
        [SerializeField]
        private Quaternion m_cameraRotation = Quaternion.Euler(1.5f, -48.0f, 0.0f);

        // パスする場所のリスト
        Vector3[] PassDestinationPosition = new Vector3[] {
            new Vector3(-4.3f, 0.95f, 5.6f), // 下
            new Vector3(-4.0f, 1.37f, 5.64f), // 右下
            new Vector3(-3.3f, 1.9f, 4.88f), // 右上
            new Vector3(-2.48f, 1.37f, 4.37f), // 左上
            new Vector3(-2.5f, 0.94f, 4.1f) // 左下
        };

        /// <summary>
        /// Sets the camera and state before loading, then builds the sequence tables before any
        /// player is created, because players receive those tables in InitialPassPlayer and
        /// InitialShootPlayer. Players and balls are created only when their lists are null, so a
        /// second call reuses the existing objects.
        /// </summary>
        public override IEnumerator InitialTraining(TrainingScene trainingScene)
        {
            // The base coroutine runs up to its first yield and then continues on its own. This
            // method does not wait for it to finish.
            StartCoroutine(base.InitialTraining(trainingScene));

            SetCamera(m_cameraPosition, m_cameraRotation);

            InitialParameters();

            CreateSequenceData();

            if (mBasketPlayers == null)
            {
                // Waits for player creation to finish, because SetupCamera and the first
                // FixedUpdateTraining ticks expect the players to exist.
                yield return StartCoroutine(CreatePlayers(2, mTrainingGym.transform.parent));
            }

            if (mBasketBalls == null)
            {
                CreateBasketBall(1, mTrainingGym.transform.parent);

                for (int i = 0; i < mBasketBalls.Count; i++)
                {
                    // Each ball is tied to the goal object's Animator. The same call is repeated
                    // at the start of every cycle.
                    mBasketBalls[i].Initial(mTrainingGym.GetGoalObject().GetComponent<Animator>());
                }
            }

            // Applies the camera pose a second time through the scene and turns off autorotation,
            // so the fixed view is not overridden.
            SetupCamera();

            yield return true;
        }

        private void OnEnable()
        {
            Debug.Log("TrainingAutoBackground.OnEnable()");

        }

        /// <summary>
        /// ResetCamera checks mTrainingScene for null, so disabling the object before
        /// InitialTraining has run does not fail on the camera step.
        /// </summary>
        private void OnDisable()
        {
            Debug.Log("TrainingAutoBackground.OnDisable()");

            ResetCamera();

            // モデルデータの破棄
            Destroy();
        }

        /// <summary>
        /// Autorotation is switched off first so it cannot move the camera away from the set
        /// position and rotation. The rotation is passed as Euler angles.
        /// </summary>
        public void SetupCamera()
        {
            mTrainingScene.SetAutorotation(false);
            mTrainingScene.MoveToCamera(m_cameraPosition);
            mTrainingScene.RotateToCamera(m_cameraRotation.eulerAngles);
        }

        /// <summary>
        /// Autorotation comes back on only in the callback, after the rotation reset has finished,
        /// not right after the call.
        /// </summary>
        public void ResetCamera()
        {
            if (mTrainingScene != null)
            {
                mTrainingScene.ResetCameraPosition();
                mTrainingScene.ResetCameraRotation(() =>
                 {
                     mTrainingScene.SetAutorotation(true);
                 });
            }
        }

        /// <summary>
        /// The time value is added to mTime, so it should be the fixed time step. START only sets
        /// up the motions; they are advanced only in STATE_MINI_GAME.
        /// </summary>
        public override void FixedUpdateTraining(float time)
        {
            switch (mCurrentState)
            {
                case STATE_NONE:
                    // 最初のステート
                    {
                        // Moves on after one tick; the START work runs on the next fixed tick.
                        ChangeState(STATE_START);
                        break;
                    }

                case STATE_START:
                    // 開始
                    {
                        // The pass is set up before the shot because InitialShootPlayer reads the
                        // pass position chosen here.
                        InitialPassPlayer();
                        InitialShootPlayer();

                        ChangeState(STATE_MINI_GAME);
                        break;
                    }

                case STATE_MINI_GAME:
                    // ミニゲーム中
                    {
                        mTime += time;

                        // Restarts the cycle after 3.6 seconds, which is 180 ticks at a 0.02
                        // second step. Motions still advance on this tick, and the next START sets
                        // them up again.
                        if (mTime >= 3.6f)
                        {
                            ChangeState(STATE_START);
                        }

                        // Null player entries are skipped. Balls are updated without a null check.
                        for (var i = 0; i < mBasketPlayers.Count; i++)
                        {
                            if (mBasketPlayers[i] != null)
                            {
                                mBasketPlayers[i].FixedUpdateMotion(time);
                            }
                        }

                        for (var i = 0; i < mBasketBalls.Count; i++)
                        {
                            mBasketBalls[i].FixedUpdateMotion(time);
                        }

                        break;
                    }

                case STATE_FINISH:
                    // 終了
                    {
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// Returns early until CreateBasketBall has run, because the view calls this every frame
        /// even before initialisation has finished.
        /// </summary>
        public override void UpdateTraining(float time)
        {
            if (mBasketBalls == null)
            {
                return;
            }

            for (var i = 0; i < mBasketBalls.Count; i++)
            {
                mBasketBalls[i].UpdateMotion(time);
            }
        }

        /// <summary>
        /// Returns early until CreatePlayers has filled the list.
        /// </summary>
        public override void LateUpdateTraining(float time)
        {
            if (mBasketPlayers == null)
            {
                return;
            }

            for (var i = 0; i < mBasketPlayers.Count; i++)
            {
                if (mBasketPlayers[i] != null)
                {
                    mBasketPlayers[i].LateUpdateMotion(time);
                }
            }
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so the spot is 0 to 4, matching the five
        /// entries of PassDestinationPosition, and seq is 2 to 4, one of the three pass tables.
        /// </summary>
        private void InitialPassPlayer()
        {
            // 動きのパターンをランダム抽出
            mCurrentPassPositionIndex = UnityEngine.Random.Range(0, 5);

            // ランダムで使うパスのシーケンス（動作の種類）を選択
            int seq = UnityEngine.Random.Range(PLAYER_SEQUENCE_INDEX_PASS_STRAIGHT, PLAYER_SEQUENCE_INDEX_PASS_BOUND + 1);

            // Finds the first step with MotionCategoryId 4 and sends the ball to the chosen spot
            // from there. If no step has that id, target stays null and setting PosX throws.
            CutSceneSequenceData target = null;

            for (int i = 0; i < mTrainingSequenceDatas[seq].Count; i++)
            {
                if (mTrainingSequenceDatas[seq][i].MotionCategoryId == 4)
                {
                    target = mTrainingSequenceDatas[seq][i];
                    break;
                }
            }

            // This changes the shared step object inside mTrainingSequenceDatas, so the
            // destination stays stored in the table until a later cycle overwrites it.
            Vector3 target_pos = PassDestinationPosition[mCurrentPassPositionIndex];
            target.PosX = target_pos.x;
            target.PosY = target_pos.y;
            target.PosZ = target_pos.z;

            var player = mBasketPlayers[PLAYER_OBJECT_INDEX_PASS];
            var ball = mBasketBalls[mCurrentBasketBallIndex];

            // Gives the player the whole players list and the shared ball, then starts the motion
            // right away.
            player.Initial(null, mBasketPlayers, ball, mTrainingSequenceDatas[seq]);
            player.StartMotion();

            // Sets the ball up again for this cycle and makes sure it is visible.
            // InitialShootPlayer then calls Initial on the same ball once more.
            ball.Initial(mTrainingGym.GetGoalObject().GetComponent<Animator>());
            ball.gameObject.SetActive(true);
        }

        /// <summary>
        /// Starts the shooter on sequence 1 with the same ball, then changes that sequence's
        /// MotionCategoryId 5 step to suit the pass spot.
        /// </summary>
        private void InitialShootPlayer()
        {
            var player = mBasketPlayers[PLAYER_OBJECT_INDEX_SHOOT];
            var ball = mBasketBalls[mCurrentBasketBallIndex];

            player.Initial(null, mBasketPlayers, ball, mTrainingSequenceDatas[PLAYER_SEQUENCE_INDEX_SHOOT]);
            player.StartMotion();

            ball.Initial(mTrainingGym.GetGoalObject().GetComponent<Animator>());

            // One MotionId for each pass position, picked by mCurrentPassPositionIndex. For
            // example, index 2 gives MotionId 7.
            int[] shoot_tehineta_list = { 4, 6, 7, 5, 3 };

            // シュート時のボールを投げるタイミングを合わせるため
            CutSceneSequenceData target = null;
            // These edits come after StartMotion and reach the player only through the shared step
            // object, when it reads that step later. If no step has id 5, target stays null and
            // the hand assignment throws.
            for (int i = 0; i < mTrainingSequenceDatas[PLAYER_SEQUENCE_INDEX_SHOOT].Count; i++)
            {
                if (mTrainingSequenceDatas[PLAYER_SEQUENCE_INDEX_SHOOT][i].MotionCategoryId == 5)
                {
                    target = mTrainingSequenceDatas[PLAYER_SEQUENCE_INDEX_SHOOT][i];
                    break;
                }
            }

            // ボールを投げる腕は、受け取る位置のほうに向く
            // player_shootのラインは固定
            // パスする場所は上下左右で変える

            target.MotionHandTypeId = 1; // Right
            // Positions 0 and 1 use hand 2 and the others use hand 1. For example, index 3 gives
            // hand 1 with MotionId 5, and index 0 gives hand 2 with MotionId 4.
            if (mCurrentPassPositionIndex < 2)
            {
                // 後ろ（左側）なら左手に変更
                target.MotionHandTypeId = 2; // Left
            }

            target.MotionId = shoot_tehineta_list[mCurrentPassPositionIndex];
        }

        /// <summary>
        /// Builds a new dictionary on each call, which drops any edits the previous cycles wrote
        /// into the old steps. The keys 1 to 4 must match the PLAYER_SEQUENCE_INDEX constants,
        /// because InitialPassPlayer and InitialShootPlayer look them up by those values.
        /// </summary>
        private void CreateSequenceData()
        {
            mTrainingSequenceDatas = new Dictionary<int, List<CutSceneSequenceData>>();

            // 1. シュート動作
            mTrainingSequenceDatas.Add(PLAYER_SEQUENCE_INDEX_SHOOT, new List<CutSceneSequenceData>()
            {
                // モーション1
                new CutSceneSequenceData(2, 1, 0, 0, 0, 0,
                    -3.5f, 0.0f, 4.7f, 40f, 0.0f, 0.0f, 0.0f, 0.0f, 1, 2, 2,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション2
                new CutSceneSequenceData(2, 1, 1, 1, 1, 0, 
                    -3.5f, 0.0f, 4.7f, 40f, 0.3f, 0.0f, 0.0f, 0.0f, 1, 2, 2,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション3
                new CutSceneSequenceData(2, 1, 1, 1, 1, 0, -3.5f, 0.0f, 4.7f, 40f, 0.5f,
                    0.0f, 0.0f, 0.0f, 1, 1, 0,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション4
                new CutSceneSequenceData(2, 1, 1, 1, 1, 0, -3.5f, 0.0f, 4.7f, 40f, 0.4f,
                    0.0f, 0.0f, 0.0f, 1, 1, 0,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション5
                new CutSceneSequenceData(1, 1, 5, 3, 1, 0, -3.5f, 0.0f, 4.7f, 40f, 0.4f,
                    0.0f, 0.0f, 0.0f, 1, 2, 2,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション6
                new CutSceneSequenceData(2, 1, 7, 5, 2, 0, -3.5f, 0.0f, 4.7f, 40f, 1.0f, 
                    5.0f, 3.0f, 8.0f, 1, 3, 0,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション7
                new CutSceneSequenceData(2, 1, 1, 1, 1, 0, 0.0f, 0.0f, 0.0f, 0.0f, 0.5f,
                    0.0f, 0.0f, 0.0f, 1, 2, 2, 0.0f, 0.0f, 0.0f, 0),
            });

            // 2. ストレートパス動作
            mTrainingSequenceDatas.Add(PLAYER_SEQUENCE_INDEX_PASS_STRAIGHT, new List<CutSceneSequenceData>()
            {
                // モーション1
                new CutSceneSequenceData(1, 1, 0, 0, 0, 0,
                    1.15f, 0.0f, 9.7f, -130f, 0.0f, 0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション2
                new CutSceneSequenceData(1, 1, 6, 3, 2, 0, 
                    0.0f, 0.0f, 0.0f, 0f, 0.5f, 0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション3
                new CutSceneSequenceData(1, 2, 4, 1, 1, 0,
                    1.65f, 0.0f, 10.5f, -130f, 0.5f,9.5f, 
                    0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション4
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0,
                    0.0f, 0.0f, 0.0f, 0.0f, 0.8f, 
                    0.0f, 0.0f, 0.0f, 0, 0, 0,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション5
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0,
                    0.0f, 0.0f, 0.0f, 0.0f, 0.8f, 
                    0.0f, 0.0f, 0.0f, 1, 5, 0, 
                    -15.0f, -135.0f, 0.0f, 0),

                // モーション6
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f,
                    0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),
            });

            // 3. ボールを上に飛ばすパス
            mTrainingSequenceDatas.Add(PLAYER_SEQUENCE_INDEX_PASS_PROJECTILE, new List<CutSceneSequenceData>()
            {
                // モーション1
                new CutSceneSequenceData(1, 1, 0, 0, 0, 0,
                    1.15f, 0.0f, 9.7f, -130f, 0.0f, 0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション2
                new CutSceneSequenceData(1, 1, 6, 3, 2, 0,
                    0.0f, 0.0f, 0.0f, 0f, 0.5f, 
                    0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション3
                new CutSceneSequenceData(1, 2, 4, 4, 2, 0,
                    1.65f, 0.0f, 10.5f, -130f, 0.5f, 9.5f, 2.50f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション4
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0,
                    0.0f, 0.0f, 0.0f, 0.0f, 0.8f, 
                    0.0f, 0.0f, 0.0f, 0, 0, 0,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション5
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0,
                    0.0f, 0.0f, 0.0f, 0.0f, 0.8f, 
                    0.0f, 0.0f, 0.0f, 1, 5, 0, 
                    -15.0f, -135.0f, 0.0f, 0),

                // モーション6
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f,
                    0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),
            });

            // 4. ボールをバウンドさせるパス
            mTrainingSequenceDatas.Add(PLAYER_SEQUENCE_INDEX_PASS_BOUND, new List<CutSceneSequenceData>()
            {
                // モーション1
                new CutSceneSequenceData(1, 1, 0, 0, 0, 0,
                    1.15f, 0.0f, 9.7f, -130f, 0.0f, 0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション2
                new CutSceneSequenceData(1, 1, 6, 3, 2, 0,
                    0.0f, 0.0f, 0.0f, 0f, 0.5f, 
                    0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション3
                new CutSceneSequenceData(1, 2, 4, 1, 3, 0,
                    1.65f, 0.0f, 10.5f, -130f, 0.5f, 9.5f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション4
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0,
                    0.0f, 0.0f, 0.0f, 0.0f, 0.8f, 
                    0.0f, 0.0f, 0.0f, 0, 0, 0,
                    0.0f, 0.0f, 0.0f, 0),

                // モーション5
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0,
                    0.0f, 0.0f, 0.0f, 0.0f, 0.8f, 
                    0.0f, 0.0f, 0.0f, 1, 5, 0, 
                    -15.0f, -135.0f, 0.0f, 0),

                // モーション6
                new CutSceneSequenceData(1, 1, 1, 1, 1, 0, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f,
                    0.0f, 0.0f, 0.0f, 1, 2, 1,
                    0.0f, 0.0f, 0.0f, 0),
            });
        }

        /// <summary>
        /// mTime is not reset here. The first tick in STATE_NONE calls ChangeState, which clears
        /// it.
        /// </summary>
        private void InitialParameters()
        {
            mCurrentBasketBallIndex = 0;
            mCurrentPassPositionIndex = 0;
            mCurrentState = STATE_NONE;
        }

        /// <summary>
        /// Every change resets the timer, including START to MINI_GAME, so the 3.6 seconds are
        /// counted from the tick after the motions start.
        /// </summary>
        private void ChangeState(int state)
        {
            mCurrentState = state;
            mTime = 0.0f;
        }
    }
}
