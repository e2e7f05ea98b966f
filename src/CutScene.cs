using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameDecisions.StateTypes;

/// <summary>
/// Plays the cut scene of one match play. It owns the stadium, the ball and the ten players
/// (slots 1-5 the user's team, 6-10 the opponent's, slot 0 empty) and drives them from the
/// pattern data of the play, with the camera animation, score board and ability panels.
/// The scene classes call LoadSceneAssetData (or LoadEventAssetData), wait for
/// IsFinishAssetLoading, call SceneReset, step the Scene*Update methods and wait for
/// IsFinishCutScene. Pattern position ids are mapped to slots by the arrangement: as they are when
/// the user attacks, sides swapped when the opponent attacks (CutSceneDefine).
/// </summary>
public class CutScene : MonoBehaviour
{
	/// <summary>
	/// カットシーンの状態
	/// </summary>
	public enum State
	{
		STATE_NONE = 0,			// 読み込み中・未再生
		STATE_PLAY,				// 再生中
		STATE_FINISH,			// 再生終了
		STATE_REMOVE_END,		// 破棄済み
	}

	/// <summary>
	/// Seconds since the current scene started, shown by the pattern creation tool.
	/// </summary>
	public static float TestTime = 0.0f;

	/// <summary>
	/// Without a camera clip the scene ends this long after every player finished its sequence.
	/// </summary>
	private const float FINISH_WAIT_TIME = 1.0f;

	#region SerializeField
	[SerializeField]
	protected CutSceneCameraManager mCutSceneCameraManager;
	[SerializeField]
	protected CutScenePatternDataFactory mPatternDataFactory;
	[SerializeField]
	protected CutSceneScoreBoardManager mScoreBoardManager;
	[SerializeField]
	protected CutSceneCompareAbilityManager mCompareAbilityManager;
	[SerializeField]
	protected CutSceneMenuManager mMenuManager;
	[SerializeField]
	protected GameObject mObjectSpawn;						// スタジアムとボールの親
	[SerializeField]
	protected GameObject[] mBasketPlayerSpawnObjs;			// 選手の親(スロット番号順、0は未使用)
	#endregion

	#region protected member variable
	protected MatchData mMatchData;
	protected CutScenePatternData mPatternData;
	protected List<BasketPlayerObject> mBasketPlayers;
	protected BasketBallObject mBasketBall;
	protected Stadium mStadium;
	protected AssetBundleLoader mAssetBundleLoader;
	protected bool mIsFinishAssetLoading;
	protected Util.FTimer mTimer;
	protected int mFrameCount;								// 再生開始からの固定フレーム数
	protected float mOverTime;								// 全選手の動作終了からの時間
	protected bool mIsStateStart;							// 選手の動作を開始したか
	#endregion

	#region private member variable
	private State mCurrentState = State.STATE_NONE;
	private MatchScene mMatchScene;
	private MatchType mMatchType;
	private int mOwnOriginTeamId;
	private int mOpponentOriginTeamId;
	private int mPatternId;
	private int mPatternSubId;
	private int mPatternIdType;
	private int[] mArrangePositionIds = CutSceneDefine.OWN_ORIGIN_CUTSCENE_POSITION;
	private float mGameTime;								// クォーター残り時間(秒)
	private float mShotClock;								// ショットクロック(秒)
	private bool mIsPause;									// スキル演出中
	private int mControllTypeId;							// 選択式演出で選ばれたタイプ(0はイントロ)
	#endregion

	#region public function
	/// <summary>
	/// 初期化。matchScene is null outside the match scene (preview and pattern tools).
	/// </summary>
	public void SceneInitial(MatchScene matchScene, MatchType matchType, int stadiumId, int ownOriginTeamId, int opponentOriginTeamId)
	{
		mMatchScene = matchScene;
		mMatchType = matchType;
		mOwnOriginTeamId = ownOriginTeamId;
		mOpponentOriginTeamId = opponentOriginTeamId;
		mIsFinishAssetLoading = false;
		mIsPause = false;
		TestTime = 0.0f;
		ChangeState(State.STATE_NONE);

		if (mMenuManager != null && mMatchScene != null) {
			mMenuManager.Initial(mMatchScene);
		}

		GameObject spawn = GetObjectSpawn();

		// スタジアム
		if (mStadium == null) {
			mStadium = ResourceManager.Instance.LoadStadium(stadiumId).GetComponent<Stadium>();
			mStadium.Initial(spawn, mOwnOriginTeamId, mOpponentOriginTeamId);
		}

		// ボール
		if (mBasketBall == null) {
			mBasketBall = ResourceManager.Instance.LoadBasketBall().GetComponent<BasketBallObject>();
			mBasketBall.transform.parent = spawn.transform;
			mBasketBall.transform.localPosition = Vector3.zero;
			mBasketBall.transform.localScale = Vector3.one;
			mBasketBall.Initial(GetGoalAnimator(), OnGoalSuccess);
		}

		mCutSceneCameraManager.Initial(SceneFinish, OnStartSkill, OnFinishSkill);
		mCompareAbilityManager.Initial();
	}

	/// <summary>
	/// Loads the pattern and camera of the play and creates the players. A clutch play loads the
	/// intro and the three choices (dribble, pass, shoot) at once and starts with the intro.
	/// </summary>
	public IEnumerator LoadSceneAssetData(MatchData matchData)
	{
		mIsFinishAssetLoading = false;
		mMatchData = matchData;
		ChangeState(State.STATE_NONE);

		if (!mMatchData.isClutchTime) {
			LoadingManager.Instance.SceneChangeLoadingDraw(true);
		}

		SetPatternId(matchData.SceneID);
		SetPatternSubId(matchData.SubSceneID);
		SetPatternIdType(matchData.SceneTypeID);

		if (!mMatchData.isClutchTime) {
			yield return StartCoroutine(mPatternDataFactory.LoadPatternDataAsset(mPatternId, mPatternSubId, mPatternIdType));
			yield return StartCoroutine(mCutSceneCameraManager.LoadCameraAnimation(mPatternId, mPatternSubId, mPatternIdType));
			mPatternData = mPatternDataFactory.GetLoadedPatternData();
		} else {
			for (int type = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO; type <= CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_SHOOT; type++) {
				yield return StartCoroutine(mPatternDataFactory.LoadPatternDataAssetForControllCutScene(mPatternId, mPatternSubId, type));
				yield return StartCoroutine(mCutSceneCameraManager.LoadCameraAnimationForControllCutScene(mPatternId, mPatternSubId, type));
			}
			mPatternData = mPatternDataFactory.GetLoadedControllPatternData(CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO);
		}

		yield return StartCoroutine(CreatePlayers());
		mIsFinishAssetLoading = true;
	}

	/// <summary>
	/// After the choice of a clutch play: takes the pattern of the chosen type (1 dribble, 2 pass,
	/// 3 shoot), which LoadSceneAssetData has already loaded.
	/// </summary>
	public IEnumerator LoadSceneSelectedControllScene()
	{
		mIsFinishAssetLoading = false;
		ChangeState(State.STATE_NONE);

		mControllTypeId = GetSelectedControllTypeId();
		mPatternData = mPatternDataFactory.GetLoadedControllPatternData(mControllTypeId);
		yield return null;

		mIsFinishAssetLoading = true;
	}

	/// <summary>
	/// Loads the opening event scene (eventId 1 or 2) and creates the players. It comes before the
	/// first play, so without play data the boards show the start of quarter 1 at 0-0.
	/// </summary>
	public IEnumerator LoadEventAssetData(int eventId)
	{
		mIsFinishAssetLoading = false;
		ChangeState(State.STATE_NONE);

		if (mMatchData == null) {
			mMatchData = new MatchData();
			mMatchData.quarterNum = 1;
		}

		LoadingManager.Instance.SceneChangeLoadingDraw(true);

		yield return StartCoroutine(mPatternDataFactory.LoadEventDataAsset(eventId));
		yield return StartCoroutine(mCutSceneCameraManager.LoadEventCameraAnimation(eventId));
		mPatternData = mPatternDataFactory.GetLoadedPatternData();

		yield return StartCoroutine(CreatePlayers());
		mIsFinishAssetLoading = true;
	}

	/// <summary>
	/// Puts the players and the ball at the start of the loaded pattern, sets up the boards and
	/// starts the scene (camera and players start on the next fixed step).
	/// </summary>
	public void SceneReset()
	{
		mControllTypeId = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO;
		SetupArrange();
		SetupBoards();
		InitialPlayersAndBall();

		LoadingManager.Instance.SceneChangeLoadingDraw(false);
		StartScene();
	}

	/// <summary>
	/// Plays the chosen part of a clutch play from where the intro stopped; the boards keep their
	/// state.
	/// </summary>
	public void ControllCutSceneReset()
	{
		InitialPlayersAndBall();
		StartScene();
	}

	/// <summary>
	/// The event scene shows the score before the first play and no ability panels.
	/// </summary>
	public void EventCutSceneReset()
	{
		mControllTypeId = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO;
		mArrangePositionIds = CutSceneDefine.OWN_ORIGIN_CUTSCENE_POSITION;
		SetupBoards();
		mCompareAbilityManager.Initial();
		InitialPlayersAndBall();

		LoadingManager.Instance.SceneChangeLoadingDraw(false);
		StartScene();
	}

	public void SceneFixedUpdate(float time)
	{
		if (mCurrentState != State.STATE_PLAY) {
			return;
		}

		// 最初のフレームで動作開始
		if (!mIsStateStart) {
			mIsStateStart = true;
			for (int i = 0; i < mBasketPlayers.Count; i++) {
				if (mBasketPlayers[i] != null) {
					mBasketPlayers[i].StartMotion();
				}
			}
			StartCamera();
		}

		mFrameCount++;
		for (int i = 0; i < mBasketPlayers.Count; i++) {
			if (mBasketPlayers[i] != null) {
				mBasketPlayers[i].FixedUpdateMotion(time);
			}
		}
		mBasketBall.FixedUpdateMotion(time);

		// Without a camera clip nothing reports the end, so the scene ends after the players.
		if (IsAllPlayersFinished()) {
			mOverTime += time;
			if (mOverTime >= FINISH_WAIT_TIME && !HasCameraClip()) {
				SceneFinish();
			}
		}
	}

	/// <summary>
	/// countGameTime false (event scenes) stops the game clock and the shot clock.
	/// </summary>
	public void SceneUpdate(float time, bool countGameTime)
	{
		if (mCurrentState != State.STATE_PLAY) {
			return;
		}

		if (mTimer != null) {
			TestTime = mTimer.GetElapsedTime();
		}

		mBasketBall.UpdateMotion(time);

		if (countGameTime && !mIsPause) {
			mGameTime = Mathf.Max(0.0f, mGameTime - time);
			mShotClock = Mathf.Max(0.0f, mShotClock - time);
		}
		mScoreBoardManager.UpdateGameTime(mGameTime);
		mScoreBoardManager.UpdateEffect(time);
		mStadium.SetLeftGameTime(mGameTime);
		mStadium.SetShotClock(mShotClock);

		mCompareAbilityManager.UpdateCompareAbility(time);
	}

	public void SceneLateUpdate(float time)
	{
		if (mCurrentState != State.STATE_PLAY && mCurrentState != State.STATE_FINISH) {
			return;
		}

		for (int i = 0; i < mBasketPlayers.Count; i++) {
			if (mBasketPlayers[i] != null) {
				mBasketPlayers[i].LateUpdateMotion(time);
			}
		}
	}

	/// <summary>
	/// 後始末
	/// </summary>
	public void SceneRelease()
	{
		DestroyPlayers();

		if (mBasketBall != null) {
			mBasketBall.Destroy();
			Destroy(mBasketBall.gameObject);
			mBasketBall = null;
		}

		if (mStadium != null) {
			Destroy(mStadium.gameObject);
			mStadium = null;
		}

		mPatternData = null;
		mIsFinishAssetLoading = false;
		ChangeState(State.STATE_REMOVE_END);
	}

	/// <summary>
	/// Puts the players back to the first block of their sequences (pattern creation tool).
	/// </summary>
	public void ResetMotion()
	{
		if (mBasketPlayers != null) {
			for (int i = 0; i < mBasketPlayers.Count; i++) {
				if (mBasketPlayers[i] != null) {
					mBasketPlayers[i].ResetAnimation();
				}
			}
		}
		if (mBasketBall != null) {
			mBasketBall.ResetAnimation();
		}
		ChangeState(State.STATE_NONE);
	}

	public bool IsFinishAssetLoading()
	{
		return mIsFinishAssetLoading;
	}

	public bool IsFinishCutScene()
	{
		return mCurrentState == State.STATE_FINISH;
	}

	/// <summary>
	/// The camera opens the choice of a clutch play; without a camera clip the choice opens once
	/// the intro has ended.
	/// </summary>
	public bool IsStartControllScene()
	{
		if (mCutSceneCameraManager.IsStartControllScene()) {
			return true;
		}
		return mMatchData != null && mMatchData.isClutchTime && mCurrentState == State.STATE_FINISH && !HasCameraClip();
	}

	/// <summary>
	/// True while a skill is shown in slow motion; the ball waits meanwhile.
	/// </summary>
	public bool IsPause()
	{
		return mIsPause;
	}

	public CutScenePatternData GetPatternData()
	{
		return mPatternData;
	}

	public CutScenePatternData GetPatterData()
	{
		return GetPatternData();
	}

	public void SetActiveMenuButton(bool active)
	{
		if (mMenuManager == null) {
			return;
		}
		mMenuManager.SetActiveSkipButton(active);
		mMenuManager.SetActiveAllSkipButton(active);
	}

	/// <summary>
	/// パターンの位置IDを選手のスロット番号にする
	/// </summary>
	public int GetArrangePositionId(int positionId)
	{
		if (positionId < 0 || positionId >= mArrangePositionIds.Length) {
			return positionId;
		}
		return mArrangePositionIds[positionId];
	}

	/// <summary>
	/// Returns the pattern position id that the arrangement maps to the slot value, looked for on
	/// the own side (1-5) or the opponent side (6-10) first.
	/// </summary>
	public int GetArrangeIndexByValue(int value, bool isOwn)
	{
		int start = isOwn ? CutSceneDefine.OWN_BASKET_POS_POINT_GUARD : CutSceneDefine.OPPONENT_BASKET_POS_POINT_GUARD;
		int end = isOwn ? CutSceneDefine.OWN_BASKET_POS_CENTER : CutSceneDefine.OPPONENT_BASKET_POS_CENTER;
		for (int i = start; i <= end; i++) {
			if (mArrangePositionIds[i] == value) {
				return i;
			}
		}
		for (int i = 1; i < mArrangePositionIds.Length; i++) {
			if (mArrangePositionIds[i] == value) {
				return i;
			}
		}
		return value;
	}

	public BasketPlayerObject GetArrangedBasketPlayerObj(int positionId)
	{
		return mBasketPlayers[GetArrangePositionId(positionId)];
	}

	public void SetupOwnCompareAbility(int positionId, int paramId, GameObject target, string playerName)
	{
		int value, bonus;
		string skillName;
		bool isUseSkill = GetCompareAbility(positionId, paramId, out value, out bonus, out skillName);
		mCompareAbilityManager.SetupOwnAbility(positionId, paramId, value, bonus, target, playerName, skillName, isUseSkill);
	}

	public void SetupOpponentCompareAbility(int positionId, int paramId, GameObject target, string playerName)
	{
		int value, bonus;
		string skillName;
		bool isUseSkill = GetCompareAbility(positionId, paramId, out value, out bonus, out skillName);
		mCompareAbilityManager.SetupOpponentAbility(positionId, paramId, value, bonus, target, playerName, skillName, isUseSkill);
	}

	/// <summary>
	/// A rebound or a defence success gives the attack a new shot clock.
	/// </summary>
	public void SetShotClockMax()
	{
		mShotClock = CutSceneDefine.SHOT_CLOCK_MAX_TIME;
		if (mStadium != null) {
			mStadium.SetShotClock(mShotClock);
		}
	}

	/// <summary>
	/// Called by the camera animation at its end.
	/// </summary>
	public void SceneFinish()
	{
		if (mCurrentState != State.STATE_PLAY) {
			return;
		}
		mIsPause = false;
		mCompareAbilityManager.ResetTarget();
		ChangeState(State.STATE_FINISH);
	}
	#endregion

	#region protected function
	protected State GetCurrentState()
	{
		return mCurrentState;
	}

	protected void ChangeState(State state)
	{
		mCurrentState = state;
	}

	protected void SetPatternId(int id)
	{
		mPatternId = id;
	}

	protected void SetPatternSubId(int subId)
	{
		mPatternSubId = subId;
	}

	protected void SetPatternIdType(int idType)
	{
		mPatternIdType = idType;
	}

	/// <summary>
	/// True once every slot from 1 up holds a player and all ten slots exist.
	/// </summary>
	protected bool IsBasketPlayerCountMax()
	{
		if (mBasketPlayers == null) {
			return false;
		}
		for (int i = 1; i < mBasketPlayers.Count; i++) {
			if (mBasketPlayers[i] == null) {
				return false;
			}
		}
		return mBasketPlayers.Count >= CutSceneDefine.BASKET_POS_POINT_MAX;
	}
	#endregion

	#region private function
	private GameObject GetObjectSpawn()
	{
		return (mObjectSpawn != null) ? mObjectSpawn : gameObject;
	}

	private Animator GetGoalAnimator()
	{
		GameObject goal = mStadium.GetGoalObject();
		return (goal != null) ? goal.GetComponentInChildren<Animator>() : null;
	}

	/// <summary>
	/// The players of the quarter's starting line-ups: the user's in the own team's home uniform,
	/// the opponent's in the opponent team's road uniform. They are created once per scene.
	/// </summary>
	private IEnumerator CreatePlayers()
	{
		if (mBasketPlayers != null) {
			yield break;
		}

		int quarter = Mathf.Clamp(mMatchData.quarterNum - 1, (int)QuarterType.Q1, (int)QuarterType.OverTime);
		int[] userPlayerIds = GetStartingUserPlayerIds((QuarterType)quarter);

		mBasketPlayers = new List<BasketPlayerObject>();
		for (int i = 0; i < CutSceneDefine.BASKET_POS_POINT_MAX; i++) {
			mBasketPlayers.Add(null);
			if (i == 0) {
				continue;
			}

			bool isOwnTeam = (i <= CutSceneDefine.OWN_BASKET_POS_CENTER);
			Network.UserPlayerData userPlayer = isOwnTeam ? PlayerDataUtility.GetUserPlayerData(userPlayerIds[i]) : PlayerDataUtility.GetOpponentPlayerData(userPlayerIds[i]);
			if (userPlayer == null) {
				Debug.LogWarning("CutScene: no player for slot " + i);
				continue;
			}
			yield return StartCoroutine(GeneratePlayer(i, userPlayer.user_player_id, userPlayer.player_id, isOwnTeam ? mOwnOriginTeamId : mOpponentOriginTeamId, isOwnTeam));
		}
	}

	/// <summary>
	/// Index 0 is unused; 1-5 are the user's starters and 6-10 the opponent's.
	/// </summary>
	private int[] GetStartingUserPlayerIds(QuarterType quarter)
	{
		int[] ids = new int[CutSceneDefine.BASKET_POS_POINT_MAX];
		Network.UserTeamData userTeam = TeamUtility.GetQuarterUserTeamData(quarter);
		if (userTeam != null) {
			ids[1] = userTeam.user_player_id1;
			ids[2] = userTeam.user_player_id2;
			ids[3] = userTeam.user_player_id3;
			ids[4] = userTeam.user_player_id4;
			ids[5] = userTeam.user_player_id5;
		}
		Network.OpponentTeamData opponentTeam = TeamUtility.GetQuarterOpponentTeamData(quarter);
		if (opponentTeam != null) {
			ids[6] = opponentTeam.user_player_id1;
			ids[7] = opponentTeam.user_player_id2;
			ids[8] = opponentTeam.user_player_id3;
			ids[9] = opponentTeam.user_player_id4;
			ids[10] = opponentTeam.user_player_id5;
		}
		return ids;
	}

	private IEnumerator GeneratePlayer(int index, int userPlayerId, int playerId, int originTeamId, bool isOwnTeam)
	{
		if (mAssetBundleLoader == null) {
			mAssetBundleLoader = gameObject.AddComponent<AssetBundleLoader>();
		}

		DataBase.PlayerData playerData = DataBase.Players.Get(playerId);
		int backNumber = (playerData != null) ? playerData.uniform_number : 0;

		yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(playerId, originTeamId));
		GameObject obj = CT_ModelManager.Generate(playerId, originTeamId, backNumber, isOwnTeam);

		GameObject parent = (mBasketPlayerSpawnObjs != null && index < mBasketPlayerSpawnObjs.Length) ? mBasketPlayerSpawnObjs[index] : GetObjectSpawn();
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = Vector3.zero;

		Transform[] boneTransforms = obj.GetComponentsInChildren<Transform>();
		for (int i = 0; i < boneTransforms.Length; i++) {
			boneTransforms[i].gameObject.layer = LayerMask.NameToLayer(CutSceneDefine.STADIUM_LAYER_NAME);
		}

		BasketPlayerObject basketPlayer = obj.transform.GetChild(0).gameObject.AddComponent<BasketPlayerObject>();
		basketPlayer.SetupUserPlayerId(userPlayerId);
		mBasketPlayers[index] = basketPlayer;
	}

	/// <summary>
	/// A generated model carries BasketPlayerObject on its first child, so the whole model is its
	/// parent.
	/// </summary>
	private void DestroyPlayers()
	{
		if (mBasketPlayers == null) {
			return;
		}
		for (int i = 0; i < mBasketPlayers.Count; i++) {
			if (mBasketPlayers[i] != null) {
				Transform model = mBasketPlayers[i].transform.parent;
				Destroy((model != null) ? model.gameObject : mBasketPlayers[i].gameObject);
			}
		}
		mBasketPlayers.Clear();
		mBasketPlayers = null;
	}

	/// <summary>
	/// The pattern is made from the attackers' side: when the opponent attacks, its players take
	/// the pattern's own positions.
	/// </summary>
	private void SetupArrange()
	{
		if (mMatchData != null && mMatchData.UserAction == ActionType.Defense && !mMatchData.isClutchTime) {
			mArrangePositionIds = CutSceneDefine.OPPONENT_ORIGIN_CUTSCENE_POSITION;
		} else {
			mArrangePositionIds = CutSceneDefine.OWN_ORIGIN_CUTSCENE_POSITION;
		}
	}

	/// <summary>
	/// Scores before the play, quarter, clock (remaining quarter time) and a full shot clock.
	/// </summary>
	private void SetupBoards()
	{
		int quarterNum = mMatchData.quarterNum;
		float quarterTime = (quarterNum == (int)QuarterType.OverTime + 1 ? CutSceneDefine.QUATER_MAX_MINUTE_OVERTIME : CutSceneDefine.QUATER_MAX_MINUTE) * 60.0f;
		mGameTime = Mathf.Clamp(quarterTime - mMatchData.time, 0.0f, quarterTime);
		mShotClock = CutSceneDefine.SHOT_CLOCK_MAX_TIME;

		if (PvScene.IsPvScene) {
			mScoreBoardManager.SetBoardForPv(quarterNum, mMatchData.OldUserPoint, mMatchData.OldRaivalPoint);
		} else {
			mScoreBoardManager.SetBoard(mMatchData.Tactics, quarterNum, mMatchData.OldUserPoint, mMatchData.OldRaivalPoint);
		}
		mScoreBoardManager.SetActiveClutchTime(mMatchData.isClutchTime);
		mScoreBoardManager.UpdateGameTime(mGameTime);

		mStadium.UpdateScore(mMatchData.OldUserPoint, mMatchData.OldRaivalPoint);
		mStadium.SetLeftGameTime(mGameTime);
		mStadium.SetShotClock(mShotClock);
		mStadium.SetActiveShotClock(true);

		mCompareAbilityManager.Initial();
		mCompareAbilityManager.SetupAttakcSuccessRate(mMatchData);
	}

	/// <summary>
	/// Gives each player the sequence blocks of its pattern position and puts the ball back.
	/// </summary>
	private void InitialPlayersAndBall()
	{
		mBasketBall.Initial(GetGoalAnimator(), OnGoalSuccess);

		Dictionary<int, List<CutSceneSequenceData>> sequences = new Dictionary<int, List<CutSceneSequenceData>>();
		if (mPatternData != null && mPatternData.PlayerSequenceDatas != null) {
			for (int i = 0; i < mPatternData.PlayerSequenceDatas.Count; i++) {
				CutSceneSequenceData data = mPatternData.PlayerSequenceDatas[i];
				int slot = GetArrangePositionId(data.PositionId);
				if (!sequences.ContainsKey(slot)) {
					sequences.Add(slot, new List<CutSceneSequenceData>());
				}
				sequences[slot].Add(data);
			}
		}

		for (int i = 0; i < mBasketPlayers.Count; i++) {
			if (mBasketPlayers[i] == null) {
				continue;
			}
			List<CutSceneSequenceData> list;
			if (!sequences.TryGetValue(i, out list)) {
				list = new List<CutSceneSequenceData>();
			}
			mBasketPlayers[i].Initial(this, mBasketPlayers, mBasketBall, list);
		}
	}

	private void StartScene()
	{
		mTimer = new Util.FTimer();
		mTimer.Start();
		mFrameCount = 0;
		mOverTime = 0;
		mIsStateStart = false;
		mIsPause = false;
		TestTime = 0.0f;
		ChangeState(State.STATE_PLAY);
	}

	private void StartCamera()
	{
		if (!HasCameraClip()) {
			return;
		}
		if (mMatchData != null && mMatchData.isClutchTime) {
			mCutSceneCameraManager.StartControllSceneCameraAnimation(mControllTypeId);
		} else {
			mCutSceneCameraManager.StartCameraAnimation();
		}
	}

	private bool HasCameraClip()
	{
		Animation anim = mCutSceneCameraManager.GetComponentInChildren<Animation>();
		return anim != null && anim.GetClipCount() != 0;
	}

	private bool IsAllPlayersFinished()
	{
		for (int i = 0; i < mBasketPlayers.Count; i++) {
			if (mBasketPlayers[i] != null && !mBasketPlayers[i].IsFinishAction()) {
				return false;
			}
		}
		return true;
	}

	private int GetSelectedControllTypeId()
	{
		if (PvScene.IsPvScene) {
			return PvScene.GetControllTypeId();
		}
		if (mMatchScene != null) {
			return mMatchScene.GetControllTypeId();
		}
		return Singleton<GameStateManager>.Instance.SelectedControllCutSceneTypeId;
	}

	/// <summary>
	/// The compared parameter of the player at the pattern position, its skill bonus of the play,
	/// and the name of the first skill it used in the play (true when there is one).
	/// </summary>
	private bool GetCompareAbility(int positionId, int paramId, out int value, out int bonus, out string skillName)
	{
		value = 0;
		bonus = 0;
		skillName = string.Empty;

		int slot = GetArrangePositionId(positionId);
		if (mBasketPlayers == null || slot <= 0 || slot >= mBasketPlayers.Count || mBasketPlayers[slot] == null) {
			return false;
		}

		bool isOwnTeam = (slot <= CutSceneDefine.OWN_BASKET_POS_CENTER);
		int userPlayerId = mBasketPlayers[slot].GetUserPlayerId();
		ParamType type = (ParamType)paramId;

		if (!PvScene.IsPvScene) {
			Network.UserPlayerData userPlayer = isOwnTeam ? PlayerDataUtility.GetUserPlayerData(userPlayerId) : PlayerDataUtility.GetOpponentPlayerData(userPlayerId);
			if (userPlayer != null) {
				value = PlayerDataUtility.GetOneParam(userPlayer, type, false);
			}
		}

		if (mMatchData == null) {
			return false;
		}

		BonusParameter skillBonus = isOwnTeam ? mMatchData.UserSkillBonus : mMatchData.OpponentSkillBonus;
		if (skillBonus != null) {
			bonus = skillBonus.GetBonusOneParam(type);
		}

		List<GameDecisions.SkillInvocation> skills = isOwnTeam ? mMatchData.UserPlayerSkills : mMatchData.OpponentPlayerSkills;
		if (skills != null) {
			for (int i = 0; i < skills.Count; i++) {
				if (skills[i].userPlayerID == userPlayerId && skills[i].skills != null && skills[i].skills.Count > 0) {
					skillName = DataBase.TextDataManagerBase<DataBase.SkillNames>.Change(skills[i].skills[0]);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// ゴール成功: the score after the play goes up on the boards, credited by the play's result.
	/// </summary>
	private void OnGoalSuccess()
	{
		if (mMatchData == null) {
			return;
		}
		bool isOwnGoal = (mMatchData.Result == ResultType.User);
		mScoreBoardManager.UpdateScore(mMatchData.UserPoint, mMatchData.RaivalPoint, isOwnGoal);
		mStadium.UpdateScore(mMatchData.UserPoint, mMatchData.RaivalPoint);
	}

	private void OnStartSkill()
	{
		mIsPause = true;
	}

	private void OnFinishSkill()
	{
		mIsPause = false;
	}
	#endregion
}
