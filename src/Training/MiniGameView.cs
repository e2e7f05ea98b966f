/*
 * Loads the mini-game scene additively, hands it the training scene, and reports through HasLoaded
 * when it is ready; Destroy removes it again. Initial is a coroutine: it waits for the mini-game
 * root object to appear, then switches the training scene to the mini-game view and camera, then
 * waits for the mini-game's own initialization to finish.
 */
namespace Training {

	using UnityEngine;
	using System.Collections;
	using DataBase;

	public class MiniGameView : AbstractView {
		private TrainingScene mTrainingScene;
		private MiniGameScene mMiniGameScene;
		private readonly string MINI_GAME_SCENE_NAME	= "MiniGameScene";
		private readonly string MINI_GAME_SCENE_OBJECT_NAME = "MiniGameScene";

		public bool HasLoaded {
			get;
			private set;
		}

		public IEnumerator Initial(TrainingScene trainingScene) {
			HasLoaded = false;
			mTrainingScene = trainingScene;

			Application.LoadLevelAdditiveAsync(MINI_GAME_SCENE_NAME);
			
			GameObject minigameObject = null;
			// The async load is not awaited. Instead, the root object is polled by name every 0.1
			// seconds, and the loop keeps going until the object is found.
			while(true) {
				minigameObject = GameObject.Find(MINI_GAME_SCENE_OBJECT_NAME);
				if(minigameObject != null) {
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}

			mTrainingScene.Background.IsWhiteShadowVisible = false;
			mMiniGameScene = minigameObject.GetComponent<MiniGameScene>();
			mMiniGameScene.Initial(trainingScene);

			mTrainingScene.ActiveViewType = ViewType.MiniGame;
			mTrainingScene.ChangeCamera();

			// HasLoaded stays false until MiniGameScene reports that it has finished initializing,
			// which is checked once per frame.
			while(!mMiniGameScene.HasFinishedInitial) {
				yield return 0;
			}

			HasLoaded = true;
		}

		public void Destroy() {
			// Does nothing if Initial never found the mini-game scene. Otherwise it restores the
			// white shadow that Initial hid.
			if(mMiniGameScene != null) {
				mTrainingScene.Background.IsWhiteShadowVisible = true;
				DestroyImmediate(mMiniGameScene.gameObject);
			}
		}

		public override string Title {
			get { return TextDataManager.Change("COMMON_TRAINING_MINIGAME"); }
		}

		protected override void OnInitialize() {
		}

		protected override void OnUninitialize() {
		}

	}

}
