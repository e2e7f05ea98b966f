/*
 * A developer debug menu. Awake builds one button per scene, and Start, once the game state
 * reports being in game, builds one button per item and reads the current user. The button
 * handlers then switch panels, load scenes, reset the user, or grant items, training points and
 * players. The grants go out as debug network messages to SELF, and their callbacks reset the
 * counter or refresh the user. A single mode field, mPresentType, decides how the shared counter
 * mItemCnt is stepped, checked and sent, so every grant handler depends on which menu set the mode
 * last.
 */
using UnityEngine;
using System;
using System.Collections;
using Network;

public class DebugEvent : MonoBehaviour
{
	/// <summary>
	/// Upper bounds for the up buttons: items step by 100 only while below ITEM_MAX_CNT, and points
	/// step by 1000 and are clamped to POINT_MAX_CNT.
	/// </summary>
	private const int ITEM_MAX_CNT = 999;
	private const int POINT_MAX_CNT = 9999;
	public enum PRESENT_TYPE
	{
		ITEM = 0,
		POINT,
		PLAYER,
	}
	/// <summary>
	/// OnMatchLeftButton and OnMatchRightButton keep mMatchType within 1..MAX_MATCH_PATTERN.
	/// </summary>
	private const int MAX_MATCH_PATTERN = 2;
	
	public GameObject mSceneScrollView;
	public GameObject mItemScrollView;
	public GameObject mOriginButton;
	public GameObject mMenuButton;
	public GameObject mButtonSet;
	public GameObject mPresentButtonSet;
	public GameObject mDrawSet;
	public GameObject mUserSet;
	public GameObject mSendSet;
	public GameObject mBackButton;
	public GameObject mDisabledArea;
	UserData mUser;

	public UILabel mNickName;
	public UILabel mUserId;
	public UILabel mUuid;

	public GameObject mMatchMenu;
	
	/// <summary>
	/// Scene button i shows mSceneName[i] and OnSceneButton loads mSceneType[i], so both arrays
	/// must keep the same length and order.
	/// </summary>
	private static readonly string[] mSceneName = {
										   	"TopScene",
										   	"TeamScene",
										   	"ItemScene",
										   	"DraftScene",
										   	"MatchScene",
										   	"TrainingScene",
										   	"PlayOffScene",
	                                       };
	private static readonly GameScene[] mSceneType = {
												GameScene.Top,
												GameScene.Team,
												GameScene.Item,
												GameScene.Draft,
												GameScene.Match,
												GameScene.Training,
												GameScene.PlayOff,
											};
	
	private int mMaxScene;
	/// <summary>
	/// Shared counter whose meaning depends on mPresentType: a count for ITEM, a point total for
	/// POINT, and a player id for PLAYER.
	/// </summary>
	private int mItemCnt;
	/// <summary>
	/// Item id sent by OnSendButton for ITEM grants; an item list button sets it, and it is 1 until
	/// then.
	/// </summary>
	private int mItemId = 1;
	private int mMatchType = 1;
	private PRESENT_TYPE mPresentType;
	
	public UILabel mControllSceneOnOffLabel;

	//--------------------------------------------------------------------
	// END OF PUBLIC DECLARATIONS
	//--------------------------------------------------------------------


	//=============================================================================
	// Functions
	
	// Use this for initialization
	private void Awake()
	{
		// The scene buttons are cloned from mOriginButton while it is still active, because
		// Instantiate copies the template's active state; Start hides the template only after the
		// item buttons have also been cloned.
		SceneListCreate();
		mDrawSet.SetActive(false);
		mUserSet.SetActive(false);
		mButtonSet.SetActive(false);
	}
	
	private IEnumerator Start() {
		// Item buttons and the user are read only after the game state reports being in game;
		// WaitingForData polls once per frame until then.
		yield return StartCoroutine(WaitingForData());
		
		ItemListCreate();
		
		mUser = Singleton<GameStateManager>.Instance.User.Value;

		mOriginButton.SetActive(false);

        // Start passes false and OnClickControllSceneOnOff passes true; in both cases the returned
        // flag picks the ON or OFF text.
        mControllSceneOnOffLabel.text = MatchScene.DebugControllSceneModeOnOff(false) ? "ON" : "OFF";
	}
	
	void Update()
	{
	}
	
	private IEnumerator WaitingForData()
	{
		while(!Singleton<GameStateManager>.Instance.IsInGame) {
			yield return null;
		}
		yield return true;
	}

	public void OnMenuButton()
	{
		// mDrawSet's active state is the open/closed flag for the whole menu; closing hides every
		// sub-panel, so the next open shows only the main button set.
		if(mDrawSet.activeSelf) {
			mSceneScrollView.SetActive(false);
			mItemScrollView.SetActive(false);
			mDrawSet.SetActive(false);
			mUserSet.SetActive(false);
			mButtonSet.SetActive(false);
			mPresentButtonSet.SetActive(false);
			mBackButton.SetActive(false);
			mSendSet.SetActive(false);
			mMatchMenu.SetActive(false);
			
			mDisabledArea.SetActive(false);
		} else {
			mDrawSet.SetActive(true);
			mButtonSet.SetActive(true);
			mDisabledArea.SetActive(true);
		}
	}
	
	// ユーザー登録リセットボタンイベント
	public void OnResetButton()
	{
		// Toggles the menu through OnMenuButton before showing the confirm dialog; on yes, the
		// user id and save data are cleared, the game is exited, and then the sign-up scene is
		// loaded.
		OnMenuButton();
        SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.TWO, "※デバッグ用\n端末内のデータを削除し、\n再度ユーザー登録を行います。\nよろしいですか？", 
			() => {
				SimpleDialogManager.Instance.Exit();
				NetworkManager.Instance.DeleteUserId();
				SaveDataManager.Data.InitialSetup();
				Singleton<GameStateManager>.Instance.ExitGame(false);
				Singleton<GameStateManager>.Instance.GotoScene(GameScene.SignUp, false);
			}, 
			() => {
				SimpleDialogManager.Instance.Exit();
			});
	}
	
	public bool CgCallBack(Message message)
	{
		return true;    // falseにすると次以降の処理が実行されない
	}
	
	public bool GMOCallBack(Message message)
	{
		return true;    // falseにすると次以降の処理が実行されない
	}
	
	// デバッグ用ボタンイベント
	public void OnClickLogicTestButton()
	{
		Application.LoadLevel("GameLogicTestScene");
	}

	// モデルビュー(Test)
	public void OnModelViewButton()
	{
		Application.LoadLevel("ModelViewScene");
	}
	
	// ユーザーボタン
	public void OnUserButton()
	{
		mMatchMenu.SetActive(false);
		mSceneScrollView.SetActive(false);
		
		if(mUserSet.activeSelf) {
			mUserSet.SetActive(false);
		} else {
			mUserSet.SetActive(true);
			SetUserData();
		}
	}
	
	// マッチ
	public void OnMatchButton()
	{
		mUserSet.SetActive(false);
		mSceneScrollView.SetActive(false);
		OnMatchGoButton();
	}

	//チャンピオンズ勝利演出の起動
	public void OnChampionsWinButton()
	{
		Singleton<GameStateManager>.Instance.GotoScene(GameScene.ProductionScene, false);
	}

	// プレゼントメニュー
	public void OnPresentMenuButton()
	{
		mPresentButtonSet.SetActive(true);
		mBackButton.SetActive(true);
		mSceneScrollView.SetActive(false);
		mMatchMenu.SetActive(false);
		mButtonSet.SetActive(false);
		mUserSet.SetActive(false);
		// The present menu opens in PLAYER mode; PresentDrawInit again sets mItemCnt to 1 for that
		// mode, and the caption is the name returned by Get(1).
		mPresentType = PRESENT_TYPE.PLAYER;
		mItemCnt = 1;
		
		PresentDrawInit(DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(mItemCnt).name);
	}
	
	// シーン選択メニュー
	public void OnSceneMenuButton()
	{
		mMatchMenu.SetActive(false);
		mUserSet.SetActive(false);
		
		if(mSceneScrollView.activeSelf) {
			mSceneScrollView.SetActive(false);
		} else {
			mSceneScrollView.SetActive(true);
			mItemScrollView.SetActive(false);
		}
	}

	//フィードバック
	public void OnClickFeedBackButton()
	{
		GameObject hockeyPlugin = GameObject.Find("HockeyAppUnityAndroid");
		if( hockeyPlugin != null)
		{
			HockeyAppPlugin hockeyApp = hockeyPlugin.GetComponent<HockeyAppPlugin>();
			if(hockeyApp != null )
			{
				hockeyApp.showFeedbackForm();
			}
		}
	}

	// マッチ開始
	public void OnMatchGoButton()
	{
        // matchデバッグメニュー
        Application.LoadLevel("PvScene");
	}

	// マッチ
	public void OnMatchLeftButton()
	{
		UILabel label = mMatchMenu.transform.FindChild("NumLabel").GetComponent<UILabel>();
		
		// Wraps with MAX_MATCH_PATTERN of 2: stepping left from 1 gives 2.
		mMatchType--;
		if(mMatchType < 1) {
			mMatchType = MAX_MATCH_PATTERN;
		}
		label.text = mMatchType.ToString();
	}
	public void OnMatchRightButton()
	{
		UILabel label = mMatchMenu.transform.FindChild("NumLabel").GetComponent<UILabel>();
		
		// Stepping right from 2 wraps back to 1.
		mMatchType++;
		if(mMatchType > MAX_MATCH_PATTERN) {
			mMatchType = 1;
		}
		label.text = mMatchType.ToString();
	}

	// アイテムメニュー
	public void OnItemMenuButton()
	{
		mPresentType = PRESENT_TYPE.ITEM;
		
		PresentDrawInit("SelectItem");
	}
	
	// TrainingPointメニュー
	public void OnPointMenuButton()
	{
		mPresentType = PRESENT_TYPE.POINT;
		PresentDrawInit("TraningPoint");
	}
	
	// 選手メニュー
	public void OnPlayerMenuButton()
	{
		mPresentType = PRESENT_TYPE.PLAYER;
		mItemCnt = 0;
		
		PresentDrawInit(DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray[mItemCnt].name);
	}

	/// <summary>
	/// Writes the caption into the send panel's Label and the starting count into CountInput: 0 for
	/// ITEM and POINT, and 1 (a player id) for PLAYER. Callers set mPresentType first, because this
	/// method reads it to pick the count and to show the item scroll list only for ITEM.
	/// </summary>
	public void PresentDrawInit(string _label)
	{
		UILabel labelInfo = mSendSet.transform.FindChild("Label").GetComponent<UILabel>();
		UIInput labelCnt = mSendSet.transform.FindChild("CountInput").GetComponent<UIInput>();
		
		labelInfo.text = _label;
		mItemCnt = 0;
		if(mPresentType == PRESENT_TYPE.PLAYER) {
			mItemCnt = 1;
		}
		labelCnt.value = mItemCnt.ToString();
		mSendSet.SetActive(true);
		if(mPresentType == PRESENT_TYPE.ITEM) {
			mItemScrollView.SetActive(true);
		} else {
			mItemScrollView.SetActive(false);
		}
	}

	// 送信ボタン
	public void OnSendButton()
	{
		Message message;
		// Each mode sends its own debug message to SELF with a 24-hour limited expiry; a zero
		// count sends nothing, and for PLAYER the counter goes out as the PlayerId at level 1.
		switch(mPresentType) {
		case PRESENT_TYPE.ITEM:
			if(mItemCnt == 0) break;
			message = new MessageDebugAddItem(new Message.CallbackSuccess(AddItemCallBack))
				{Destination = (int)Message.Address.SELF, ItemId = mItemId, Cnt = mItemCnt, 
				ReasonId = (int)ReasonType.MASTER_DATA, Expires = (int)OperationDataUtil.ExpireType.Limited24Hours};
			message.Send();
			break;
		case PRESENT_TYPE.POINT:
			if(mItemCnt == 0) break;
		
			message = new MessageDebugAddTeamPoint(new Message.CallbackSuccess(AddPointCallBack))
				{Destination = (int)Message.Address.SELF, TeamPoint = mItemCnt,
				ReasonId = (int)ReasonType.MASTER_DATA, Expires = (int)OperationDataUtil.ExpireType.Limited24Hours};
			message.Send();
			break;
		case PRESENT_TYPE.PLAYER:
			if(mItemCnt <= 0) break;
		
			message = new MessageDebugAddPlayer(new Message.CallbackSuccess(AddPlayerCallBack))
				{Destination = (int)Message.Address.SELF, PlayerId = mItemCnt, Level = 1, 
				ReasonId = (int)ReasonType.MASTER_DATA, Expires = (int)OperationDataUtil.ExpireType.Limited24Hours};
			message.Send();
			break;
		}
	}

	// 個数入力イベント
	public void OnInputItemCount()
	{
		UIInput input = mSendSet.transform.FindChild("CountInput").GetComponent<UIInput>();
		// Typed text replaces the shared counter; in PLAYER mode the caption shows that player's
		// name, or "Not Exist" when Get returns null for the id.
		mItemCnt = StringToInt(input);
		if(mPresentType == PRESENT_TYPE.PLAYER) {
			UILabel label = mSendSet.transform.FindChild("Label").GetComponent<UILabel>();
			if(DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(mItemCnt) == null) {
				label.text = "Not Exist";
			} else {
				label.text = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(mItemCnt).name;
			}
		}
	}
	
	/// <summary>
	/// Tests every character with char.IsNumber; an empty string passes, which is why StringToInt
	/// also checks for empty text.
	/// </summary>
	private bool IsStringNumber(string str)
	{
		for(int i = 0; i < str.Length; i++) {
			if(!char.IsNumber(str, i)) {
				return false;
			}
		}
		return true;
	}
	
	private int StringToInt(UIInput input)
	{
		// Non-numeric or empty text becomes 0, so "12a" gives 0 and "250" gives 250; OnSendButton
		// then ignores a 0 count.
		if(IsStringNumber(input.value) && !string.IsNullOrEmpty(input.value)) {
			return int.Parse(input.value);
		} else {
			return 0;
		}
	}
	
	// 個数上げるボタン
	public void OnUpButton()
	{
		// Dispatches to the step rule for the current mode; each rule updates the send panel's
		// NumLabel.
		switch(mPresentType) {
		case PRESENT_TYPE.ITEM:
			ItemButtonManage();
			break;
		case PRESENT_TYPE.POINT:
			PointButtonManage();
			break;
		case PRESENT_TYPE.PLAYER:
			PlayerButtonManage();
			break;
		}
	}
	
	// 個数下げるボタン
	public void OnDownButton()
	{
		// Step per press is 1 for ITEM and PLAYER and 1000 for POINT; nothing happens while the
		// counter is already 0.
		int dec = 0;
		switch(mPresentType) {
		case PRESENT_TYPE.ITEM:
			dec = 1;
			break;
		case PRESENT_TYPE.POINT:
			dec = 1000;
			break;
		case PRESENT_TYPE.PLAYER:
			dec = 1;
			break;
		}
		
		if(mItemCnt > 0) {
			UILabel label = mSendSet.transform.FindChild("NumLabel").GetComponent<UILabel>();
			// For PLAYER, the table position is looked up from the current id before the counter
			// changes; an id at position 3 gives index 2.
			int index = PlayerIndexOf(mItemCnt) - 1;
			mItemCnt -= dec;
			// Counts that are not player ids clamp at 0: 500 points minus 1000 gives 0.
			if(mItemCnt < 0) {
				mItemCnt = 0;
			}
			if(mPresentType == PRESENT_TYPE.PLAYER) {
				UILabel labelTitle = mSendSet.transform.FindChild("Label").GetComponent<UILabel>();
				
					// For players the value is a player id, so it steps to the player_id of the
					// previous position in the player table.
					if(index < 0) {
						// An id at position 0 gives -1 and an id missing from the table gives -2;
						// both clamp to the first player.
						index = 0;
					}
					mItemCnt = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray[index].player_id;
					label.text = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray[index].player_id.ToString();
				labelTitle.text = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray[index].name;
			} else {
				label.text = mItemCnt.ToString();
			}
		}
	}
	
	public void ItemButtonManage()
	{
		// Adds 100 per press, and only while the count is below ITEM_MAX_CNT; 0 becomes 100.
		int num = 100;
		
		if(mItemCnt < ITEM_MAX_CNT) {
			UILabel label = mSendSet.transform.FindChild("NumLabel").GetComponent<UILabel>();
			mItemCnt += num;
			label.text = mItemCnt.ToString();
		}
	}
	
	public void PlayerButtonManage()
	{
		int num = 1;
		Debug.Log(DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray.Length);
		// Stops at the last array index so AllDataToArray[index] stays in range.
		int index = PlayerIndexOf(mItemCnt);
		// An id not found gives -1, so the step lands on index 0, the first player.
		if(index < DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray.Length - 1) {
			UILabel labelInfo = mSendSet.transform.FindChild("Label").GetComponent<UILabel>();
			UILabel label = mSendSet.transform.FindChild("NumLabel").GetComponent<UILabel>();
			
			index += num;
			mItemCnt = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray[index].player_id;
			Debug.Log(mItemCnt);
			label.text = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray[index].player_id.ToString();
			labelInfo.text = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray[index].name;
		}
	}

	/// <summary>
	/// Linear search that returns the first table position whose player_id matches, or -1 when none
	/// does.
	/// </summary>
	private int PlayerIndexOf(int _playerId)
	{
		var players = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.AllDataToArray;
		for(int i = 0; i < players.Length; i++) {
			if(players[i].player_id == _playerId) {
				return i;
			}
		}
		return -1;
	}

	public void PointButtonManage()
	{
		// Adds 1000 per press and clamps to POINT_MAX_CNT: 9000 becomes 10000, which is clamped to
		// 9999; at 9999 a press does nothing.
		int num = 1000;
		
		if(mItemCnt < POINT_MAX_CNT) {
			UILabel label = mSendSet.transform.FindChild("NumLabel").GetComponent<UILabel>();
			mItemCnt += num;
			if(mItemCnt > POINT_MAX_CNT) {
				mItemCnt = POINT_MAX_CNT;
			}
			label.text = mItemCnt.ToString();
		}
	}

	// ボタンセット戻る
	public void OnBackButton()
	{
		mButtonSet.SetActive(true);
		mPresentButtonSet.SetActive(false);
		mSendSet.SetActive(false);
		mItemScrollView.SetActive(false);
		mBackButton.SetActive(false);
	}

	// シーン一覧リスト作成
	public void SceneListCreate()
	{
		// Each button's mId is its array index i, which OnSceneButton uses to index mSceneType.
		mMaxScene = mSceneName.Length;
		for(int i = 0; i < mMaxScene; i++)
		{
			GameObject list = Instantiate(mOriginButton) as GameObject;
			UILabel label = list.GetComponentInChildren<UILabel>();
			label.text = mSceneName[i];

			ButtonState state = list.GetComponent<ButtonState>();
			state.mId = i;
			state.mName = mSceneName[i];
			state.callbackSimple = OnSceneButton;
			list.name = state.mName + "Button";
			list.transform.parent = mSceneScrollView.transform;
			list.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			list.transform.localPosition = new Vector3(227.0f, 0.0f, 0.0f);
			list = null;
		}
		
		// The grid is added after the buttons are parented and lays them out in one vertical
		// column of 256 by 64 cells; the list starts hidden.
		mSceneScrollView.AddComponent<UIGrid>();
		UIGrid grid = mSceneScrollView.GetComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.sorting = UIGrid.Sorting.Vertical;
		grid.pivot = UIWidget.Pivot.TopLeft;
		grid.cellWidth = 256.0f;
		grid.cellHeight = 64.0f;
		mSceneScrollView.SetActive(false);
	}
	
	// アイテム一覧リスト作成
	public void ItemListCreate()
	{
		Debug.Log("Items.Count = " + DataBase.ManagerBase<DataBase.Items, DataBase.ItemData>.Count);
		if(DataBase.ManagerBase<DataBase.Items, DataBase.ItemData>.Count > 0) {
			// One button per item master entry: its mId is the item_id, and pressing it calls
			// OnItemListButton, which keeps that id as mItemId for the next send. Each button's
			// drag is bound to the item scroll view so the list can be scrolled.
			foreach(DataBase.ItemData data in DataBase.ManagerBase<DataBase.Items, DataBase.ItemData>.AllDataToArray) {
				GameObject list = Instantiate(mOriginButton) as GameObject;
				UIDragScrollView scroll = list.GetComponent<UIDragScrollView>();
				UILabel labelCnt = mMatchMenu.transform.FindChild("NumLabel").GetComponent<UILabel>();
				scroll.scrollView = mItemScrollView.GetComponent<UIScrollView>();

				UILabel label = list.GetComponentInChildren<UILabel>();
				label.text = data.name;
				ButtonState state = list.GetComponent<ButtonState>();
				state.mId = data.item_id;
				state.mName = label.text;
				state.callback = OnItemListButton;
				list.name = state.mName + "Button";
				list.transform.parent = mItemScrollView.transform;
				list.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				list.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				list = null;
			}
		}
		
		mItemScrollView.AddComponent<UIGrid>();
		UIGrid grid = mItemScrollView.GetComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.sorting = UIGrid.Sorting.Vertical;
		grid.pivot = UIWidget.Pivot.TopLeft;
		grid.cellWidth = 256.0f;
		grid.cellHeight = 64.0f;
		mItemScrollView.SetActive(false);
		mSendSet.SetActive(false);
	}
	
	// シーン一覧ボタン
	public void OnSceneButton(int _id)
	{
		Debug.Log("OnSceneButton");
		// Pressing the button for the scene already showing does nothing; otherwise it loads that
		// scene and closes the menu panels.
		if(Singleton<GameStateManager>.Instance.Scene != mSceneType[_id]) {
			Singleton<GameStateManager>.Instance.GotoScene(mSceneType[_id], false);
			mSceneScrollView.SetActive(false);
			mDrawSet.SetActive(false);		
		}
	}
	
	// アイテム一覧ボタン
	public void OnItemListButton(int _id, string _name)
	{
		UILabel label = mSendSet.transform.FindChild("Label").GetComponent<UILabel>();
		label.text = _name;
		mItemId = _id;
	}

	// アイテム付与のコールバック
	private bool AddItemCallBack(Message message)
	{
		UILabel label = mSendSet.transform.FindChild("NumLabel").GetComponent<UILabel>();
		// After an item grant, the counter and NumLabel go back to 0, so another send needs a new
		// count.
		mItemCnt = 0;
		label.text = mItemCnt.ToString();
		
		return true;
	}
	
	private bool AddPointCallBack(Message message)
	{
		Debug.Log("TeamPoint付与終了");
		// After a point grant, the user is fetched again so that GameStateManager and mUser hold
		// the new total.
		MessageUserGet message2 = new MessageUserGet(new Message.CallbackSuccess(UserGetCallBack));
		message2.Send();
		
		return true;
	}

	private bool AddPlayerCallBack(Message message)
	{
		Debug.Log("Player付与終了");
		
		return true;
	}
	
	// ユーザーデータ取得のコールバック
	private bool UserGetCallBack(Message message)
	{
		MessageUserGet res = (MessageUserGet)message;
		// The fetched user goes into GameStateManager's user and is also kept in mUser, which
		// SetUserData reads for the nickname.
		Singleton<GameStateManager>.Instance.User.UpdateData(res.User);
		
		if(res != null) {
			mUser = res.User;
		}
		
		Debug.Log("UserData取得終了");
		
		return true;
	}

	// ユーザーデータ更新
	public void SetUserData()
	{
		// Reads mUser, which Start fills once the game is running and UserGetCallBack refreshes.
		mNickName.text = "Nickname : " + mUser.nickname;
		mUserId.text = "UserId : " + NetworkManager.Instance.UserId;
		mUuid.text = "Uuid : " + NetworkManager.Instance.Uiid;
	}
	
	// デバッグシーン分けない処理
	public void OnClickControllSceneOnOff()
	{
		var flag = MatchScene.DebugControllSceneModeOnOff(true);
		mControllSceneOnOffLabel.text = flag ? "ON" : "OFF";
	}
}
