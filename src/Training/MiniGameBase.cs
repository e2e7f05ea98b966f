/*
 * Base class for training mini-game layers, keeping the scene, gym and camera references that
 * InitialTraining sets. CreatePlayers picks the player ids and builds one player model per slot
 * through GeneratePlayer. GeneratePlayer waits for the model data, places each model from the
 * sequence data and swaps in the training uniform. CreateBasketBall builds the balls. Slot 0 of
 * the player list is always left empty, so indexes start at 1. Destroy removes players and balls
 * and resets both lists so that the create methods can run again.
 */
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;

namespace Training
{
    public abstract class MiniGameBase : MonoBehaviour
    {
        //ゼロは強制的にシュートにセットするため
        protected List<BasketPlayerObject> mBasketPlayers;
        //ゼロは強制的にシュートにセットするため
        protected List<BasketBallObject> mBasketBalls;
        protected TrainingScene mTrainingScene;
        protected TrainingGym mTrainingGym;
        protected Camera mTrainingGymCamera;
        protected AssetBundleLoader mAssetBundleLoader;
        /// <summary>
        /// Keyed by player slot index; GeneratePlayer reads the first entry of a slot to place that
        /// player, so a subclass must fill this dictionary before CreatePlayers runs.
        /// </summary>
        protected Dictionary<int, List<CutSceneSequenceData>> mTrainingSequenceDatas;
        public abstract void FixedUpdateTraining(float time);
        public abstract void UpdateTraining(float time);
        public abstract void LateUpdateTraining(float time);
        /// <summary>
        /// Overrides should run this base coroutine, or the scene, gym and camera references stay
        /// unset.
        /// </summary>
        public virtual IEnumerator InitialTraining(TrainingScene trainingScene)
        {
            mTrainingScene = trainingScene;
            mTrainingGym = trainingScene.GetTrainingGym();
            mTrainingGymCamera = trainingScene.GetMiniGameCamera();
            yield return true;
        }
        protected virtual IEnumerator CreatePlayers(int createPlayerCount, Transform parent)
        {
            // Falls back to team id 1 when there is no user record.
            int ownOriginTeamId = 1;
            if (Singleton<GameStateManager>.Instance.User.Value != null)
            {
                ownOriginTeamId = Singleton<GameStateManager>.Instance.User.Value.original_team_id;
            }

            var ownTeam = Singleton<GameStateManager>.Instance.UserTeams.Value[0];
            // Random teammates come from the starting members of the first user team.
            var userPlayerIds = TeamUtility.GetTeamMemberArray(ownTeam, UserTeamCategory.StartingMember);
            var selectedPlayerIds = new List<int>();
            var selectedUserPlayerId = mTrainingScene.Personal.SelectedPlayer.user_player_id;
            // The loop runs up to createPlayerCount inclusive, giving createPlayerCount + 1 slots.
            // Example: with 3, the ids become [-1, selected, random, random].
            for (int i = 0; i <= createPlayerCount; i++)
            {
                selectedPlayerIds.Add(-1);

                if (i == 0) continue;

                if (i == 1)
                {
                    selectedPlayerIds[i] = selectedUserPlayerId;
                    continue;
                }

                int rand = 0;
                bool isInculde = true;
                // Rerolls until the pick differs from the selected player; only the selected id is
                // excluded, so slots 2 and up can repeat each other.
                while (isInculde)
                {
                    rand = Random.Range(0, userPlayerIds.Length);

                    if (userPlayerIds[rand] != selectedUserPlayerId)
                        isInculde = false;
                }

                selectedPlayerIds[i] = userPlayerIds[rand];
            }

            // Players are only built while the list is null; a second call still picks ids but
            // builds nothing until Destroy has cleared the list.
            if (mBasketPlayers == null)
            {
                mBasketPlayers = new List<BasketPlayerObject>();

                for (int i = 0; i < selectedPlayerIds.Count; i++)
                {
                    mBasketPlayers.Add(null);

                    // Slot 0 stays null, which matches GetBasketPlayerObj returning null for index
                    // 0.
                    if (i == 0)
                        continue;

                    // Players are generated one after another, each waiting for its own model
                    // check.
                    yield return StartCoroutine(GeneratePlayer(i, selectedPlayerIds[i], ownOriginTeamId, parent));
                }
            }
        }

        protected virtual IEnumerator GeneratePlayer(int index, int userPlayerId, int orginTeamId, Transform parent)
        {
            // The loader is added lazily on the first generated player and reused afterwards.
            if (mAssetBundleLoader == null)
                mAssetBundleLoader = gameObject.AddComponent<AssetBundleLoader>();

            var playerId = PlayerDataUtility.GetUserPlayerData(userPlayerId).player_id;
            var backNumber = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(playerId).uniform_number;

            yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(playerId, orginTeamId));

            var playerObj = CT_ModelManager.Generate(playerId, orginTeamId, backNumber, true);
            playerObj.transform.parent = parent;
            playerObj.transform.localPosition = Vector3.zero;
            // The component goes on the model's first child, so the generated root is that child's
            // parent, which is what Destroy later removes.
            var basketPlayer = playerObj.transform.GetChild(0).gameObject.AddComponent<BasketPlayerObject>();
            basketPlayer.SetupUserPlayerId(userPlayerId);
            mBasketPlayers[index] = basketPlayer;

            // Slots without sequence data stay at the parent's origin with the generated rotation.
            if (mTrainingSequenceDatas.ContainsKey(index))
            {
                var data = mTrainingSequenceDatas[index][0];
                mBasketPlayers[index].transform.localPosition = new Vector3(data.PosX, data.PosY, data.PosZ);
                mBasketPlayers[index].transform.localRotation = Quaternion.Euler(0.0f, data.Angle, 0.0f);
            }
            ChangeTrainingUniform(index);
        }
        private void ChangeTrainingUniform(int playerIndex)
        {
            var skinnedMeshRenderer = mBasketPlayers[playerIndex].GetComponent<SkinnedMeshRenderer>();
            Texture2D texture2D = null;

            for (int i = 0; i < skinnedMeshRenderer.materials.Length; i++)
            {
                string mesh_name = skinnedMeshRenderer.materials[i].name;
                // The name is cut at the first space, so a Unity instance name such as "mt_uniform
                // (Instance)" compares as "mt_uniform".
                mesh_name = mesh_name.Substring(0, mesh_name.IndexOf(" "));

                if (string.Compare(mesh_name, "mt_uniform") == 0)
                {
                    texture2D = ResourceManager.Instance.LoadTrainingUniform();
                    skinnedMeshRenderer.materials[i].mainTexture = texture2D;
                }
                else if (string.Compare(mesh_name, "mt_number_B") == 0 || string.Compare(mesh_name, "mt_number_F") == 0)
                {
                    skinnedMeshRenderer.materials[i].mainTextureOffset = Vector2.zero;
                    skinnedMeshRenderer.materials[i].mainTextureScale = Vector2.zero;
                }
            }
            texture2D = null;
            // Runs after the textures are swapped, so assets no longer referenced can be released.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Here index is the number of balls to create, and balls are created only when the list is
        /// null.
        /// </summary>
        protected virtual void CreateBasketBall(int index, Transform parent)
        {
            if (mBasketBalls == null)
            {
                mBasketBalls = new List<BasketBallObject>();

                for (int i = 0; i < index; i++)
                {
                    var basketBall = ResourceManager.Instance.LoadBasketBall().GetComponent<BasketBallObject>();
                    basketBall.transform.parent = parent;
                    basketBall.transform.localPosition = Vector3.zero;
                    basketBall.transform.localScale = Vector3.one;

                    mBasketBalls.Add(basketBall);
                }
            }
        }

        public BasketPlayerObject GetBasketPlayerObj(int index)
        {
            if (index == 0)
                return null;

            return mBasketPlayers[index];
        }

        protected void SetCamera(Vector3 pos, Quaternion q)
        {
            mTrainingGymCamera.transform.localPosition = pos;
            mTrainingGymCamera.transform.localRotation = q;
        }

        /// <summary>
        /// Balls are torn down through their own Destroy before being destroyed immediately. The
        /// players' list and the balls' list are emptied and set to null so the create methods
        /// build again, and finally the scene is told to drop the mini-game scene.
        /// </summary>
        protected void Destroy()
        {
            if (mBasketBalls != null)
            {
                for (int i = 0; i < mBasketBalls.Count; i++)
                {
                    if (mBasketBalls[i] != null)
                    {
                        mBasketBalls[i].Destroy();
                        DestroyImmediate(mBasketBalls[i].gameObject);
                    }
                }
                mBasketBalls.Clear();
                mBasketBalls = null;
            }
            if (mBasketPlayers != null)
            {
                for (int i = 0; i < mBasketPlayers.Count; i++)
                {
                    if (mBasketPlayers[i] != null)
                    {
                        // Destroys the generated model root, since the player component sits on
                        // its child.
                        DestroyImmediate(mBasketPlayers[i].transform.parent.gameObject);
                    }
                }
                mBasketPlayers.Clear();
                mBasketPlayers = null;
            }

            if (mTrainingScene != null)
            {
                mTrainingScene.DestroyMiniGameScene();
            }
        }
    }
}
