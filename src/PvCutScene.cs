/*
 * Loads a chosen cut-scene pattern, spawns ten players from the ids in PvScene's static fields,
 * and ends itself after a fixed play time when a nonzero camera index is chosen. PvScene starts
 * LoadSceneAssetDataForPv as a coroutine and polls it. The coroutine picks ordinary or clutch
 * loading, starts player creation and waits until all players exist. It then resets timing,
 * activates the chosen camera and sets mIsFinishAssetLoading, which gates Update here and is
 * checked by PvScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

public class PvCutScene : CutScene 
{
	/// <summary>
	/// Indexed by PvScene.CameraIndex; only one of these cameras is active at a time.
	/// </summary>
	[SerializeField]
	private Camera[] mCameraList;

	/// <summary>
	/// Seconds elapsed since loading finished; counted only when the camera index is nonzero.
	/// </summary>
	private float mFinishTime;
	/// <summary>
	/// Ensures SceneFinish is called only once per load.
	/// </summary>
	private bool mIsFinishCamera;

	private void Update()
	{
		if(this.GetCurrentState() == State.STATE_NONE) {
			return;
		}

		if(this.GetCurrentState() == State.STATE_REMOVE_END) {
			return;
		}
		
		if(!this.mIsFinishAssetLoading) {
			return;
		}

		// Camera index 0 never times out. Any other camera ends the scene once mFinishTime reaches
		// CameraPlayTime, which defaults to 5.5 s.
		if(PvScene.CameraIndex != 0) {
			this.mFinishTime += Time.deltaTime;
			if(this.mFinishTime >= PvScene.CameraPlayTime && (!this.mIsFinishCamera)) {
				this.SceneFinish();
				this.mIsFinishCamera = true;
			}
		}
	}
	
	/// <summary>
	/// Disables every listed camera and then enables the one at index, which must be inside the
	/// array.
	/// </summary>
	private void SetAcitveCamera(int index) {
		for(int i = 0; i < this.mCameraList.Length; i++) {
			this.mCameraList[i].gameObject.SetActive(false);
			
		}

		this.mCameraList[index].gameObject.SetActive(true);

	}

	
	public IEnumerator LoadSceneAssetDataForPv(MatchData matchData, int sceneId, int sceneSubId , int sceneIdType)
	{
		// These are cleared before loading so a second playback starts its timer afresh and Update
		// stays idle until loading ends.
		this.mFinishTime = 0;
		this.mIsFinishCamera = false;
		this.mIsFinishAssetLoading = false;

		this.mMatchData = matchData;
		
		this.ChangeState(State.STATE_NONE);
		
		// The loading screen is drawn only for ordinary scenes, not clutch ones.
		if(!this.mMatchData.isClutchTime) {
			LoadingManager.Instance.SceneChangeLoadingDraw(true);
		}

		this.SetPatternId(sceneId);
		this.SetPatternSubId(sceneSubId);
		this.SetPatternIdType(sceneIdType);
		
		if(!this.mMatchData.isClutchTime) {
			yield return this.StartCoroutine(this.mPatternDataFactory.LoadPatternDataAsset(sceneId, sceneSubId, sceneIdType));
		} else {
			// Clutch scenes load four variants, types 0 to 3, one after another. Each yield waits
			// for the previous load to finish.
			yield return this.StartCoroutine(this.mPatternDataFactory.LoadPatternDataAssetForControllCutScene(sceneId, sceneSubId, 0));
			yield return this.StartCoroutine(this.mPatternDataFactory.LoadPatternDataAssetForControllCutScene(sceneId, sceneSubId, 1));
			yield return this.StartCoroutine(this.mPatternDataFactory.LoadPatternDataAssetForControllCutScene(sceneId, sceneSubId, 2));
			yield return this.StartCoroutine(this.mPatternDataFactory.LoadPatternDataAssetForControllCutScene(sceneId, sceneSubId, 3));
		}
		
		if(!this.mMatchData.isClutchTime) {
			yield return this.StartCoroutine(this.mCutSceneCameraManager.LoadCameraAnimation(sceneId, sceneSubId, sceneIdType));
		} else {
			yield return this.StartCoroutine(this.mCutSceneCameraManager.LoadCameraAnimationForControllCutScene(sceneId, sceneSubId, 0));
			yield return this.StartCoroutine(this.mCutSceneCameraManager.LoadCameraAnimationForControllCutScene(sceneId, sceneSubId, 1));
			yield return this.StartCoroutine(this.mCutSceneCameraManager.LoadCameraAnimationForControllCutScene(sceneId, sceneSubId, 2));
			yield return this.StartCoroutine(this.mCutSceneCameraManager.LoadCameraAnimationForControllCutScene(sceneId, sceneSubId, 3));
		}
		
		if(!this.mMatchData.isClutchTime) {
			this.mPatternData = this.mPatternDataFactory.GetLoadedPatternData();
		} else {
			// Variant 0 becomes the current pattern for clutch scenes.
			this.mPatternData = this.mPatternDataFactory.GetLoadedControllPatternData(0);
		}

		//アセットの読み込みが終わったら、選手を生成する
		this.StartCoroutine(this.CreatePlayersForPv(PvScene.OwnTeamId, PvScene.OpponentTeamId));
		
		while(!this.IsBasketPlayerCountMax()) {
			yield return true;
		}
		
		this.mTimer = new Util.FTimer();
		this.mTimer.Start();
		this.mFrameCount = 0;
		this.mOverTime = 0;
		this.mIsStateStart = false;
		// The camera is switched only after all players are spawned.
		SetAcitveCamera(PvScene.CameraIndex);
		this.mIsFinishAssetLoading = true;
	}

	/// <summary>
	/// Spawns the ten players in order. Slot 0 is a -1 placeholder, slots 1-5 are own and slots
	/// 6-10 are opponent. A team id of 0 falls back to that side's team id, then to 1; for example,
	/// OwnTeamIds[2] = 0 with OwnTeamId = 7 spawns slot 3 with team 7. Nothing happens if the list
	/// already exists.
	/// </summary>
	private IEnumerator CreatePlayersForPv(int ownOriginTeamId, int opponentOriginTeamId) {
		
		int[] playerId = new int[11] {
			-1, PvScene.OwnPlayerIds[0], PvScene.OwnPlayerIds[1], PvScene.OwnPlayerIds[2], PvScene.OwnPlayerIds[3], PvScene.OwnPlayerIds[4] ,
			PvScene.OpponentPlayerIds[0], PvScene.OpponentPlayerIds[1], PvScene.OpponentPlayerIds[2], PvScene.OpponentPlayerIds[3], PvScene.OpponentPlayerIds[4] };

		int[] teamId = new int[11] {
			-1, PvScene.OwnTeamIds[0], PvScene.OwnTeamIds[1], PvScene.OwnTeamIds[2], PvScene.OwnTeamIds[3], PvScene.OwnTeamIds[4],
			PvScene.OpponentTeamIds[0], PvScene.OpponentTeamIds[1], PvScene.OpponentTeamIds[2], PvScene.OpponentTeamIds[3], PvScene.OpponentTeamIds[4] };
		
		if(this.mBasketPlayers == null) {
			this.mBasketPlayers = new List<BasketPlayerObject>();
			for(int i = 0; i < playerId.Length; i++) {
				
				// A null is added first so index i exists before GeneratePlayerByPlayerId fills
				// it.
				this.mBasketPlayers.Add(null);
				if( i != 0 ) {
					
					if( teamId[i] == 0 ) {
						if( i <= 5 ) {
							teamId[i] = PvScene.OwnTeamId;
						} else {
							teamId[i] = PvScene.OpponentTeamId;
						}
						
						if( teamId[i] == 0 ) {
							teamId[i] = 1;
						}
					}
					yield return this.StartCoroutine(this.GeneratePlayerByPlayerId(i, playerId[i], teamId[i],(i <= 5)));
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Reads the back number from the Players table and waits for the model data check. It then
	/// generates the model under the spawn object for this slot, moves every Transform under this
	/// cut scene's GameObject to the "Stadium" layer, and stores a new BasketPlayerObject from the
	/// model's first child in the slot.
	/// </summary>
	private IEnumerator GeneratePlayerByPlayerId(int index, int playerId, int orginTeamId ,  bool isOwnTeam) {
		
		if(this.mAssetBundleLoader == null) {
			this.mAssetBundleLoader = this.gameObject.AddComponent<AssetBundleLoader>();
		}
		
		int backNumber = Players.Get(playerId).uniform_number;
		
		yield return 	this.StartCoroutine(CT_ModelManager.Instance.CheckModelData( playerId , orginTeamId));
		
		var obj = CT_ModelManager.Generate(playerId, orginTeamId , backNumber, isOwnTeam);
		
		obj.transform.parent = this.mBasketPlayerSpawnObjs[index].transform;
		obj.transform.localPosition = Vector3.zero;
		
		Transform[] boneTransforms = this.gameObject.GetComponentsInChildren<Transform>();
		for(int i = 0; i < boneTransforms.Length; i++)
		{
			boneTransforms[i].gameObject.layer = LayerMask.NameToLayer("Stadium");
		}
		
		BasketPlayerObject basketPlayer = obj.transform.GetChild(0).gameObject.AddComponent<BasketPlayerObject>();
		basketPlayer.SetupUserPlayerId(playerId);
		this.mBasketPlayers[index] = basketPlayer;

		yield return true;
	}
	
}
