/*
 * Builds cut-scene pattern and match data from objects already placed in the open scene, without a
 * running match. LoadScenePatternData collects the sequence components already attached to ten
 * named player objects. LoadControllCutScenePatternData instead loads a stored controllable
 * pattern and writes its sequences back onto those objects as components. Both fill a fixed sample
 * score and pass the scene's CutScenePatternDataMono to the camera manager. Update shows the
 * shared CutScene.TestTime on a label.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;
using GameDecisions;

public class CreatePatternCutScene : CutScene {

	[SerializeField]
	private UILabel testTimeLabel;
	/// <summary>
	/// Order matters: entry i becomes slot i + 1 in mBasketPlayers, so slots 1-5 are the own team
	/// and slots 6-10 the opponent, matching sequence PositionId values.
	/// </summary>
	private string[] objNames = { ("01 PointGuard"), ("02 ShootingGuard"), ("03 SmallForward"), ("04 PowerForward"), ("05 Center"), ("01 Opponent PointGuard"), ("02 Opponent ShootingGuard"), ("03 Opponent SmallForward"), ("04 Opponent PowerForward"), ("05 Opponent Center") };

	// Update is called once per frame
	void Update () {
		// The "00.0" format pads to two digits with one decimal, so 3.456 shows as "03.5".
		this.testTimeLabel.text = CutScene.TestTime.ToString("00.0") ;
	}

	public bool LoadScenePatternData() {

		this.mMatchData = new MatchData();
		this.mPatternData = new CutScenePatternData();

		this.mPatternData.PlayerSequenceDatas = new List<CutSceneSequenceData>();
		
		CutScenePatternDataMono mono = this.gameObject.GetComponent<CutScenePatternDataMono>();

		// Sample match: quarter 1 at time 100, with the user moving from 10-10 to a 12-10 lead.
		this.mMatchData.id = 1;
		this.mMatchData.quarterNum = 1;
		this.mMatchData.Result = GameDecisions.StateTypes.ResultType.User;
		this.mMatchData.OldUserPoint = 10;
		this.mMatchData.OldRaivalPoint = 10;
		this.mMatchData.UserPoint = 12;
		this.mMatchData.RaivalPoint = 10;
		this.mMatchData.time = 100f;

		// The list is built only once and then reused. Slot 0 holds null so that a list index
		// equals a position id. Every name in objNames must exist in the scene and carry a
		// BasketPlayerObject, or the lookup chain fails.
		if(this.mBasketPlayers == null) {
			this.mBasketPlayers = new List<BasketPlayerObject>();
			this.mBasketPlayers.Add(null);
			for(int i = 0; i < this.objNames.Length; i++) {
				var obj = GameObject.Find(objNames[i]);
				BasketPlayerObject basketPlayer = obj.GetComponent<BasketPlayerObject>();
				this.mBasketPlayers.Add(basketPlayer);
			}
		}

		// Eleven iterations cover the null slot plus the ten players. Sequences are appended in
		// slot order, then in component order on each player.
		for(int i = 0; i < 11; i++) {
			if(this.mBasketPlayers[i] != null) {
				CutSceneSequenceDataMono[] sequenceDataMono = this.mBasketPlayers[i].GetComponents<CutSceneSequenceDataMono>();
				if(sequenceDataMono.Length > 0) {
					for(int j = 0; j < sequenceDataMono.Length; j++) {
						CutSceneSequenceData setData = new CutSceneSequenceData(sequenceDataMono[j]);
						this.mPatternData.PlayerSequenceDatas.Add(setData);

					}
				}
			}
		}

		this.mCutSceneCameraManager.LoadCameraAnimationForLocalPath(mono);

		return (this.mPatternData != null);

	}
		
	/// <summary>
	/// Rebuilds the players' sequence components from a loaded controllable pattern: it strips the
	/// old components, loads by the ids stored on the scene's mono, attaches one component per
	/// sequence, and derives the match time from the pattern's clutch time.
	/// </summary>
	public bool LoadControllCutScenePatternData() {
		
		this.mPatternData = new CutScenePatternData();
		
		this.mPatternData.PlayerSequenceDatas = new List<CutSceneSequenceData>();
		
		CutScenePatternDataMono mono = this.gameObject.GetComponent<CutScenePatternDataMono>();
		
		if(this.mBasketPlayers == null) {
			this.mBasketPlayers = new List<BasketPlayerObject>();
			this.mBasketPlayers.Add(null);
			for(int i = 0; i < this.objNames.Length; i++) {
				var obj = GameObject.Find(objNames[i]);
                BasketPlayerObject basketPlayer = obj.GetComponent<BasketPlayerObject>();
				this.mBasketPlayers.Add(basketPlayer);
			}
		}
		
		// Existing sequence components are removed first so repeated loads do not stack
		// duplicates. DestroyImmediate removes them at once rather than at frame end, before the
		// AddComponent calls below.
		if(this.mBasketPlayers != null) {
			for(int i = 0; i < this.mBasketPlayers.Count; i++) {
				if((this.mBasketPlayers[i] != null)) {
					CutSceneSequenceDataMono[] getData = this.mBasketPlayers[i].GetComponents<CutSceneSequenceDataMono>();
					if(getData.Length > 0) {
						for(int j = 0; j < getData.Length; j++) {
							GameObject.DestroyImmediate(getData[j]);
						}
					}
				}
			}
		}
		
		this.mPatternDataFactory.LoadPatternDataAssetForControllCutSceneLocal(mono.ControllCutSceneId,mono.ControllCutSceneSubId,mono.ControllCutSceneType);
		// The factory's result replaces the empty pattern created above.
		this.mPatternData = this.mPatternDataFactory.GetLoadedPatternData();

		if(this.mBasketPlayers != null) {
			for(int i = 0; i < this.mBasketPlayers.Count; i++) {
				if(this.mBasketPlayers[i] != null) {
					var list = this.mPatternData.PlayerSequenceDatas;
					for(int j = 0; j < list.Count; j++) {
						// Each sequence goes to the player whose slot equals its PositionId, so
						// one player may receive several. A PositionId of 0 or above 10 matches no
						// player.
						if(i == list[j].PositionId) {
							var sequenceDataMono = this.mBasketPlayers[i].gameObject.AddComponent<CutSceneSequenceDataMono>();
							sequenceDataMono.SetParam(list[j]);
						}
					}
				}
			}
		}

		this.mMatchData = new MatchData();
		this.mMatchData.id = 1;
		this.mMatchData.quarterNum = 1;
		this.mMatchData.Result = GameDecisions.StateTypes.ResultType.User;
		this.mMatchData.OldUserPoint = 10;
		this.mMatchData.OldRaivalPoint = 10;
		this.mMatchData.UserPoint = 12;
		this.mMatchData.RaivalPoint = 10;
		// 720 seconds is one 12-minute quarter, as in PvScene. A LeftTimeForClutch of 30 gives a
		// time of 690. The value is also copied back to the mono.
		this.mMatchData.time = 720f - this.mPatternData.LeftTimeForClutch;
		mono.LeftTimeForClutch = this.mPatternData.LeftTimeForClutch;

		this.mCutSceneCameraManager.LoadCameraAnimationForLocalPath(mono);
		
		return (this.mPatternData != null);
	}
}
