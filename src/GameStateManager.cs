using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zip;
using System.IO;
using System.Text;
using System;
using DataBase;
using System.Runtime.CompilerServices;
using RENLEZA.Championship.Competitions;

[RequireComponent(typeof(AssetBundleDownloader))]
[RequireComponent(typeof(PurchaseEventListener))]
public partial class GameStateManager : Singleton<GameStateManager> {
	private GameScene scene = GameScene.Top;
	private GameScene prevScene = GameScene.Top;
	private GameScene nextScene = GameScene.Top;
	private bool execute = false;
	private object nextDeliveryData;

	public int SelectedControllCutSceneTypeId = -1;
	public int SelectedCutSceneTypeId = 1;
	public int SelectedCutSceneTypeIdForOT = 1;

	// Championship.

	[Header("--- Championship ---")]
	// Managed.
	CompetitionInfo[] m_competitions = null;
	CompetitionInfo m_currentCompetition = null;

	public System.DateTime ChampionshipStartTime = new System.DateTime();
	public System.DateTime ChampionshipEndTime = new System.DateTime();
	public bool isClutchTime;
	public bool isOpen {
		get {
			Debug.Log(ChampionshipStartTime);
			Debug.Log(ChampionshipEndTime);
			System.TimeSpan from = System.DateTime.Now - ChampionshipStartTime;
			System.TimeSpan to = ChampionshipEndTime - System.DateTime.Now;
			return from.TotalSeconds >= 0 && to.TotalSeconds > 0;
		}
	}

	public CompetitionInfo[] ChampionshipCompetitions {
		get { return m_competitions; }
		set { m_competitions = value; }
	}

	public CompetitionInfo CurrentCompetition {
		get { return m_currentCompetition; }
		set { m_currentCompetition = value; }
	}

	public Network.ChampionshipCurrentScheduleData CurrentChampionship { get; set; }
	public Network.ChampionshipPreviousResultData ChampionshipPreviousResult { get; set; }
	public Network.ChampionshipPhaseScheduleData CurrentPhase { get { return CurrentChampionship == null ? null : CurrentChampionship.GetNowPhaseData(); } }
	public Network.UserData EntryUser { get; set; }					//RivalMatch:User
	public Network.OpponentUserData OpponentUser { get; set; }		//RivalMatch:Opponent
	public Network.OpponentTeamData OpponentTeam { get; set; }
	public List<Network.UserPlayerData> OpponentPlayers { get; set; }
	public string TransactionId { get; set; }
	public int UserScore { get; set; }
	public int OpponentScore { get; set; }
	public Network.ChampionshipUserResultData UserResult { get; set; }

	public UserCheat UserCheat { get; set; }

	// Stats.

	public List<StatsData> Stats { get; set; }

	public List<StatsData> OpponentStats { get; set; }

	public List<SceneIdData> SceneIds { get; set; }

	public List<MatchData> SceneMatchData { get; set; }

	public List<List<MatchData>> MatchDatas { get; set; }
	public bool IsInMatch { get; set; }

	public int GroupId { get; set; }
	public int QuestId { get; set; }
	public int SpecialQuestId { get; set; }
	public List<Network.AwardData> QuestGroupAwards { get; set; }
	public List<Network.AwardData> QuestAwards { get; set; }

	public int[] UserQuarterPoint = new int[5];		// 自分の各クォータースコア
	public int[] OpponentQuarterPoint = new int[5];	// 対戦相手の各クォータースコア

	public bool IsFinishSceneLoad {
		get { return mIsFinishSceneLoad; }
		private set { mIsFinishSceneLoad = value; }
	}
	private bool mIsFinishSceneLoad = true;

	// SpecialMatch.
	public int SpecialMatchId { get; set; }
	public int RaidGroupId { get; set; }
	public int RaidCost { get; set; }
	public Network.Message SaveMatchResponse { get; set; }
	public List<Network.AwardData> SpecialMatchAwards { get; set; }
	
	// コールバック
	public delegate bool	CallbackChangeScene( GameScene next );
	public CallbackChangeScene	OnChangeScene { get; set; }
	
	public object	SceneDeliveryData { get; set; }

	public int DailyLoginBonusId { get; set; }
	public int SpecialLoginBonusId { get; set; }
	public int BeginnerLoginBonusId { get; set; }

	public int IapPoint { get; set; }

	public int FriendCnt { get; set; }

	public bool IsStartGaming{get; private set;}

	private System.Diagnostics.Stopwatch updateTimer = new System.Diagnostics.Stopwatch();
	private StopWatchTimer updateDataTimer = new StopWatchTimer();
	private TimeSpan nowTime = new TimeSpan(0);
	private TimeSpan prevTime = new TimeSpan(0);
	private TimeSpan lastSecCheckTime = new TimeSpan(0);
	public TimeSpan remainingTimeTrainingPoint = new TimeSpan(0);
	public TimeSpan remainingTimeMatchPoint = new TimeSpan(0);
	private bool timeError = false;

	private bool secUpdateFlag = false;

	public bool IsClickTutorialSkip;

	private int recoveryTimeTraiingPoint;
	private int recoveryTimeMatchPoint;

	private System.Action	callbackStartGameFinish = null;

	private bool mIsFinishTutorial = true;
	public bool IsFinishTutorial {
		get { return User.Value.tutorial_state == 6; }
		set { this.mIsFinishTutorial = value; }
	}

	private string masterDataLog;
	public string MasterDataLog {
		get { return masterDataLog; }
		set { masterDataLog = UnityEngine.Debug.isDebugBuild ? value : string.Empty; }
	}

	private string operationDataLog;
	public string OperationDataLog {
		get { return operationDataLog; }
		set { operationDataLog = UnityEngine.Debug.isDebugBuild ? value : string.Empty; }
	}
	public bool IsStartUpdateOrganization { get; set; }
	public int CurrentQuaterNumber;
	public List<int> CompleteMissionIds { get; set; }
	public bool ValidNickname { get; set; }
	public bool RegisteredAccountTransfer { get; set; }
	public int initDraftId;

	public bool QueryInventryAfter { get; set; }
	private bool receiptForceRetry;

	public void OnLevelWasLoaded( int level ) {
	}

	public void Awake() {
		ExitGame(true);

		UserCheat = new UserCheat();
		UserCheat.Init();
	}

	public void OnApplicationPause( bool bPause ) {
		if(!this.execute) {
			return;
		}

		if(SaveDataManager.Data.notificationEnable) {
			bool notificationSoundEnable = SaveDataManager.Data.notificationSoundEnable;
			string text;
#region match_point_recovers_at_Notification
			if (this.User.Value.match_point_recovers_at != 0) {
				text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_MATCHCOST");
				if (bPause) {
					NotificationPlugin.PushLocalNotification(notificationSoundEnable, 0, text, text, Utility.ToUtcDateTime(this.User.Value.match_point_recovers_at));
				}
				else {
					NotificationPlugin.CancelLocalNotification(notificationSoundEnable, 0, text, text);
				}
			}
#endregion

#region training_point_recovers_at_Notification
			if (this.User.Value.training_point_recovers_at != 0) {
				text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_PRACTICECOST");
				if (bPause) {
					NotificationPlugin.PushLocalNotification(notificationSoundEnable, 1, text, text, Utility.ToUtcDateTime(this.User.Value.training_point_recovers_at));
				}
				else {
					NotificationPlugin.CancelLocalNotification(notificationSoundEnable, 1, text, text);
				}
			}
#endregion

#region PlsComeBack_Notification
			int pushLocalComebackTime = 72;
			
			if (DataBase.GameConstants.ContainsId("LOCAL_PUSH_PLSCOMEBACK_TIME")) {
				pushLocalComebackTime = DataBase.GameConstants.Get("LOCAL_PUSH_PLSCOMEBACK_TIME").intValue;
			}

			text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_PLSCOMEBACK");
			if (bPause) {
				
				NotificationPlugin.PushLocalNotification(notificationSoundEnable, 2, text, text, System.DateTime.UtcNow.AddHours(pushLocalComebackTime));
			}
			else {
				
				NotificationPlugin.CancelLocalNotification(notificationSoundEnable, 2, text, text);
			}
			#endregion 
		}
		
	}

	private void ChangeDevice(string access_token, string id_token, string nonce)
	{
		new Network.MessageUserChangeDevice(
								new Network.Message.CallbackSuccess((Network.Message result) => {
								Network.MessageUserChangeDevice m = result as Network.MessageUserChangeDevice;
									if(NetworkManager.Instance.SaveUserId(m.UserId))
									{
										LoadingManager.mIgnoreDestroy = false;
										LoadingManager.Instance.DestroyObj();
										GotoTitle();
									}
									else
									{
										LoadingManager.mIgnoreDestroy = false;
										LoadingManager.Instance.DestroyObj();
										SimpleDialogManager.Instance.PopUp(
								       		DialogParam.BUTTON_NUM.ONE,
								       		DataBase.TextDataManagerBase<TextResources>.Change("COMMON_FATAL_ERROR"),
								       		() => {
												SimpleDialogManager.Instance.Exit();
												GotoTitle();
											}
									 	);
									}
								      return true;
								}),
								new Network.Message.CallbackError((Network.Message message, Network.ErrorType error, Network.StatusCode status) => {	
									LoadingManager.mIgnoreDestroy = false;
									LoadingManager.Instance.DestroyObj();
									SimpleDialogManager.Instance.PopUp(
							       		 DialogParam.BUTTON_NUM.ONE,
							       		 DataBase.TextDataManagerBase<TextResources>.Change("DTTRANSFER_TRANSFER_NOTFIND"),
							       		 () => {
											SimpleDialogManager.Instance.Exit();
										}
								     );
									return true;
							   }))
				{ AccessToken = access_token, IdToken = id_token, Nonce = nonce }
		.Send();
	}

	public void OnLaunchURL( string scheme ) {
		Debug.Log( scheme.Split('?', '#')[0] );
		Uri uri = new Uri(scheme);
		if(uri.Host == "misp")
		{
			string query = uri.GetComponents(UriComponents.Query, UriFormat.Unescaped);
			string[] queries = query.Split('&');
			Dictionary<string,string> parameter = new Dictionary<string, string>();
			foreach(string kv in queries)
			{
				string[] keyValue = kv.Split('=');
				parameter[keyValue[0]] = keyValue.Length > 1 ? keyValue[1] : string.Empty;
			}
			
			if(parameter.ContainsKey("access_token") && parameter.ContainsKey("id_token") && parameter.ContainsKey("state"))
			{
				string access_token = parameter["access_token"];
				string id_token = parameter["id_token"];
				string state = parameter["state"];

				SaveDataManager.Data.mispAccessToken = access_token;
				SaveDataManager.Data.mispIdToken = id_token;
				SaveDataManager.Instance.Save();

				if(state == Network.MISP.StateGacha)
				{
					new Network.MessagePreOpenCampaignReceiveByMispConnect(
								new Network.Message.CallbackSuccess((Network.Message result) => {
									LoadingManager.mIgnoreDestroy = false;
									LoadingManager.Instance.DestroyObj();
									Network.MessagePreOpenCampaignReceiveByMispConnect m = result as Network.MessagePreOpenCampaignReceiveByMispConnect;
									string text = "dummy";
									if(m.PreOpenCampaignStatus == 2) {
										text = DataBase.TextDataManagerBase<TextResources>.Change("DTTRANSFER_PRE_OPEN_CAMPAIGN_CLOSED");
									}
									else if(m.PreOpenCampaignStatus == 1) {
										text = DataBase.TextDataManagerBase<TextResources>.Change("DTTRANSFER_THANKS");
									}
									else {
										text = DataBase.TextDataManagerBase<TextResources>.Change("DTTRANSFER_PRE_OPEN_CAMPAIGN_NOTFIND");
									}
									SimpleDialogManager.Instance.PopUp(
							       		 DialogParam.BUTTON_NUM.ONE,
							       		 text,
							       		 () => {
											SimpleDialogManager.Instance.Exit();
										}
								     );
								  return true;
								}),
								new Network.Message.CallbackError((Network.Message message, Network.ErrorType error, Network.StatusCode status) => {
									LoadingManager.mIgnoreDestroy = false;
									LoadingManager.Instance.DestroyObj();
									if(status == Network.StatusCode.WRONG_UUID)
									{
										ShowDialongFinishMISP();
									}
									else
									{
										SimpleDialogManager.Instance.PopUp(
								       		 DialogParam.BUTTON_NUM.ONE,
								       		 DataBase.TextDataManagerBase<TextResources>.Change("DTTRANSFER_TRANSFER_NOTFIND"),
								       		 () => {
												SimpleDialogManager.Instance.Exit();
											}
									     );
									}
									return true;
							   }))
						{ 
							AccessToken = access_token, 
							IdToken = id_token, 
							Nonce = Network.MISP.Nonce 
						}
					.Send();
				}
				else if(state == Network.MISP.StateSave)
				{
					new Network.MessageUserSaveMispConnection(
								new Network.Message.CallbackSuccess((Network.Message result) => {
									LoadingManager.mIgnoreDestroy = false;
									LoadingManager.Instance.DestroyObj();
									SaveDataManager.Data.mispSaved = true;
									SaveDataManager.Instance.Save();
									SimpleDialogManager.Instance.PopUp(
							       		 DialogParam.BUTTON_NUM.ONE,
							       		 DataBase.TextDataManagerBase<TextResources>.Change("DTRANSFER_USERSAVE_DONE"),
							       		 () => {
											SimpleDialogManager.Instance.Exit( );
										}
								     );
								  return true;
								}),
								new Network.Message.CallbackError((Network.Message message, Network.ErrorType error, Network.StatusCode status) => {
									LoadingManager.mIgnoreDestroy = false;
									LoadingManager.Instance.DestroyObj();
									if(status == Network.StatusCode.WRONG_UUID)
									{
										ShowDialongFinishMISP();
									}
									else
									{
										SimpleDialogManager.Instance.PopUp(
								       		 DialogParam.BUTTON_NUM.ONE,
								       		 DataBase.TextDataManagerBase<TextResources>.Change("DTRANSFER_USERSAVE_FAILED"),
								       		 () => {
												SimpleDialogManager.Instance.Exit();
											}
									     );
									}
									return true;
							   }))
						{ 
							AccessToken = access_token, 
							IdToken = id_token, 
							Nonce = Network.MISP.Nonce 
						}
					.Send();
				}
				else if(state == Network.MISP.StateLoad)
				{
					new Network.MessageUserGetMispUser(
								new Network.Message.CallbackSuccess((Network.Message result) => {
								Network.MessageUserGetMispUser m = result as Network.MessageUserGetMispUser;
									SimpleDialogManager.Instance.PopUp(
							       		 DialogParam.BUTTON_NUM.TWO,
							       		 DataBase.TextDataManagerBase<TextResources>.Change("DTTRANSFER_TRANSFER_IDCONFIRM") + "\n\nID:" + m.UserId + "\n" + m.Nickname,
							       		 () => {
											SimpleDialogManager.Instance.Exit();
											ChangeDevice(access_token,id_token,Network.MISP.Nonce);
										},
							       		 () => {
											SimpleDialogManager.Instance.Exit( );
										}
								     );
								  return true;
								}),
								new Network.Message.CallbackError((Network.Message message, Network.ErrorType error, Network.StatusCode status) => {
									if(status == Network.StatusCode.WRONG_UUID)
									{
										ShowDialongFinishMISP();
									}
									else
									{
										SimpleDialogManager.Instance.PopUp(
								       		 DialogParam.BUTTON_NUM.ONE,
								       		 DataBase.TextDataManagerBase<TextResources>.Change("DTTRANSFER_TRANSFER_NOTFIND"),
								       		 () => {
												SimpleDialogManager.Instance.Exit();
											}
									     );
									}
									return true;
							   }))
						{ 
							AccessToken = access_token, 
							IdToken = id_token, 
							Nonce = Network.MISP.Nonce 
						}
					.Send();
				}
			}
		}
	}

	private void ShowDialongFinishMISP()
	{
		SimpleDialogManager.Instance.PopUp(
				DialogParam.BUTTON_NUM.ONE,
		  		DataBase.TextDataManagerBase<TextResources>.Change("CHANGE_DEVICE_HK_ALREADY_DONE"),
		  		() => {
					SimpleDialogManager.Instance.Exit(
					   ()=>{
						GrandMenuManager.Instance.gameObject.SetActive( false );
						GotoTitle();
					   });
				}
		  );
	}

	public void ReceiveRegisterId( string regid ) {
		UnityEngine.Debug.Log(regid);
		NotificationPlugin.Instance.ReceiveRegisterId(regid);
	}

	public void Update() {
		if (Input.GetKeyUp(KeyCode.Y) && Scene != GameScene.Team) {
			IsFinishTutorial = false;
			GotoScene(GameScene.Tutorial, false);
			return;
		}
		if(!execute) {
			return;
		}
		
		UpdateFrameTime();

		if (!secUpdateFlag) {
			secUpdateFlag = (lastSecCheckTime.Seconds != nowTime.Seconds);
			if (secUpdateFlag) {
				lastSecCheckTime = nowTime;
			}
		}

		UpdateHealCost();

		secUpdateFlag = false;

		if(Input.GetKeyUp(KeyCode.Escape)){
			if (!BackWithAndroidBackKey()) {
				Debug.Log("<color=red>バックキーで何もしなかった。</color>");
			}
		}
	}

	public System.Action CallBackAndroidKey{
		get;
		set;
	}

	public enum HK_BackKeyStatus {
		None,
		Be,
		Done,
		YearMenu_Char	// 番号引き継ぎに戻る時
	}

	public HK_BackKeyStatus isHK_BackKeyStatus { get; set; }

	private bool BackWithAndroidBackKey() {
		Debug.Log("<color=gray>Android Back Key</color>");
		if (!IsFinishSceneLoad) {
			return false;
		}
		if (FadeManager.IsExists && FadeManager.Instance.IsRunning) {
			Debug.LogWarning("FadeManager.IsRunning");
			return false;
		}
		if (!IsFinishTutorial) {
			Debug.LogWarning("GameStateManager.IsFinishTutorial");
			return false;
		}
		if (LoadingManager.IsDrawing) {
			Debug.LogWarning("LoadingManager.IsDrawing");
			return false;
		}
		if (CTWebView.Instance.Visible) {
			Debug.LogWarning("CTWebView.Visible");
			return false;
		}
		if (SNSLinkManager.IsExists) {
			Debug.LogWarning("SNSLinkManager.IsExists");
			return false;
		}
		if (SimpleDialogManager.Active) {
			Debug.LogWarning("SimpleDialogManager.Active");
			if(isHK_BackKeyStatus == HK_BackKeyStatus.Be) {
			}else if(isHK_BackKeyStatus == HK_BackKeyStatus.Done) {
				return true;
			}else {
				return false;
			}
		}
		Debug.Log ("<color=magenta>GameStateManager.Instance.isBackButtonDoNotDo   isHK_BackKeyStatus"   + isHK_BackKeyStatus   + "</color>");
		if(isHK_BackKeyStatus == HK_BackKeyStatus.Be) {
			isHK_BackKeyStatus = HK_BackKeyStatus.Done;
			return false;
		}
		if(isHK_BackKeyStatus == HK_BackKeyStatus.Done && null != CallBackAndroidKey) {
			UnityEngine.Debug.Log("<color=magenta>CallBackAndroidKey()</color>");
			CallBackAndroidKey();
			GrandMenuManager.Instance.Refresh(); 
			return true;
		}
		if(GrandMenuManager.IsExists && GrandMenuManager.Instance.BackOneStep()) {
			Debug.LogWarning("GrandMenuManager.BackOneStep");
			return true;
		}
		if (null != CallBackAndroidKey) {
			UnityEngine.Debug.Log("<color=magenta>CallBackAndroidKey()</color>");
			CallBackAndroidKey();
			GrandMenuManager.Instance.Refresh(); 
			return true;
		}
		return false;
	}

	//***フレーム更新時間監視***
	private void UpdateFrameTime() {
		nowTime = updateDataTimer.GetElapsed();
		if (!timeError) {
			TimeSpan gap = prevTime - nowTime;
			if (gap > Network.NetworkDefine.LIMIT_PREV_FRAME_TIME_GAP) {
				UnityEngine.Debug.LogWarning("fatal error FrameTime back now="+ nowTime + " prev=" + prevTime + " gap=" + gap);
				timeError = true;
			}
		}
		prevTime = nowTime;
	}

	private void UpdateHealCost() {
		Network.UserData userData = this.User.Value;
		this.CalcPoint(this.recoveryTimeTraiingPoint, userData.training_point_recovers_at, userData.max_training_point, ref userData.training_point, ref this.remainingTimeTrainingPoint);
		this.CalcPoint(this.recoveryTimeMatchPoint, userData.match_point_recovers_at, userData.max_match_point, ref userData.match_point, ref this.remainingTimeMatchPoint);
	}

	/// <summary>
	/// Works out a recovering point once a second (while secUpdateFlag is set): recoversAt is the
	/// unix time at which the point is full again and each point takes recoveryTime seconds, so the
	/// point held is the maximum less the points still recovering, and remaining is the time left
	/// until full (zero once full).
	/// </summary>
	private void CalcPoint(int recoveryTime, int recoversAt, int maxPoint, ref int point, ref TimeSpan remaining) {
		if (!secUpdateFlag) {
			return;
		}
		// The device clock is corrected by the gap measured against the server time.
		DateTime now = DateTime.UtcNow - NetworkManager.Instance.GetServerTimeGap;
		TimeSpan left = Utility.ToUtcDateTime(recoversAt) - now;
		if (left <= TimeSpan.Zero || recoveryTime <= 0) {
			point = maxPoint;
			remaining = new TimeSpan(0);
			return;
		}
		int recovering = (int)Math.Ceiling(left.TotalSeconds / recoveryTime);
		point = Math.Max(0, maxPoint - recovering);
		remaining = new TimeSpan(0, 0, (int)Math.Ceiling(left.TotalSeconds));
	}

	/// <summary>
	/// ゲームの実行中かどうか
	/// </summary>
	/// <value><c>true</c> if is in game; otherwise, <c>false</c>.</value>
	public bool IsInGame {
		get {
			return execute;
		}
	}


	
	/// <summary>
	/// ゲームを開始する
	/// </summary>
	public void StartGame( System.Action finishCallback = null, bool update = false, bool receipt = false ) {
		IsStartGaming = true;
		if(!receipt) {
			QueryInventryAfter = false;
		}
		if(execute) {
			if(!IsFinishTutorial) {
				switch(Scene){
					case GameScene.Team:
					case GameScene.Draft:
					case GameScene.Training:
					case GameScene.Tutorial:
					case GameScene.TutorialMatch:
						if(finishCallback != null) {
							finishCallback();
						}
						break;
				}
				if(Scene != GameScene.Top) {
					return;
				}
			}
			if(update) {
				execute = false;
				callbackStartGameFinish = finishCallback;
				LoadingManager.Instance.SceneChangeLoadingDraw(true);
				StartGameGetCallbackNextTeam(true);
				return;
			}
			if(receipt) {
				execute = false;
				callbackStartGameFinish = finishCallback;
				LoadingManager.Instance.SceneChangeLoadingDraw(true);
				StartGameSendReceipt(true);
				return;
			}
			if(NeedMasterDataUpdate || NeedOperationDataUpdate){
				execute = false;
			}
			else {
				IsStartGaming = false;
				if(finishCallback != null) {
					finishCallback();
				}
				return;
			}
		}

		callbackStartGameFinish = finishCallback;
		LoadingManager.Instance.TitleDataLoadDraw(true);
		if(Network.NetworkDefine.UrlApiServer == null) {
			NetworkManager.GetInstance();
		}

		int userId = NetworkManager.Instance.UserId;
		if (userId >= 0)
		{
			loginStatus = LoginStatus.Sending;
			StartCoroutine(StartMasterData());
		}
		else
		{
			ExitGame(false);
			LoadingManager.mIgnoreDestroy = false;
			LoadingManager.Instance.DestroyObj();
			LoadLevelAndEffect(GameScene.SignUp.GetLabel());
		}

		UnityEngine.Debug.Log("************************ StartGame ******************************");
	}

	public bool NeedMasterDataUpdate{ get; set; }
	public bool NeedOperationDataUpdate{ get; set; }
	public string MasterDataHash{ get; private set; }
	public string OperationDataHash{ get; private set; }

	public GameStateParam<Network.UserData> User = new GameStateParam<Network.UserData>(typeof(Network.MessageUserGet), "User");
	public GameStateParam<Network.UserStatsData> UserStats = new GameStateParam<Network.UserStatsData>(typeof(Network.MessageUserGet), "UserStats");
	public GameStateParam<List<Network.UserTeamData>> UserTeams = new GameStateParam<List<Network.UserTeamData>>(typeof(Network.MessageTeamGetUserTeams), "UserTeams");
	public GameStateParam<List<Network.UserPlayerData>> UserPlayers = new GameStateParam<List<Network.UserPlayerData>>(typeof(Network.MessageTeamGetUserTeams), "UserPlayers");
	public GameStateParam<List<Network.ItemData>> UserItemStacks = new GameStateParam<List<Network.ItemData>>(typeof(Network.MessageUserItemStackGetList), "UserItemStacks");

	private enum LoginStatus {
		Sending,
		Success,
		Failed,
		Maintainance,
		DeviceChanged
	}

	private LoginStatus loginStatus;

	[System.Diagnostics.DebuggerHidden]
	public IEnumerator StartMasterData()
	{
		Debug.Log("StartMasterData");
		this.NeedMasterDataUpdate = false;
		LoadingManager.Instance.TitleDataLoadDraw(true);
		while (Network.NetworkDefine.UrlApiServer == null || string.IsNullOrEmpty(NetworkManager.Instance.getKeyNetwork()))
		{
			yield return 0;
		}
		
		if (!File.Exists(NetworkManager.Instance.MasterDataPath))
		{
			this.NeedMasterDataUpdate = true;
		}
		else
		{
			this.MasterDataHash = Utility.GetFileHash(NetworkManager.Instance.MasterDataPath);
		}
		
		if (!File.Exists(NetworkManager.Instance.OperationDataPath))
		{
			this.NeedOperationDataUpdate = true;
		}
		else
		{
			this.OperationDataHash = Utility.GetFileHash(NetworkManager.Instance.OperationDataPath);
		}
		
		Network.MessageUserLogin loginmessage = new Network.MessageUserLogin(this.CallbackMessageLogin, this.CallbackErrorMessageLogin);
		loginmessage.Send();
		while (this.loginStatus == LoginStatus.Sending){
			yield return 0;
		}

		if(loginStatus == LoginStatus.Maintainance){
			yield break;
		}
		else if (this.loginStatus != LoginStatus.Success)
		{
			if (SaveDataManager.Data.mispSaved)
			{
				LoadingManager.mIgnoreDestroy = false;
				LoadingManager.Instance.DestroyObj();
				StopAllCoroutines();
				if(loginStatus == LoginStatus.DeviceChanged) {
					SimpleDialogManager.Instance.PopUp(
		 		 		DialogParam.BUTTON_NUM.ONE,
		  		 		DataBase.TextDataManagerBase<TextResources>.Change("CHANGE_DEVICE_HK_ALREADY_DONE"),
		  		 		() => {
							SimpleDialogManager.Instance.Exit(
							   ()=>{
								GrandMenuManager.Instance.gameObject.SetActive( false );
								GotoTitle();
							   });
						}
		  		);
				}
				yield break;
			}
			else
			{
				LoadingManager.mIgnoreDestroy = false;
				LoadingManager.Instance.DestroyObj();
				StopAllCoroutines();
				yield break;
			}
		}
		LoadingManager.Instance.TitleDataLoadDraw(true);
		if (this.NeedMasterDataUpdate)
		{
			this.MasterDataLog = "Update@" + this.MasterDataLog;
			bool flag = true;
			Network.MessageAppGetMasterData message = new Network.MessageAppGetMasterData(delegate (Network.Message result)
			{
				Network.MessageAppGetMasterData messageAppGetMasterData = (Network.MessageAppGetMasterData)result;
				NetworkManager.Instance.SaveMasterDataPath(messageAppGetMasterData.Path);
				MasterDataManager.Instance.SetupAll(messageAppGetMasterData.Datas);
				flag = false;
				return true;
			}, null);
			message.Send();
			while (flag){
				yield return 0;
			}
		}
		else
		{
			this.MasterDataLog = "Local@" + this.MasterDataLog;
			Dictionary<string, string> Datas = new Dictionary<string, string>();
			using (FileStream input = File.Open(NetworkManager.Instance.MasterDataPath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (ZipInputStream zipInputStream = new ZipInputStream(input))
				{
					byte[] buffer = new byte[524288];
					for (ZipEntry zipEntry; (zipEntry = zipInputStream.GetNextEntry()) != null; )
					{
						using (MemoryStream memoryStream = new MemoryStream( ))
						{
							int count;
							while ((count = zipInputStream.Read(buffer, 0, buffer.Length)) > 0){
								memoryStream.Write(buffer, 0, count);
							}
							string key = zipEntry.FileName.Replace(".csv", string.Empty);
							Datas[key] = Encoding.UTF8.GetString(memoryStream.ToArray());
							Debug.Log("<color=red>" + Datas[key] + "</color>");
						}
					}
				}
			}
			MasterDataManager.Instance.SetupAll(Datas);
		}
		LoadingManager.Instance.TitleDataLoadDraw(true);
		while (MasterDataManager.Instance.IsSetting){
			yield return 0;
		}
		if (this.NeedOperationDataUpdate)
		{
			this.OperationDataLog = "Update@" + this.OperationDataLog;
			bool need = true;
			Network.MessageAppGetOperationData operationDataMessage = new Network.MessageAppGetOperationData(delegate (Network.Message message)
			{
				Network.MessageAppGetOperationData messageAppGetOperationData = (Network.MessageAppGetOperationData)message;
				NetworkManager.Instance.SaveOperationDataPath(messageAppGetOperationData.Path);
				OperationDataManager.Instance.SetupAll(messageAppGetOperationData.Datas);
				need = false;
				return true;
			}, null);
			operationDataMessage.Send();
			while (need){
				yield return 0;
			}
		}
		else
		{
			this.OperationDataLog = "Local@" + this.OperationDataLog;
			Dictionary<string, string> Datas = new Dictionary<string, string>();
			using (FileStream input = File.Open(NetworkManager.Instance.OperationDataPath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (ZipInputStream zipInputStream = new ZipInputStream(input))
				{
					byte[] buffer = new byte[524288];
					for (ZipEntry zipEntry; (zipEntry = zipInputStream.GetNextEntry()) != null; )
					{
						using (MemoryStream memoryStream = new MemoryStream( ))
						{
							int count;
							while ((count = zipInputStream.Read(buffer, 0, buffer.Length)) > 0)
							{
								memoryStream.Write(buffer, 0, count);
							}
							string key = zipEntry.FileName.Replace(".csv", string.Empty);
							Datas[key] = Encoding.UTF8.GetString(memoryStream.ToArray());
							Debug.Log("<color=red>" + Datas[key] + "</color>");
						}
					}
				}
			}
			OperationDataManager.Instance.SetupAll(Datas);
		}
		if (Singleton<GameStateManager>.Instance.IsFinishTutorial){
			LoadingManager.Instance.TitleDataLoadDraw(true);
		}
		while (OperationDataManager.Instance.IsSetting){
			yield return 0;
		}
		if (Singleton<GameStateManager>.Instance.IsFinishTutorial){
			LoadingManager.Instance.TitleDataLoadDraw(true);
		}
		AssetBundleDownloader tmpABD = GetComponent<AssetBundleDownloader>();
		tmpABD.Setup();
		SaveDataManager.Instance.Save();
		StartGameLoginAfter();
		yield break;
	}

	private bool CallbackMessageLogin(Network.Message message)
	{
		Network.MessageUserLogin messageUserLogin = (Network.MessageUserLogin)message;
		this.User.InitialData(messageUserLogin.User);
		this.UserStats.InitialData(messageUserLogin.UserStats);
		this.UserTeams.InitialData(messageUserLogin.UserTeams);
		this.UserPlayers.InitialData(messageUserLogin.UserPlayers);
		this.UserItemStacks.InitialData(messageUserLogin.UserItemStacks);
		this.IapPoint = messageUserLogin.IapPoint;
		this.DailyLoginBonusId = ((this.DailyLoginBonusId == 0) ? messageUserLogin.DailyLoginBonusId : this.DailyLoginBonusId);
		Debug.Log("====GameStateManager.DailyLoginBonusId:" + this.DailyLoginBonusId + "====");
		this.SpecialLoginBonusId = ((this.SpecialLoginBonusId == 0) ? messageUserLogin.SpecialLoginBonusId : this.SpecialLoginBonusId);
		this.BeginnerLoginBonusId = ((this.BeginnerLoginBonusId == 0) ? messageUserLogin.BeginnerLoginBonusId : this.BeginnerLoginBonusId);
		this.CompleteMissionIds = messageUserLogin.MissionIds;
		this.FriendCnt = messageUserLogin.FriendCnt;
		this.ValidNickname = messageUserLogin.ValidNickname;
		this.RegisteredAccountTransfer = messageUserLogin.RegisteredAccountTransfer;
		this.BackupNewestTeamData(messageUserLogin.UserTeams[0]);
		this.loginStatus = GameStateManager.LoginStatus.Success;
		this.MasterDataHash = messageUserLogin.MasterDataHash;
		this.OperationDataHash = messageUserLogin.OperationDataHash;
		this.MasterDataLog = "MasterData Hash:" + this.MasterDataHash;
		this.OperationDataLog = "OperationData Hash:" + this.OperationDataHash;
		string hash = Utility.GetFileHash(NetworkManager.Instance.MasterDataPath);
		if (this.MasterDataHash != hash)
		{
			this.NeedMasterDataUpdate = true;
		}
		this.MasterDataLog = this.MasterDataLog + " Local:" + hash;
		hash = Utility.GetFileHash(NetworkManager.Instance.OperationDataPath);
		if (this.OperationDataHash != hash)
		{
			this.NeedOperationDataUpdate = true;
		}
		this.OperationDataLog = this.OperationDataLog + " Local:" + hash;
		return true;
	}

	private bool CallbackErrorMessageLogin(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		Debug.Log("<color=magenta># CallbackErrorMessageLogin #   status = " + status + " SaveDataManager.Data.mispSaved = " + SaveDataManager.Data.mispSaved + "</color>");
		if(status == Network.StatusCode.WRONG_UUID && SaveDataManager.Data.mispSaved)
		{
			this.loginStatus = LoginStatus.DeviceChanged;
			return true;
		}
		this.loginStatus = LoginStatus.Failed;
		if(status == Network.StatusCode.MAINTENANCE_ALL || status == Network.StatusCode.MAINTENANCE_ALL_EMERGENCY)
		{
			this.loginStatus = GameStateManager.LoginStatus.Maintainance;
		}
		return false;
	}

	private void StartGameLoginAfter() {
		// ここからまとめて呼ぼう
		secUpdateFlag = true;
		updateTimer.Reset();
		updateTimer.Start();

		updateDataTimer.Reset();
		updateDataTimer.Start();

		prevTime = new TimeSpan(0);
		timeError = false;
		UpdateFrameTime();
		lastSecCheckTime = nowTime;

		User.OnSetup += UserDataSetup;
		UserDataSetup(User.Value);

		List<Network.ItemData> userItemStacks = UserItemStacks.Value;
		for(int i = 0, imax = userItemStacks.Count; i < imax; i++) {
			Network.ItemData data = userItemStacks[i];
			ManagerBase<Items,ItemData>.Instance.SetItemData(ref data);
		}

		StartGameEtc();

		if(!SaveDataManager.Data.makeUserData) {
			SaveDataManager.Data.makeUserData = true;
			SaveDataManager.Instance.Save();
		}

		StartGameSendReceipt(false);
	}

	private void StartGameEtc() {
		SoundManager.Instance.Setup( );
		GameDecisions.GameDecision.Clear( );
	}

	private void StartGameSendReceipt(bool force) {
		receiptForceRetry = force;
		if(!receiptForceRetry || !QueryInventryAfter) {
			QueryInventryAfter = false;
			StartGameGetCallbackNextFinish(true);
			return;
		}

		Network.MessageShopAddIapPointAndroid add_point = new Network.MessageShopAddIapPointAndroid(
				new Network.Message.CallbackSuccess(CallbackSuccessMessageShopAddIapPoint),
				new Network.Message.CallbackError(CallbackErrorMessageShopAddIapPoint));
		add_point.OrderId = SaveDataManager.Data.shopOrderId;
		add_point.PackageName = SaveDataManager.Data.shopPackageName;
		add_point.ProductId = SaveDataManager.Data.shopProductId;
		add_point.PurchaseTime = SaveDataManager.Data.shopPurchaseTime;
		add_point.PurchaseState = SaveDataManager.Data.shopPurchaseState;
		add_point.PurchaseToken = SaveDataManager.Data.shopPurchaseToken;
		add_point.DeveloperPayload = SaveDataManager.Data.shopDeveloperPayload;
		add_point.Signature = SaveDataManager.Data.shopSignature;

		Debug.Log("receiptForceRetry1:"+receiptForceRetry);
		if(receiptForceRetry) {
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
			                                   TextDataManagerBase<TextResources>.Change("SHOP_PURCHASE_ERROR_LOGIN_MESSAGE"),
			                                   () => {
												add_point.Send();
												SimpleDialogManager.Instance.Exit();},
			                                   null);
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_RETRY"));
		}
		else {
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.TWO,
			                                   TextDataManagerBase<TextResources>.Change("SHOP_PURCHASE_ERROR_LOGIN_MESSAGE"),
			                                   () => {
												add_point.Send();
												SimpleDialogManager.Instance.Exit();},
			                                   () => {
												SimpleDialogManager.Instance.Exit();
												SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
				                                   	TextDataManagerBase<TextResources>.Change("SHOP_PURCHASE_ERROR_BUY_HELP_MESSAGE"),
				                                   	() => {
													SimpleDialogManager.Instance.Exit();
													StartGameGetCallbackNextFinish(true);},
				                                   	null);}
			);
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.LEFT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_BACKBURNER"));
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_RETRY"));
		}
	}

	private bool CallbackSuccessMessageShopAddIapPoint(Network.Message message) {
		string purchase = string.Format(TextDataManagerBase<TextResources>.Change("SHOP_BUY_RESULT_MESSAGE"),SaveDataManager.Data.shopProductName);
		SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
		                                   purchase,
		                                   () => {
											SimpleDialogManager.Instance.Exit();
											StartGameGetCallbackNextFinish(true);},
		                                   null);

		Network.MessageShopAddIapPointAndroid result = message as Network.MessageShopAddIapPointAndroid;
		IapPoint = result.IapPoint;
		GoogleIAB.consumeProduct(result.ProductId);
		return true;
	}

	private bool CallbackErrorMessageShopAddIapPoint(Network.Message message, Network.ErrorType error, Network.StatusCode status) {
		if(status == Network.StatusCode.PURCHASE_INFO_ALREADY_REGISTER) {
			// 購入済みだった
			string purchase = string.Format(TextDataManagerBase<TextResources>.Change("SHOP_BUY_RESULT_MESSAGE"),SaveDataManager.Data.shopProductName);
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
			                                   purchase,
			                                   () => {
													SimpleDialogManager.Instance.Exit();
													StartGameGetCallbackNextFinish(true);},
			                                   null);
	
			Network.MessageShopAddIapPointAndroid result = message as Network.MessageShopAddIapPointAndroid;
			GoogleIAB.consumeProduct(result.ProductId);
			return true;
		}

		Debug.Log("receiptForceRetry2:"+receiptForceRetry);
		if(receiptForceRetry) {
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
			                                   TextDataManagerBase<TextResources>.Change("SHOP_PURCHASE_ERROR_LOGIN_MESSAGE"),
			                                   () => {
												message.Send();
												SimpleDialogManager.Instance.Exit();},
			                                   null);
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_RETRY"));
		}
		else {
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.TWO,
			                                   TextDataManagerBase<TextResources>.Change("SHOP_PURCHASE_ERROR_LOGIN_MESSAGE"),
			                                   () => {
													message.Send();
													SimpleDialogManager.Instance.Exit();},
			                                   () => {
													SimpleDialogManager.Instance.Exit();
													SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
				                                   		TextDataManagerBase<TextResources>.Change("SHOP_PURCHASE_ERROR_BUY_HELP_MESSAGE"),
				                                   		() => {
														SimpleDialogManager.Instance.Exit();
														StartGameGetCallbackNextFinish(true);},
				                                   		null);
			}
			);
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.LEFT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_BACKBURNER"));
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_RETRY"));
		}
		return true;
	}

	private void StartGameGetCallbackNextTeam(bool isSuccessAll) {
		if(!isSuccessAll) {
			return;
		}
		UserTeams.GetServer(StartGameGetCallbackErrorDialog, null, true);
		UserPlayers.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextFinish, true);
	}

	private void StartGameGetCallbackNextFinish(bool isSuccessAll) {
		if(!isSuccessAll) {
			return;
		}
		LoadingManager.mIgnoreDestroy = false;
		LoadingManager.Instance.DestroyObj();
		 CT_ModelManager.GetInstance();
		execute = true;
		IsStartGaming = false;
		if(!IsFinishTutorial) {
			if(IsClickTutorialSkip) {
				if(callbackStartGameFinish != null) {
					callbackStartGameFinish();
				}
				return;
			}
			TutorialManager.Instance.JumpScene();
		}else {
			if(callbackStartGameFinish != null) {
				callbackStartGameFinish();
			}
		}
	}

	private bool StartGameGetCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status) {
		if(error == Network.ErrorType.Connect) {
			GotoTitle();
			return true;
		}
		return false;
	}

	/// <summary>
	/// ゲームを強制終了する（基本はここを呼ばない）
	/// </summary>
	public void ExitGame( bool force = false ) {
		if(!execute && !force) {
			return;
		}
		Debug.Log("GameStateManager#ExitGame");

		execute = false;
		
		updateTimer.Stop();
		updateDataTimer.Stop();
		
		OnChangeScene = null;
		SceneDeliveryData = null;
		nextDeliveryData = null;
		
		GameStateParamManager.ClearFinish();
		
		User.OnSetup -= UserDataSetup;
		User.ClearData();
		UserStats.ClearData();
		UserTeams.ClearData();
		UserPlayers.ClearData();
		UserItemStacks.ClearData();

		ExitGameEtc();
		
		NetworkManager.Instance.EndServerTimeCheck();
		NetworkManager.Instance.EndSession();
	}

	private void ExitGameEtc() {
	}

	public void GotoTitle() {
		ExitGame();
		scene = GameScene.Title;
		LoadLevelAndEffect(GameScene.Title.GetLabel());
	}

	public void GotoLogin() {
		ExitGame();
		scene = GameScene.Top;
		LoadLevelAndEffect(GameScene.Top.GetLabel());
	}

	public GameScene Scene { get { return scene; } }
	public GameScene PrevScene { get { return prevScene; } }
	
	public bool GotoScene( GameScene next, bool force = false ) {
		if(next == GameScene.Quest) {
			if(IsQuestClosed) {
				next = GameScene.SpecialMatch;
			}
		}

		bool	result = ( scene != next ) || force;

		if( result ) 
		{
			prevScene = scene;
			scene = next;
			GotoScene();
		}

		return result;
	}

	public bool GotoSceneFromMenu(GameScene next, bool force = false) {
		if(next == GameScene.Quest) {
			if(IsQuestClosed) {
				next = GameScene.SpecialMatch;
			}
		}
		bool result = (scene != next) || force;
		if(result) {
			prevScene = GameScene.Top;
			scene = next;
			GotoScene();
		}
		
		return result;
	}

	private bool IsQuestClosed {
		get {
			if(!PlayerPrefs.HasKey("QUEST_END")) {
				return false;
			}
			if(PlayerPrefs.GetInt("QUEST_END") != 1) {
				return false;
			}
			DataBase.GameConstantData constant = DataBase.ManagerBase<GameConstants,GameConstantData>.Get("QUEST_END_AT");
			string dateText = constant != null ? constant.stringValue : "0";
			if(dateText == "0") {
				return false;
			}
			if(System.DateTime.Now < System.DateTime.Parse(dateText)) {
				PlayerPrefs.SetInt("QUEST_END", 0);
				return false;
			}
			return true;
		}
	}

	private void GotoScene() {
		UpdateNowScene();
		OnChangeScene = null;
		SceneDeliveryData = null;
		nextDeliveryData = null;
		string sceneName = scene.GetLabel();
		if(!string.IsNullOrEmpty(sceneName)) {
			LoadLevelAndEffect(sceneName);
		}
	}

	private void UpdateNowScene() {
		int campaignScene = -1; 
		if((int)scene < 23) {
			campaignScene = (int)scene;
		}
	}

	public void GotoPrevScene() {
		GotoScene(prevScene);
	}

	public void GotoNextScene() {
		object data = nextDeliveryData;
		if(GotoScene(nextScene)) {
			SceneDeliveryData = data;
		}
	}
	
	/// <summary>
	/// 引数のシーン名に読み込みとエフェクトを行う
	/// </summary>
	/// <param name="name">Name.</param>
	public void LoadLevelAndEffect( string name ) {
		IsFinishSceneLoad = false;
		
		// 非同期ダウンロードを止める
		PauseAssetBundleDownloader();
		NetworkManager.Instance.StopAllProcesses();
		
		if(string.Compare(name,GameScene.Title.GetLabel()) == 0) {	//タイトルへ戻った際に音楽停止
			SoundManager.Instance.StopBgm();
		}
		if(string.Compare(name,GameScene.Top.GetLabel()) == 0) {
			scene = GameScene.Top;
		}
		
		if(!IsInGame && name == GameScene.Top.GetLabel()) {
			// ロード中のローディング画面生成
			LoadingManager.Instance.TitleDataLoadDraw( );
		}else if(IsInGame) {
			// ロード中のローディング画面生成
			LoadingManager.Instance.SceneChangeLoadingDraw( );
		}
		
		// メモリクリアを行う
		Resources.UnloadUnusedAssets();
		
		// 読み込み処理はこのクラスから行う(このクラスはゲーム始動から消えないので)
		GameStateManager temp = Singleton<GameStateManager>.CreateInstance();
		temp.StartCoroutine(temp.LoadLevelAndEffectProcess(name));
	}

	public bool IsNowGame(){
		return PrevScene == GameScene.PlayByPlay || PrevScene == GameScene.Match;
	}

	IEnumerator LoadLevelAndEffectProcess( string name ) {
		ResumeAssetBundleDownloader();
		
		//ネットワーク通信終了待ち
		if (NetworkManager.Instance.ProcessCount > 0) {
			while (NetworkManager.Instance.ProcessCount > 0) {
				yield return 0;
			}
			yield return new WaitForSeconds(.5f);
		}

		// シーン遷移
		if(Application.HasProLicense()) {
			AsyncOperation async = Application.LoadLevelAsync(name);
			yield return async;
		}
		else {
			Application.LoadLevel( name );
			yield return 0;
		}

		//グランドメニュー
		DontDisplayGrandMenuAttribute[] attrs = Scene.GetCustomAttributes<DontDisplayGrandMenuAttribute>( false );

		GrandMenuManager.Instance.SetTopInfo();

		//特定条件でGrandMenu非表示
		GrandMenuManager.Instance.SetAllActive((attrs == null || attrs.Length == 0) && NetworkManager.Instance.UserId >= 0);

		GrandMenuManager.Instance.Refresh();
		
		// メモリ解放
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		// ロード画面は破棄する
		LoadingManager.Instance.DestroyObj();
		yield return 0;
		IsFinishSceneLoad = true;
	}

	/// <summary>
	/// ユーザーデータの初期化
	/// </summary>
	/// <param name="userData">User data.</param>
	private void UserDataSetup( Network.UserData userData ) {
		if( userData == null ) {
			return;
		}

		recoveryTimeTraiingPoint = GameConstants.Get("RECOVERY_TIME_TRAINING_POINT").intValue;
		recoveryTimeMatchPoint = GameConstants.Get("RECOVERY_TIME_MATCH_POINT").intValue;

		TeamLevelData tmpData = TeamLevels.Get(userData.level);
		userData.max_training_point = tmpData.max_training_point;
		userData.max_match_point = tmpData.max_match_point;

		secUpdateFlag = true;
		CalcPoint(recoveryTimeTraiingPoint, userData.training_point_recovers_at, userData.max_training_point, ref userData.training_point, ref remainingTimeTrainingPoint);
		CalcPoint(recoveryTimeMatchPoint, userData.match_point_recovers_at, userData.max_match_point, ref userData.match_point, ref remainingTimeMatchPoint);
		secUpdateFlag = false;
	}

	//**デバッグ用**//
	public static void DumpSysInfo()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("operatingSystem", SystemInfo.operatingSystem);
		dic.Add("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
		dic.Add("deviceModel", SystemInfo.deviceModel);
		dic.Add("deviceName", SystemInfo.deviceName);
		dic.Add("graphicsDeviceName", SystemInfo.graphicsDeviceName);
		dic.Add("graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor);
		dic.Add("processorType", SystemInfo.processorType);
		dic.Add("graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
		dic.Add("systemMemorySize", SystemInfo.systemMemorySize.ToString());
		foreach (string key in dic.Keys)
		{
			Debug.Log(key + "=" + dic[key]);
		}
	}

	//参加登録画面よりチーム編成遷移時にバックアップしたデータ
	public Network.UserTeamData NewestUserTeam;
	
	public void BackupNewestTeamData(Network.UserTeamData teamData)
	{
		if(NewestUserTeam == null) {
			NewestUserTeam = new Network.UserTeamData( );
		}
		NewestUserTeam.CopyFrom(teamData);
	}

	//参加登録画面遷移後でチーム編成が行われず、新たにブロック解除のチェックをする場合
	public void ResetCurrentTeamData()
	{
		UserTeams.Value[0].CopyFrom(NewestUserTeam);
	}

	public static string GetDeviceModel() {
		#if UNITY_IOS
		return Device.generation.ToString( );	// "iPhone3GS"
		#elif UNITY_ANDROID
		return SystemInfo.deviceModel;
		#else
		return "UnityEditor";
		#endif
	}

	// 非同期処理を止める
	public void PauseAssetBundleDownloader(){
		AssetBundleDownloader tmpABD = GetComponent<AssetBundleDownloader>();
		tmpABD.Pause();
	}

	// 非同期処理を再開する
	public void ResumeAssetBundleDownloader(){
		AssetBundleDownloader tmpABD = GetComponent<AssetBundleDownloader>();
		tmpABD.Resume();
	}
	
	private DateTime lastTime;
	public void StartTimer() {
		lastTime = DateTime.Now;
	}
	
	public double StopTimer() {
		TimeSpan span = DateTime.Now - lastTime;
		return span.TotalMilliseconds;
	}
}
