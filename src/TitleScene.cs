/*
 * Runs the title screen. Awake hides every view and adds extra logos. Start waits for master data,
 * the version check and the API address, then fades the logo views in and out one by one. The fade
 * callbacks hand control to each other until the views run out or a tap skips them. First-time
 * users then get the main view, while returning users first see the announcement web view, whose
 * close callback opens the main view. A coroutine watches the back key for a quit dialog, and the
 * start button leads to agreement and sign-up or to the top scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class TitleScene : MonoBehaviour
{
	[SerializeField]
	[Header("フェードインさせるロゴ")]
	private GameObject[] subViews;

	[Header("最終的に表示されるメインのタイトル画面")]
	[SerializeField]
	private GameObject mainView;

	[SerializeField]
	[Header("スタートボタン")]
	private UIPlayTween startButton;

	[SerializeField]
	[Header("コライダが表示されているカメラ")]
	private Camera camera;

	[SerializeField]
	[Header("Mispルート")]
	private GameObject mispRoot;

	[SerializeField]
	[Header("ユーザー保存ウィンドウ")]
	private UIPlayTween[] userSaveWindows;

	[Header("データ引継ぎウィンドウ")]
	[SerializeField]
	private UIPlayTween[] transfarWindows;

	[SerializeField]
	[Header("ユーザー保存ボタン")]
	private GameObject userSaveButton;

	[SerializeField]
	[Header("データ引継ぎボタン")]
	private GameObject transfarButton;

	[SerializeField]
	[Header("--- 香港版：データ引き継ぎ機能")]
	private GameObject m_inputPwPrefab;
	[SerializeField]
	private GameObject m_inputPwAndIdPrefab;
	/// <summary>
	/// Each flag is set when its input prefab is created and lets the back-key watcher ignore one
	/// Escape press.
	/// </summary>
	private bool was_m_inputPwPrefab = false;
	private bool was_m_inputPwAndIdPrefab = false;

	[SerializeField]
	[Header("ロゴのgrid")]
	private UIGrid logoGrid;

	[Header("バージョン表記ラベル")]
	[SerializeField]
	private UILabel version;

	[Header("時間関係", order = 0)]
	[SerializeField]
	[Header("起動時最初の黒画面表示時間", order = 1)]
	float waitTimeFirstScreen = 1f;
	[SerializeField]
	[Header("フェードインにかける時間")]
	float timeFadeIn = 1f;
	[Header("フェードアウトにかける時間")]
	[SerializeField]
	float timeFadeOut = 1f;
	[Header("フェード間の待機時間")]
	[SerializeField]
	float waitTimeFadeComplete = 1f;

	[SerializeField]
	[Header("Debug Menu")]
	GameObject mChangeUserIdButton;
	[SerializeField]
	GameObject mChangeUserIdLayer;
	[SerializeField]
	UILabel mUUIDLabel;
	[SerializeField]
	UIInput mUserIdInput;

	bool firstContact = false;

	private int idxView = 0;
	private bool isSkip;
	private bool isClickGameStart;
	private IEnumerator coroutine;
	bool isClickChangeUserButton;
	/// <summary>
	/// A/Bテストでユーザー固有の数値を変えたい時に使用する
	/// </summary>
	int mDebugUserId ;

	/// <summary>
	/// Creating the web view singleton here means the back-key checks below can read
	/// CTWebView.Instance.
	/// </summary>
	void Awake ()
	{
		//Instantiate the WebViewControl
		CTWebView.GetInstance();

		// TomoLogoを表示させる
		GameObject resTomoLogoObj = Resources.Load<GameObject>("Prefabs/nxTomoLogo");
		GameObject titleLogoObj = GameObject.Instantiate(resTomoLogoObj) as GameObject;
		titleLogoObj.name = resTomoLogoObj.name;
		Transform newTomoLogoTransform = titleLogoObj.transform;
		newTomoLogoTransform.parent = this.mainView.transform.parent;
		newTomoLogoTransform.localScale = Vector3.one;

		// subviews の配列に入れることで一緒にフェードインさせている
		var subViewTemp = subViews.ToList();
		// Appending the logo makes it the last view in the fade sequence, so subViews always has
		// at least one entry.
		subViewTemp.Add(titleLogoObj);
		this.subViews = subViewTemp.ToArray();

		// オープニングロゴを非表示化
		for (int i = 0; i < subViews.Length; i++) {
			subViews[i].SetActive(false);
		}
		// タイトルメインビューを非表示化
		this.mainView.SetActive(false);
		// スタートボタンを非表示化
		this.startButton.enabled = false;
		// MISPルートを非表示化
		mispRoot.SetActive(false);

		// データ引継ぎウィンドウを非表示化
		foreach (var i in transfarWindows) {
			i.gameObject.SetActive(false);
		}
		// ユーザー保存ウィンドウを非表示化
		foreach (var i in userSaveWindows) {
			i.gameObject.SetActive(false);
		}

		// 立体的なゲームロゴ
		titleLogoObj = GameObject.Instantiate(
			Resources.Load<GameObject>("Prefabs/TitleLogo")
		) as GameObject;
		titleLogoObj.name = Resources.Load<GameObject>("Prefabs/TitleLogo").name;

		Transform titleLogoTransForm = titleLogoObj.transform;
		titleLogoTransForm.parent = this.mainView.transform;
		// Setting parent keeps the world transform, so the prefab's own scale is copied back onto
		// the local scale.
		titleLogoTransForm.localScale = Resources.Load<GameObject>("Prefabs/TitleLogo").transform.localScale;
		titleLogoTransForm.position = Vector3.zero;

		if (!FB.IsInitialized) {
			FB.Init (OnFacebookInitComplete);
		} else {
			OnFacebookInitComplete ();
		}

		// Flurryとかを送って解析しようフェーズ施策
		Analytics.Flurry.Instance.LogAppVersion(Network.NetworkDefine.RevisionNumber);
		Analytics.Flurry.Instance.StartSession("FLURRY_API_KEY_1", "FLURRY_API_KEY_2");
		AppsFlyer.setAppsFlyerKey("APPSFLYER_DEV_KEY");
		AppsFlyer.trackAppLaunch();

		mChangeUserIdButton.SetActive(false);
		mChangeUserIdLayer.SetActive(false);
	}

	IEnumerator Start ()
	{
		Debug.SetUp();

		SoundManager.GetInstance();

		// A negative user id means no account yet, which decides the buttons, skipping and where
		// the logo sequence leads.
		this.firstContact = NetworkManager.Instance.UserId < 0;

		coroutine = this.CheckAndroidBackKey(Quit);
		StartCoroutine(coroutine);

		//現在のシーンを記憶しておく
		Singleton<GameStateManager>.Instance.StartTimer();

		bool loadData = false;
		bool loadingElsewhere = MasterDataManager.Instance.IsLoading;

		if (!loadingElsewhere) {
			// When loading finishes, each logo sprite under the grid gets the logo of the team at
			// the same index, with teams sorted by sequence.
			MasterDataManager.Instance.LoadLocalAll((bool success) => {
				var logoAnnouceces = logoGrid.GetComponentsInChildren<UISprite>(true);
				var original_teams = DataBase.OriginalTeams.AllDataToArray.OrderBy(n=>n.sequence).ToArray();
				for (int i=0; i<logoAnnouceces.Length; i++) {
					logoAnnouceces[i].spriteName = PlayerDataUtility.ChangeBlackLogoName(logoAnnouceces[i], original_teams[i].team_logo_id);
				}
				loadData = true;
			});
		}
		yield return this.StartCoroutine(NetworkManager.Instance.CheckAppVer());
		yield return new WaitForSeconds(waitTimeFirstScreen);

		// Waits until this scene's own load ends, or, if another load was already running, until
		// that load stops.
		while (!loadData && !(loadingElsewhere && !MasterDataManager.Instance.IsLoading)) {
			yield return 0;
		}

		while (Network.NetworkDefine.UrlApiServer == null) {
			yield return 0;
		}

		// When the check fails, the dialog is shown and this coroutine waits forever, so the title
		// sequence never begins.
		if (Network.NetworkDefine.CheckRoot && CheckPlugin.IsBroken()) {
			SimpleDialogManager.Instance.PopUp
			(
				DialogParam.BUTTON_NUM.ONE, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("ROOT_BREAK_ERROR_MESSAGE"),
				null,
				null
			);
			while (true) {
				yield return 0;
			}
		}

		// Fadeを使用しているとIfを使用する度にジェネリックで引っかかるので、したのように対応
		UICamera.genericEventHandler = gameObject;

		// 新会員か　リソースが入っているか、この辺りはロードの前後はわからない
		this.userSaveButton.SetActive(!this.firstContact);
		this.transfarButton.SetActive(this.firstContact);
		version.text = Network.NetworkDefine.RevisionNumber;

		// Starts the fade chain: FadeInCallback and FadeOutCallback call each other through the
		// fade manager until every logo view has been shown.
		Singleton<FadeManager>.Instance.FadeIn(timeFadeIn, () => {
			StartCoroutine(FadeInCallback());
		}, loadMargin : true);

		if (idxView < subViews.Length) {
			this.subViews[idxView].SetActive(true);
		}

		if (SaveDataManager.Data.notificationEnable)
		{
			NotificationPlugin.RegisterRemoteNotification ();
		}
		bool sound_on = SaveDataManager.Data.notificationSoundEnable;
		NotificationPlugin.CancelLocalNotification(sound_on, 0, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_MATCHCOST"), DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_MATCHCOST"));
		NotificationPlugin.CancelLocalNotification(sound_on, 1, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_PRACTICECOST"), DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_PRACTICECOST"));
		NotificationPlugin.CancelLocalNotification(sound_on, 2, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_PLSCOMEBACK"), DataBase.TextDataManagerBase<DataBase.TextResources>.Change("LOCAL_PUSH_PLSCOMEBACK"));
	}

	/// <summary>
	/// The first yield skips the frame the watcher starts in. An Escape release is then ignored
	/// while the web view or a dialog is up. If a transfer prefab has just been created, its flag
	/// is cleared and that one press is ignored. Only the next unblocked press runs the callback,
	/// after which the watcher ends, so whoever needs it again must start it again.
	/// </summary>
	IEnumerator CheckAndroidBackKey(Action _callback) {
		yield return 0;
		while (_callback != null) {
			while (!Input.GetKeyUp(KeyCode.Escape)) {
				yield return 0;
			}

			if (CTWebView.Instance.Visible) {
				yield return 0;
			} else if (SimpleDialogManager.Active) {
				yield return 0;
			} else if (was_m_inputPwPrefab) {
				was_m_inputPwPrefab = false;
				yield return 0;
			} else if (was_m_inputPwAndIdPrefab) {
				was_m_inputPwAndIdPrefab = false;
				yield return 0;
			} else {
				_callback();
				break;
			}
		}
		yield return true;
	}

	/// <summary>
	/// Declining closes the dialog and starts a new watcher, because the previous one ended when it
	/// called Quit.
	/// </summary>
	private void Quit ()
	{
		SimpleDialogManager.Instance.PopUp
		(
			DialogParam.BUTTON_NUM.TWO,
			DataBase.TextDataManagerBase<DataBase.TextResources>.Change ("COMMON_DIALOG_APPLICATION_QUIT"),
			() =>
			{
				// ユーザが「はい」を入力したのでアプリは終了します。
				Application.Quit();
			},
			() =>
			{
				// ユーザは「いいえ」を入力したので閉じます。
				SimpleDialogManager.Instance.Exit();
				coroutine = this.CheckAndroidBackKey(Quit);
				StartCoroutine(coroutine);
			}
		);
	}
		
	public void GameStart()
	{
		// Blocks repeated taps until the user declines the agreement.
		if (isClickGameStart)
		{
			return;
		}
		isClickGameStart = true;

		this.mispRoot.SetActive(false);
		if (this.firstContact) {
			Network.MessageAppCheckMaintenance message1 = new Network.MessageAppCheckMaintenance
			(
				new Network.Message.CallbackSuccess(ret =>
				{
					// This watcher lets Escape cancel the agreement. It is started only when the
					// dialog opens, and it stops once either choice is made.
					coroutine = this.CheckAndroidBackKey(() => {
						startButton.gameObject.SetActive(true);
						startButton.tweenTarget.SetActive(true);
						startButton.tweenTarget.GetComponent<UIWidget>().alpha = 1f;
						SimpleDialogManager.Instance.Exit();
						coroutine = this.CheckAndroidBackKey(Quit);
						StartCoroutine(coroutine);
					});
					SimpleDialogManager.Instance.SetStartCallback(() =>
					{
						StartCoroutine(coroutine);
					});

					SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.TWO, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("TITLE_AGREE"), () => {
						// ユーザが「はい」を入力しました。
						// チュートリアルをスキップして、アバター設定シーンに飛ばします。
						Singleton<GameStateManager>.Instance.GotoScene(GameScene.SignUp);
						if (coroutine != null) {
							StopCoroutine(coroutine);
						}
					},() => {
						// ユーザが「いいえ」を入力しました。
						isClickGameStart = false;
						SimpleDialogManager.Instance.Exit();
						startButton.gameObject.SetActive(true);
						startButton.tweenTarget.SetActive(true);
						startButton.tweenTarget.GetComponent<UIWidget>().alpha = 1f;
						if (coroutine != null) {
							StopCoroutine(coroutine);
						}
					});
					return true;
				}),
				null
			);
			message1.Send();
		}
		else
		{
			// Returning users skip the agreement and go straight to the top scene.
			Singleton<GameStateManager>.Instance.LoadLevelAndEffect("TopScene");
		}
	}

	public IEnumerator FadeInCallback()
	{
		yield return new WaitForSeconds(waitTimeFadeComplete);

		// isSkip stops a fade already in progress from carrying on after the user has skipped.
		if(idxView < subViews.Length && !isSkip)
		{
			Singleton<FadeManager>.Instance.FadeOut(timeFadeOut, ()=>{
				StartCoroutine(FadeOutCallback());
			}, loadMargin : true);
		}
	}

	public IEnumerator FadeOutCallback()
	{
		// Hides the current view and moves to the next. With two views, view 0 fades out and
		// hides, then view 1 fades in. After view 1 fades out, idxView reaches 2 and the branch
		// below ends the sequence.
		if(idxView < subViews.Length)
		{
			subViews[idxView++].SetActive(false);
			yield return new WaitForSeconds(waitTimeFadeComplete);
		}

		if(idxView < subViews.Length)
		{
			Singleton<FadeManager>.Instance.FadeIn(timeFadeIn, () => {
				StartCoroutine(FadeInCallback());
			}, loadMargin : true);
			subViews[idxView].SetActive(true);
		}
		else if(!isSkip)
		{
			// Sets idxView to the end so that a late tap in OnClick does nothing.
			idxView = subViews.Length;
			Singleton<FadeManager>.Instance.FadeOut(0.5f, SkipCallback, true,loadMargin : true);
			UICamera.genericEventHandler = null;
		}
	}

	// スキップした時の
	private void SkipCallback()
	{
		for(int i=0; i<subViews.Length; i++)
		{
			subViews[i].SetActive(false);
		}

		// First-time users go straight to the main view; returning users see the announcements
		// first, and closing them opens the main view.
		if (firstContact) {
			ShowMainView();
		} else {
			ShowWebView();
		}
	}

	public void OnClick()
	{
		// A skip works only while logos are still cycling, never for first-time users and never
		// while a dialog is open. Setting idxView to the end makes the pending callbacks fall
		// through.
		if(idxView < subViews.Length)
		{
			//はじめから場合はクリックだけでは、スキップできないように
			if (firstContact) {
				return;
			}
			if (SimpleDialogManager.Active) {
				return;
			}
			isSkip = true;
			idxView = subViews.Length;
			Singleton<FadeManager>.Instance.FadeOut(0.5f, SkipCallback, true, loadMargin : true);
			UICamera.genericEventHandler = null;
		}
	}

	public void ShowWebView()
	{
		// The load waits one frame after the fade-out finishes.
		StartCoroutine(WaitOneFrame(() => {
			CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlAnnounce);
			CTWebView.Instance.Show(_callback : ShowMainView);
			Singleton<FadeManager>.Instance.FadeIn(0.1f);
		}));
	}

	public void ShowMainView()
	{
		// The fade-in plays only the first time the main view opens. The view itself is enabled at
		// the end of the frame.
		if (!mainView.activeSelf) {
			Singleton<FadeManager>.Instance.FadeIn(timeFadeIn, () => {
				startButton.enabled = true;

				SoundManager.Instance.PlayBgm(0);
			}, loadMargin : true);
		}
		StartCoroutine(WaitEndFrame(() => {
			mainView.SetActive(true);
			startButton.enabled = true;
			if (Debug.isDebugBuild) {
				// The debug user-switch button appears only in debug builds and never on the stage
				// server.
				mChangeUserIdButton.SetActive(!Network.NetworkDefine.IS_STAGE_SERVER);
			}
		}));
	}

	public void ShowTerms()
	{
		CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlTerms);
		CTWebView.Instance.Show();
	}

	public void ShowHelp()
	{
		CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlHelp);
		CTWebView.Instance.Show();

	}

	public void ShowAnnounce()
	{
		CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlAnnounce);
		CTWebView.Instance.Show();
	}

	public void ShowNews()
	{
		CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlNews);
		CTWebView.Instance.Show();
	}

	public void CloseMispWindow()
	{
		mispRoot.SetActive(false);
		foreach(var i in transfarWindows)
		{
			i.gameObject.SetActive(false);
		}
		foreach(var i in userSaveWindows)
		{
			i.gameObject.SetActive(false);
		}

		// The watcher that was running is replaced by a new Quit watcher, so Escape asks to quit
		// again once the window is closed.
		if (coroutine != null) {
			StopCoroutine(coroutine);
			coroutine = this.CheckAndroidBackKey(Quit);
			StartCoroutine(coroutine);
		}
	}

	private static Action arf = null;
	private static Action arg = null;
	private static Action arh = null;
	public void ShowMispWindow(GameObject _target)
	{
		Debug.Log("<color=magenta> CT-HK START!! </color>");

		// First-time users get the form for both password and transfer id; others first log in
		// through SaveUserByUserTransfer.
		if (this.firstContact) {
			GameObject.Instantiate(this.m_inputPwAndIdPrefab);
			was_m_inputPwAndIdPrefab = true;
		}
		else
		{
			SaveUserByUserTransfer();
		}
	}

	bool CallbackErrorMessageUserLogin(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		//パスワードも引継ぎＩＤも間違ってる場合リロードを促すダイアログ表示
		Debug.Log ("<color=magenta># CallbackErrorMessageUserLogin #" //
		           + "   status = " + status //
		           + " SaveDataManager.Data.mispSaved = " + SaveDataManager.Data.mispSaved //
		           + "</color>"
		           );

		// Handles only a wrong-UUID error after a transfer has already been saved: it shows a
		// notice and hides the grand menu when the dialog closes. It returns true only in that
		// case.
		if (status == Network.StatusCode.WRONG_UUID && SaveDataManager.Data.mispSaved)
		{
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
			                                   DataBase.TextDataManagerBase<DataBase.TextResources>.Change ("CHANGE_DEVICE_HK_ALREADY_DONE"),
			                                   () =>
			{
				SimpleDialogManager.Instance.Exit(() =>
				{
					Singleton<GrandMenuManager>.Instance.gameObject.SetActive(false);
				}
				);
			});
			return true;
		}

		return false;
	}

	// 通常版はこちらを使う
	public void SaveUserByUserTransfer()
	{
		Debug.Log ("<color=magenta># SaveUserByUserTransfer #</color>");
		// On a successful login, the loading overlay is removed and the password input prefab is
		// created and flagged for the back-key watcher.
		Network.MessageUserLogin message = new Network.MessageUserLogin
		(
			new Network.Message.CallbackSuccess(result =>
		    {
				LoadingManager.mIgnoreDestroy = false;
				LoadingManager.Instance.DestroyObj();
				GameObject.Instantiate(this.m_inputPwPrefab);
				was_m_inputPwPrefab = true;
				return true;
			}),
			new Network.Message.CallbackError(CallbackErrorMessageUserLogin)
		);
		message.Send();
	}

	IEnumerator WaitEndFrame(Action _callback)
	{
		// WaitForEndOfFrame resumes after rendering in the same frame, while WaitOneFrame resumes
		// in the next frame.
		yield return new WaitForEndOfFrame();
		_callback();
	}

	IEnumerator WaitOneFrame(Action _callback)
	{
		yield return 0;
		_callback();
	}

	#region Debug Menu
	public void OnClickChangeUserId()
	{
		// Each click toggles the debug layer and refills it with the current UUID and user id.
		isClickChangeUserButton ^= true;

		mChangeUserIdLayer.SetActive(isClickChangeUserButton);
		SetupDebug();
	}

	void SetupDebug()
	{
		mUUIDLabel.text = NetworkManager.Instance.Uiid;
		mUserIdInput.@value = NetworkManager.Instance.UserId.ToString();
	}

	public void OnInputUserId()
	{
		// An empty field leaves the previous debug user id unchanged.
		if (string.IsNullOrEmpty(mUserIdInput.@value) == false) {
			mDebugUserId = int.Parse(mUserIdInput.@value);
		}
	}

	public void OnClickLogin()
	{
		// A value of 0 or less keeps the current user, and then starts the game as usual.
		if (mDebugUserId > 0) {
			NetworkManager.Instance.ChangeUserId(mDebugUserId);
		}
		GameStart();
	}
	#endregion

	void OnFacebookInitComplete() {
		FB.ActivateApp ();
	}
}
