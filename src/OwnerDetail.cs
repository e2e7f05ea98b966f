/*
 * Shows a detail panel for another user. It fills labels from an OtherUserData record and the key
 * player's master data, sets up three buttons whose meaning depends on the friendship state, and
 * loads a 3D model of the key player. Init must run first: it stores the target user id, the
 * callback and the friendship state, and hooks the button handlers to the button tweens' onFinish.
 * Left and center clicks open a confirmation dialog that sends a friend message. On success,
 * InvokeMessageEnd is scheduled after a short delay; it shows a result dialog and then calls the
 * stored callback. The right button opens a greeting prefab whose close callback can schedule the
 * same result dialog, and Reset or OnDestroy destroys the model and the sub position icon list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using DataBase;

public class OwnerDetail : MonoBehaviour {

	/// <summary>
	/// Delay in seconds passed to Invoke before InvokeMessageEnd runs; it is used both after a
	/// friend message succeeds and after a greeting is sent.
	/// </summary>
	[Header("---メソッドの遅延タイム")]
	[SerializeField] private float InvokeMethodCallSpeed = 0.2f;

	/// <summary>
	/// CallbackEnd calls this with true unless the right (greeting) button was the last one pushed;
	/// greeting results never reach CallbackEnd, so the call follows left or center actions.
	/// </summary>
	public delegate void CalbackMessageEnd(bool in_isListUpdate = false);
	private CalbackMessageEnd m_callback;

	[Header("---ユーザー名")]
	[SerializeField] private UILabel OwnerName;
	[Header("---ユーザーレベル")]
	[SerializeField] private UILabel OwnerLevel;
	[Header("---ユーザーID")]
	[SerializeField] private UILabel OwnerId;
	[Header("---オリジナルチーム名")]
	[SerializeField] private UILabel TeamName;
	[Header("---メインポジションアイコン")]
	[SerializeField] private UISprite PositionIcon;
	/// <summary>
	/// Filled slot by slot from the four sub position ids in CreateSubPosition, so it must not hold
	/// more than four sprites.
	/// </summary>
	[SerializeField] private UISprite[] SubPositionArray;
	[Header("---サブポジションアイコン表示用のプレハブ")]
	[SerializeField] private GameObject SubPositionPrefab;
	[Header("---レアリティ")]
	[SerializeField] private UISprite Rarity;
	[Header("---リミットブレイク ランプ")]
	[SerializeField] private UISprite[] Breakthroughs;
	[Header("---選手名")]
	[SerializeField] private UILabel KeymanName;
	[Header("---選手レベル")]
	[SerializeField] private UILabel KeymanLevel;
	[Header("---総合力(使用するかは不明)")]
	[SerializeField] private UILabel TotalPower;
	[Header("---登場シーズン")]
	[SerializeField] private UILabel Season;
	[Header("---フレンド表示欄")]
	[SerializeField] private GameObject FriendGroup;
	[Header("---フレンド数(xx/50)")]
	[SerializeField] private UILabel Friends;

	[Header("---否定系のボタン(申請もここ)")]
	[SerializeField] private UIButton LeftButton;
	[SerializeField] private UISprite LeftSprite;
	[Header("---承認ボタン")]
	[SerializeField] private UIButton CenterButton;
	[SerializeField] private UISprite CenterSprite;
	[Header("---伝言ボタン")]
	[SerializeField] private UIButton RightButton;
	[SerializeField] private UISprite RightSprite;

	[Header("---否定系のボタン(申請もここ):ボタンアニメーション用")]
	[SerializeField] private TweenButtonCustom LeftCustomButton;
	[Header("---承認ボタン:ボタンアニメーション用")]
	[SerializeField] private TweenButtonCustom CenterCustomButton;
	[Header("---伝言ボタン:ボタンアニメーション用")]
	[SerializeField] private TweenButtonCustom RightCustomButton;

	[Header("---モデル配置用のオブジェクト")]
	[SerializeField] private GameObject PlayerModelPosition;
	[Header("---挨拶用プレハブ")]
	[SerializeField] private GameObject GreetingPatternPrefab;
	/// <summary>
	/// Created by OnRightClick and destroyed by the greeting controller's close callback.
	/// </summary>
	private GameObject GreetingPatternObject;
	[Header("---選手モデル表示用のカメラ")]
	[SerializeField] private Camera ModelViewCamera;
	[Header("---画面右上のフレンド数のアンカー処理用のWidget")]
	[SerializeField] private UIWidget FriendWiget;
	[Header("---UI系のアクティブ制御用親オブジェクト")]
	[SerializeField] private GameObject ActiveControl;

	[Header("---サブポジションが空っぽのときの表示アイテム")]
	[SerializeField] private UILabel NonData;

	/// <summary>プレイヤーモデル</summary>
	private GameObject m_playerModel;
	/// <summary>サブポジションアイコンのリスト</summary>
	private List<GameObject> m_subPositionIconList;

	/// <summary>ターゲットユーザー ID</summary>
	private int m_targetUserId;
	/// <summary>オーナー詳細の種類</summary>
	private FriendshipState m_eOwnerDetailType;
	/// <summary>オーナー詳細で押されたボタンの種類</summary>
	private EOwnerPushButtonType m_eOwnerPushButtonType;
	/// <summary>フレンド申請・解除のメッセージ種類</summary>
	private FriendScene.EFriendMessageType m_eFriendMessageType;

	/// <summary>キーマン</summary>
	private PlayerData m_Keyman;
	/// <summary>キーマンのレアリティ ID</summary>
	private int m_KeymanRarityId;
	/// <summary>オリジナルチーム ID</summary>
	private int m_originalTeamId;
	/// <summary>フレンド数</summary>
	private int m_friendCount;

	/// <summary>選手情報生成完了時コールバックデリゲート</summary>
	private System.Action ModelCreateEndFunc = null;

	/// <summary>
	/// Every frame the UI children are hidden while any grand menu is open and shown again when
	/// none is.
	/// </summary>
	void Update()
	{
		if(ActiveControl != null)
		{
			ActiveControl.SetActive( !Singleton<GrandMenuManager>.Instance.IsAnyMenuActive );
		}
	}

	void OnDestroy() {
		Kill();
	}
	
	/// <summary>
	/// Destroys the model and then runs Reset, which also tears down the sub position icon list.
	/// </summary>
	private void Kill() {
		if(m_playerModel != null) {
			Destroy( m_playerModel );
			m_playerModel = null;
		}
		Reset();
	}

	/// <summary>
	/// Public teardown. It destroys the model and, when the icon list exists, destroys its objects
	/// and sets the list to null; Init creates a new list, so Reset followed by Init works.
	/// </summary>
	public void Reset()
	{
		if( m_playerModel != null )
		{
			Destroy( m_playerModel );
			m_playerModel = null;
		}

		if( m_subPositionIconList != null )
		{
			SubPositionListDataClear();
		}
	}

	/// <summary>
	/// Setters only: each one sets the sprite name and then resizes the widget to that sprite's
	/// size in the atlas, so icons of different sizes keep their own dimensions; the name must
	/// exist in the atlas.
	/// </summary>
	private string LeftSpriteName
	{
		set {
			LeftSprite.spriteName = value;
			UISpriteData sd = LeftSprite.atlas.GetSprite( value );
			LeftSprite.SetDimensions( sd.width, sd.height );
		}
	}
	private string CenterSpriteName
	{
		set {
			CenterSprite.spriteName = value;
			UISpriteData sd = CenterSprite.atlas.GetSprite( value );
			CenterSprite.SetDimensions( sd.width, sd.height );
		}
	}
	private string RightSpriteName
	{
		set {
			RightSprite.spriteName = value;
			UISpriteData sd = RightSprite.atlas.GetSprite( value );
			RightSprite.SetDimensions( sd.width, sd.height );
		}
	}

	/// <summary>ターゲット ユーザー ID 取得</summary>
	public int TargetUserId { get { return m_targetUserId; } }
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="in_otherUserData">ユーザーデータ</param>
	/// <param name="in_callback">コールバックデリゲート</param>
	/// <param name="in_modelCreateEnd">選手情報生成完了時コールバックデリゲート</param>
	public void Init(OtherUserData in_otherUserData, CalbackMessageEnd in_callback, System.Action in_modelCreateEnd)
	{
		// レイヤーを親に合わせて変更する
		TeamUtility.ChangeLayersChildlen(this.gameObject, LayerMask.LayerToName(transform.parent.gameObject.layer));

		// アンカー処理
		UIRoot uiroot = FriendWiget.GetComponentInParent<UIRoot>();
		// Anchors the friend count widget to the UIRoot object, so it stays at the screen corner
		// wherever this panel is placed.
		UIRect rect = FriendWiget.GetComponent<UIRect>();
		rect.SetAnchor(uiroot.gameObject);
		
		// These stored values are read later by the click handlers, the result dialog and
		// CreatePlayer.
		m_callback = in_callback;
		ModelCreateEndFunc = in_modelCreateEnd;
		m_targetUserId = in_otherUserData.user_id;
		// The key player is looked up in master data by key_player_id; the code below dereferences
		// it without a check, so the id must exist.
		m_Keyman = ManagerBase<Players, PlayerData>.Get(in_otherUserData.key_player_id);
		m_KeymanRarityId = in_otherUserData.key_player_rarity_id;
		m_originalTeamId = in_otherUserData.original_team_id;
		
		//-----------
		// ユーザー情報パネル
		//-----------
		OwnerName.text = in_otherUserData.nickname;
		OwnerLevel.text = TextDataManagerBase<TextResources>.Change("COMMON_TEAM_LEVEL") + in_otherUserData.level.ToString();
		// D9 pads to nine digits, so user_id 12345 becomes "000012345" and is shown as
		// "000,012,345" after the user id label and a colon.
		string OwnerIDstr = string.Format("{0:D9}", in_otherUserData.user_id);
		OwnerId.text = string.Format("{0}{1}{2},{3},{4}", TextDataManagerBase<TextResources>.Change("COMMON_USER_ID"), ":", OwnerIDstr.Substring(0, 3), OwnerIDstr.Substring(3, 3), OwnerIDstr.Substring(6, 3));
		TeamName.text = TextDataManagerBase<OriginalTeamNames>.Change(in_otherUserData.original_team_id);
		// The list is created once and cleared on each Init; Reset sets it to null, so the next
		// Init builds it again.
		if( m_subPositionIconList == null )
		{
			m_subPositionIconList = new List<GameObject>();
		}
		m_subPositionIconList.Clear();
		PositionIcon.spriteName = PlayerDataUtility.GetPositionIconName(m_Keyman.position_id_main);
		CreateSubPosition(m_Keyman);
		
		//-----------
		// キーマン情報パネル
		//-----------
		// レアリティ
		RarityData kemanRarity = ManagerBase<Rarities, RarityData>.Get(m_KeymanRarityId);
		// The rarity sprite is 21 pixels wide per rarity point and 21 high, e.g. rarity 3 gives a
		// 63 by 21 widget.
		Rarity.SetDimensions( 21 * kemanRarity.rarity, 21);
		Rarity.color = PlayerDataUtility.GetPlayerRarityColor(m_Keyman.player_id);
		// リミットブレイク
		string LimitBreakSprite = ( 3 <= kemanRarity.breakthrough_step )
									? "light_03GOOD" : "light_05";
		
		// All lamps share one sprite: a breakthrough_step of 3 or more switches them to
		// "light_03GOOD". For example, step 2 shows two lamps with "light_05" and step 3 shows
		// three with "light_03GOOD".
		for( int i = 0; i < Breakthroughs.Length; i++ )
		{
			UISprite breakthrough = Breakthroughs[i];
			breakthrough.spriteName = LimitBreakSprite;
			breakthrough.gameObject.SetActive(i < kemanRarity.breakthrough_step);
		}
		// 選手名、Lv
		KeymanName.text = PlayerNames.ChangeFromSamePlayerId(m_Keyman.same_player_id);
		// Shows the level label text, then key_player_level, " / " and the rarity's max_level,
		// e.g. level 40 of 60.
		KeymanLevel.text =  TextDataManagerBase<TextResources>.Change("COMMON_LV") + ( (in_otherUserData == null) ? "1" : in_otherUserData.key_player_level.ToString() ) + " / " + kemanRarity.max_level;
		
		// 総合力
		UserPlayerData keymanPlayerData = new UserPlayerData();
		// A temporary record built only to compute the total power, from the key player's level,
		// id and rarity.
		keymanPlayerData.level = (in_otherUserData.key_player_level);
		keymanPlayerData.player_id = in_otherUserData.key_player_id;
		keymanPlayerData.rarity_id = m_KeymanRarityId;
		TotalPower.text = TextDataManagerBase<TextResources>.Change("COMMON_TOTAL_POWER") + " " + CalcTotalPower(keymanPlayerData);
		
		//登場シーズン
		Season.text = m_Keyman.season;

		
		//-----------
		// フレンドグループ
		//-----------
		m_friendCount = in_otherUserData.friend_count;
		// Shown as the friend label text followed by the count, "/", and max_friend_cnt of the
		// team level data for the viewed user's level, e.g. 12/30.
		Friends.text = TextDataManagerBase<TextResources>.Change("COMMON_FRIEND") + m_friendCount + "/" + ManagerBase<TeamLevels, TeamLevelData>.Get(in_otherUserData.level).max_friend_cnt;
		
		//-----------
		// ボタン
		//-----------
		EventDelegate.Add(LeftCustomButton.onFinish,  this.OnLeftClick);
		// The handlers run when the button tween finishes, not at the moment of the press.
		EventDelegate.Add(CenterCustomButton.onFinish,  this.OnCenterClick);
		EventDelegate.Add(RightCustomButton.onFinish,  this.OnRightClick);
		
		
		// The friendship state decides both the button labels set in ChangeButtonState and what
		// each click handler does.
		m_eOwnerDetailType = in_otherUserData.friendship_state;

		// All three buttons are shown before ChangeButtonState, which may hide the center one
		// again; the center button stays visible in Proposed and in the black list states.
		LeftButton.gameObject.SetActive(true);
		CenterButton.gameObject.SetActive(true);
		RightButton.gameObject.SetActive(true);
		ChangeButtonState(m_eOwnerDetailType);

		// When viewing one's own user, all buttons are hidden after ChangeButtonState, which
		// overrides the state set just above.
		if(NetworkManager.Instance.UserId == in_otherUserData.user_id)
		{
			LeftButton.gameObject.SetActive(false);
			CenterButton.gameObject.SetActive(false);
			RightButton.gameObject.SetActive(false);
		}
		// The uniform number is the jersey and the original team id goes where the team is checked
		// and generated.
		StartCoroutine(CreatePlayer(m_Keyman.player_id,
									m_Keyman.uniform_number,
									m_originalTeamId));
	}

	/// <summary>フレンド グループのY軸を調整</summary>
	public void AdjustFriendGroupY(float addY)
	{
		// GetComponentsInChildren returns FriendGroup itself and every active descendant, and each
		// local y is shifted. Nested objects therefore add up: with addY 10, a child moves 20 and
		// a grandchild 30 in the parent's space.
		if (FriendGroup != null)
		{
			Transform[] transformArray = FriendGroup.GetComponentsInChildren<Transform>();

			foreach (Transform t in transformArray)
			{
				var pos = t.localPosition;
				pos.y += addY;
				t.localPosition = pos;
			}
		}		
	}

	/// <summary>
	/// Sets the left button's label, color and icon from the state, and always gives the right
	/// button the greeting icon. The left button needs a child named "Icon" with a UISprite. The
	/// black list states only get the white color and the enabled icon.
	/// </summary>
	private void ChangeButtonState(FriendshipState in_eOwnerDetailType)
	{
		UILabel buttonText = LeftButton.GetComponentInChildren<UILabel>();
		UISprite buttonIcon = LeftButton.gameObject.transform.FindChild("Icon").GetComponent<UISprite>();
		buttonIcon.enabled = true;
		buttonText.color = Color.white;
		
		RightSpriteName = "icon_greet";

		switch (in_eOwnerDetailType)
		{
		case FriendshipState.Owner:
			// Gold label text for the invite action.
			buttonText.color = new Color(255/255.0f, 209/255.0f, 0/255.0f); // 金色
			buttonText.text = TextDataManagerBase<TextResources>.Change("FRIEND_BUTTON_COMMUNICATION_INVITE");
			LeftSpriteName = "icon_friend";
			CenterButton.gameObject.SetActive(false);
			break;
		case FriendshipState.Proposing:
			buttonText.text = TextDataManagerBase<TextResources>.Change("FRIEND_CONNECTION_CANCEL");
			LeftSpriteName = "icon_cross";
			CenterButton.gameObject.SetActive(false);
			break;
		case FriendshipState.Proposed:
			buttonText.text = TextDataManagerBase<TextResources>.Change("FRIEND_BUTTON_NEGATIVE");
			LeftSpriteName = "icon_cross";
			CenterButton.gameObject.SetActive(true);
			CenterSpriteName = "icon_check";
			break;
		case FriendshipState.Friends:
			buttonText.text = TextDataManagerBase<TextResources>.Change("FRIEND_BUTTON_DELETION");
			LeftSpriteName = "icon_cross";
			CenterButton.gameObject.SetActive(false);
			break;
		case FriendshipState.BlackList_Register:
		case FriendshipState.BlackList_Registered:
			// Nothing beyond the reset above is changed here, and the center button keeps the
			// active state Init gave it.
			break;
		}
	}

	// 申請・削除ボタンが押された時の処理
	public void OnLeftClick()
	{
		// Recorded before any dialog opens, so CallbackEnd reports the last pushed button even if
		// an earlier dialog was cancelled.
		m_eOwnerPushButtonType = EOwnerPushButtonType.Left;
		
		// Each confirm lambda sets m_eFriendMessageType before sending, so InvokeMessageEnd picks
		// the result text that matches the request; each cancel lambda only closes the dialog.
		switch (m_eOwnerDetailType)
		{
		case FriendshipState.Owner:
			SimpleDialogManager.Instance.PopUp
				(
					DialogParam.BUTTON_NUM.TWO,
					TextRecouceCheckKey.CheckTextResourcesKey("FRIEND_COMMUNICATION_INVITE_MESSAGE", "申請しますか？NoTextResource"),
					() => {
						SimpleDialogManager.Instance.Exit();
						
						m_eFriendMessageType = FriendScene.EFriendMessageType.UserIdPropose;
						MessageFriendPropose send = new MessageFriendPropose(CallbackMessageFriendSucess, CallbackMessageFriendError);
						send.TargetUserId = this.m_targetUserId;
						send.Send();
					},
					() => {
						SimpleDialogManager.Instance.Exit();
					}
				);
			// Called after PopUp to relabel the open dialog: left is cancel, right names the
			// action.
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_CANCEL") );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("FRIEND_BUTTON_COMMUNICATION_INVITE") );
			break;
		case FriendshipState.Proposing:
			SimpleDialogManager.Instance.PopUp
				(
					DialogParam.BUTTON_NUM.TWO,
					TextRecouceCheckKey.CheckTextResourcesKey("FRIEND_CONNECTION_CANCEL_MESSAGE", "申請を取り消しますか？ No TextResoource"),
					() => {
						m_eFriendMessageType = FriendScene.EFriendMessageType.WithDraw;
						SimpleDialogManager.Instance.Exit();
						
						MessageFriendWithDraw sendW = new MessageFriendWithDraw(CallbackMessageFriendSucess, CallbackMessageFriendError);
						sendW.TargetUserId = this.m_targetUserId;
						sendW.Send();
					},
					() => {
						SimpleDialogManager.Instance.Exit();
					}
				);
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_CANCEL") );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("FRIEND_CONNECTION_CANCEL") );
			break;
		case FriendshipState.Proposed:
			SimpleDialogManager.Instance.PopUp
				(
					DialogParam.BUTTON_NUM.TWO,
					TextDataManagerBase<TextResources>.Change("FRIEND_CONNECTION_NEGATIVE_MESSAGE"),
					() =>
					{
						m_eFriendMessageType = FriendScene.EFriendMessageType.Decline;
						SimpleDialogManager.Instance.Exit();
					
						MessageFriendDecline sendD = new MessageFriendDecline(CallbackMessageFriendSucess, CallbackMessageFriendError);
						sendD.TargetUserId = this.m_targetUserId;
						sendD.Send();
					},
					() => {
						SimpleDialogManager.Instance.Exit();
					}
				);
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_CANCEL") );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("FRIEND_BUTTON_NEGATIVE") );
			break;
		case FriendshipState.Friends:
			SimpleDialogManager.Instance.PopUp
				(
					DialogParam.BUTTON_NUM.TWO,
					TextRecouceCheckKey.CheckTextResourcesKey("FRIEND_CONNECTION_DELETION_MESSAGE", "フレンド削除してもよろしいですか？ No TextResoource"),
					() => {
						m_eFriendMessageType = FriendScene.EFriendMessageType.Cancel;
						SimpleDialogManager.Instance.Exit();
					
						MessageFriendCancel sendC = new MessageFriendCancel(CallbackMessageFriendSucess, CallbackMessageFriendError);
						sendC.TargetUserId = this.m_targetUserId;
						sendC.Send();
					},
					() => {
						SimpleDialogManager.Instance.Exit();
					}
				);
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_CANCEL") );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("FRIEND_BUTTON_DELETION") );
			break;
		// No dialog for the black list states.
		case FriendshipState.BlackList_Register:
		case FriendshipState.BlackList_Registered:
			break;
		}
	}

	// 承認ボタンがおされた時の処理
	public void OnCenterClick()
	{
		m_eOwnerPushButtonType = EOwnerPushButtonType.Center;
		
		// Only Proposed does anything; it is the only state in which ChangeButtonState shows this
		// button.
		switch (m_eOwnerDetailType)
		{
		case FriendshipState.Proposed:
			SimpleDialogManager.Instance.PopUp
				(
					DialogParam.BUTTON_NUM.TWO,
					TextDataManagerBase<TextResources>.Change("FRIEND_CONNECTION_ASSENT_MESSAGE"),
					() => {
						m_eFriendMessageType = FriendScene.EFriendMessageType.Accept;
						SimpleDialogManager.Instance.Exit();
					
						MessageFriendAccept sendA = new MessageFriendAccept(CallbackMessageFriendSucess, CallbackMessageFriendError);
						sendA.TargetUserId = this.m_targetUserId;
						sendA.Send();
					},
					() => {
						SimpleDialogManager.Instance.Exit();
					}
				);
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT, TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_CANCEL") );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT, TextDataManagerBase<TextResources>.Change("FRIEND_BUTTON_ASSENT") );
			break;
		}
	}

	// 伝言ボタンがおされた時の処理
	public void OnRightClick()
	{
		// No confirmation here: the greeting controller does the sending, and its callback reports
		// through in_isSend whether a greeting went out.
		m_eOwnerPushButtonType = EOwnerPushButtonType.Right;
		
		m_eFriendMessageType = FriendScene.EFriendMessageType.GreetingSend;
		// The greeting window is parented to this panel with unit scale and zero offset, and moved
		// to the "TagWindow" layer.
		GreetingPatternObject = Instantiate(GreetingPatternPrefab) as GameObject;
		GreetingPatternObject.transform.parent = this.transform;
		GreetingPatternObject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		GreetingPatternObject.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		TeamUtility.ChangeLayersChildlen( this.GreetingPatternObject, "TagWindow" );
		GreetingPatternObject.GetComponent<GreetingController>().Init(this.m_targetUserId, 
			( bool in_isSend ) => {
				// The null check keeps the callback from destroying an object that is already
				// gone.
				if( GreetingPatternObject != null )
				{
					Destroy( GreetingPatternObject );
					GreetingPatternObject = null;
				}
				// A result dialog is shown only when a greeting was actually sent; closing without
				// sending just removes the window.
				if( in_isSend )
				{
					Invoke("InvokeMessageEnd", InvokeMethodCallSpeed);
				}
			}
		);

	}

	/// <summary>メッセージ終了</summary>
	private void InvokeMessageEnd()
	{
		// An unlisted message type leaves the text empty.
		string messageText = string.Empty;

		switch (m_eFriendMessageType)
		{
			case FriendScene.EFriendMessageType.GreetingSend:
				messageText = TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_GREETING_MESSAGE_SEND_RESULT_MESSAGE", "挨拶を送信しました No TextResoource" );
				break;
			case FriendScene.EFriendMessageType.Accept:
				messageText = TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_ASSENT_RESULT_MESSAGE", "承認しました No TextResoource" );
				break;
			case FriendScene.EFriendMessageType.Cancel:
				messageText = TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_DELETION_RESULT_MESSAGE", "削除しました No TextResoource" );
				break;
			case FriendScene.EFriendMessageType.Decline:
				messageText = TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_NEGATIVE_RESULT_MESSAGE", "拒否しました No TextResoource" );
				break;
			case FriendScene.EFriendMessageType.UserIdPropose:
			case FriendScene.EFriendMessageType.TeamIdPropose:
				messageText = TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_COMMUNICATION_INVITE_RESULT_MESSAGE", "フレンド申請しました。 No TextResoource" );
				break;
			case FriendScene.EFriendMessageType.WithDraw:
				messageText = TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_CANCEL_RESULT_MESSAGE", "申請を取り消しました No TextResoource" );
				break;
		}
		// One-button result dialog. Closing it after a greeting only closes the dialog, while the
		// friend operations also call CallbackEnd.
		SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, messageText, () => {
			SimpleDialogManager.Instance.Exit();
			
			if( m_eFriendMessageType != FriendScene.EFriendMessageType.GreetingSend )
			{
				CallbackEnd();
			}
		}
		, null
		);
	}
	
	/// <summary>コールバック終了</summary>
	private void CallbackEnd()
	{
		if (m_callback != null)
		{
			// Passes true for left or center actions, e.g. after a friend deletion the owner's
			// in_isListUpdate is true.
			m_callback(m_eOwnerPushButtonType != EOwnerPushButtonType.Right);
		}
	}
	
	public enum EOwnerPushButtonType
	{
		Left,
		Center,
		Right,
	}

	/// <summary>サブポジション数値取得</summary>
	private int[] GetSubPositonNumber(PlayerData in_playerData)
	{
		// Always four entries, ordered sub1 to sub4, matching the slots in SubPositionArray.
		int[] positionNumber = new int[]{ in_playerData.position_id_sub1,
										  in_playerData.position_id_sub2,
										  in_playerData.position_id_sub3,
										  in_playerData.position_id_sub4};
		return positionNumber;
	}

	/// <summary>サブポジションを生成</summary>
	private void CreateSubPosition(PlayerData in_playerData)
	{
		// A sub position id of 0 marks an empty slot, which disables its sprite. For example, ids
		// {5,0,0,0} show one icon and give a presence count of 1.
		int[] numberList = GetSubPositonNumber(in_playerData);
		int presenceCount = 0;

		// Hidden first and shown again only if no slot has a position, so exactly one of the icons
		// or the empty label is visible.
		NonData.gameObject.SetActive(false);

		for( int i = 0;i < SubPositionArray.Length;i++ )
		{
			if(numberList[i] != 0)
			{
				presenceCount++;

				SubPositionArray[i].enabled = true;
				SubPositionArray[i].spriteName = PlayerDataUtility.GetPositionIconName(numberList[i]);
			}
			else
			{
				SubPositionArray[i].enabled = false;
			}
		}

		if(presenceCount == 0)
		{
			NonData.gameObject.SetActive(true);
		}
	}

	/// <summary>サブポジションIconのデータ破棄</summary>
	private void SubPositionListDataClear()
	{
		//オブジェクトの破棄
		for( int i = 0; i < m_subPositionIconList.Count;i++ )
		{
			// Entries already destroyed are skipped, and the list is then set to null so a later
			// Reset does not walk it again.
			if( m_subPositionIconList[i] != null )
			{
				GameObject.Destroy( m_subPositionIconList[i] );
				m_subPositionIconList[i] = null;
			}
		}
		//リストの破棄
		m_subPositionIconList.Clear();
		m_subPositionIconList.TrimExcess();
		m_subPositionIconList = null;
	}

	/// <summary>選手の生成</summary>
	private IEnumerator CreatePlayer(int in_playerId,
									 int in_jerseyNumber,
									 int in_originalTeamId)
	{
	
		// Waits for the model data check coroutine to finish before generating, so Generate runs
		// only after it completes.
		yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(in_playerId, in_originalTeamId));
						
		GameObject player = CT_ModelManager.Generate(in_playerId, in_originalTeamId,
													 in_jerseyNumber, true);
		player.transform.parent = PlayerModelPosition.transform;
		player.transform.localPosition = new Vector3(0,0,0);
		// A fixed pose for UI space: turned -160 degrees around Y and scaled by 200, with the
		// camera below placed at a matching fixed position and angle.
		player.transform.localEulerAngles = new Vector3(0,-160,0);
		player.transform.localScale = new Vector3( 200, 200, 200 );
		CT_ModelManager.AttachBallOnHand(player, true, 0.0f, -170.0f, 120.0f);

		// カメラ制御
		ModelViewCamera.transform.localPosition = new Vector3(85, 205, -539);
		ModelViewCamera.transform.localEulerAngles = new Vector3(3, -12, 0);

		// レイヤー変更
		TeamUtility.ChangeLayersChildlen(player, "FrontModel");

		// The first child of the generated model receives the "pose_01" animation.
		Transform ts = player.transform.GetChild(0);
		
		AnimationControll.ChangeAnim(ts.gameObject, "pose_01", float.NegativeInfinity, -1,
									 ANI_PLAY_MODE.PLAY);

		// 生成した選手情報を記憶
		m_playerModel = player;
		
		// 生成完了時コールバックデリゲートを呼ぶ
		ModelCreateEndFunc();
	}
	
	// 成功時
	public bool CallbackMessageFriendSucess(Message in_msg)
	{
		// Always returns true, and schedules the result dialog after the delay only when a message
		// object came back.
		if (in_msg != null)
		{
			Invoke("InvokeMessageEnd", InvokeMethodCallSpeed);
		}
		return true;
	}
	
	// 失敗時
	public bool CallbackMessageFriendError(Message in_msg, ErrorType in_errorType, StatusCode in_statusCode)
	{
		// Returns true only when the status code maps to a text and the error dialog was shown; a
		// null message or an unlisted code returns false without a dialog.
		if (in_msg != null)
		{
			string messageText = MessageErrorCheck(in_statusCode);
			
			if( !string.IsNullOrEmpty( messageText ) )
			{
				SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, messageText, () =>
				{
					SimpleDialogManager.Instance.Exit();
				},
				null
				);
				
				return true;
			}
		}
		return false;
	}

	private string MessageErrorCheck(StatusCode in_statusCode)
	{
		// Maps server status codes to user-facing text, with two pairs of codes sharing a text;
		// any other code gives an empty string, which makes the error callback return false.
		switch (in_statusCode)
		{
		case StatusCode.FRIENDSHIP_NOT_FOUND:
		case StatusCode.USER_NOT_FOUND:
			return TextDataManagerBase<TextResources>.Change("FRIEND_SEARCH_MESSAGE_USER_ID_UNKNOWN");
		case StatusCode.FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED:
		case StatusCode.FRIENDSHIP_PROPOSING_COUNT_MAX_EXCEEDED:
			return TextDataManagerBase<TextResources>.Change("FRIEND_MAX_MESSAGE_PLAYER");
		case StatusCode.TARGET_FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED:
			return TextDataManagerBase<TextResources>.Change("FRIEND_MAX_MESSAGE_GUEST");
		case StatusCode.TARGET_FRIENDSHIP_PROPOSED_COUNT_MAX_EXCEEDED:
			return TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_MAX_MESSAGE_ASSENT", "相手の承認待ちリストがいっぱいです No TextResoource" );
		case StatusCode.FRIENDSHIP_ALREADY_PROPOSING:
			return TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_EXECUTED_MESSAGE_INVITE", "既に申請済みです No TextResoource" );
		case StatusCode.FRIENDSHIP_ALREADY_PROPOSED:
			return TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_EXECUTED_MESSAGE_WAIT", "承認待ちリストに入っています No TextResoource" );
		case StatusCode.FRIENDSHIP_ALREADY_ACCEPTED:
			return TextRecouceCheckKey.CheckTextResourcesKey( "FRIEND_CONNECTION_EXECUTED_MESSAGE_FRIEND", "既にフレンドです No TextResoource" );
		}
		return string.Empty;
	}

	/// <summary>総合力</summary>
	private int CalcTotalPower(UserPlayerData in_userPlayerData)
	{
		// Delegates to TeamUtility.TotalPower; the result is appended to the total power label in
		// Init.
		return TeamUtility.TotalPower(in_userPlayerData);
	}
}
