/*
 * Slides a compact status panel for one player in and out, and fills it with the player's play
 * style, a tactics-match highlight, skills, positions and stamina; it also lets the user spend a
 * stamina item on that player. Open records the player and back callback, starts the slide-in
 * tweens only when the panel is not already out, then calls UpdateData. OnClose and
 * OnCloseNonCallBack reset the selection and call EndedAnimationSetting to slide the panel back,
 * and mIsStartTween blocks Open while either slide runs. OnStaminaHeal opens the item popup,
 * OnClosePopup sends the recovery request, and its success callback refreshes this panel, the team
 * view and the matching member list row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataBase;
using Network;
using ItemData = Network.ItemData;

/// <summary>
/// おおまかな選手ステータスを表示するための処理をまとめたもの
/// </summary>
public class SimpleStatusGroup : MonoBehaviour {

	/** 得意なプレイスタイル */
	[SerializeField, Header("得意なプレイスタイル") ] private UILabel TacticsLabel;
	/** 戦術一致時のエフェクト用 */
	[SerializeField, Header("戦術一致時のエフェクト用") ] private UISprite[] TacticsBounsSprites;

	/** 選手のメインポジション */
	[SerializeField, Header("選手のメインポジション")] private UISprite MainPositionSprite;
	/** 選手のサブポジション */
	[SerializeField, Header("選手のサブポジション")] private UISprite[] SubPositionSprites;
	/** サブポジションが無い時のライン表示用 */
	[SerializeField, Header("サブポジションが無い時のライン表示用")] private UILabel EmptyLine;

	/** スタミナの現在値を表示する(画像で) */
	[SerializeField, Header("スタミナの現在値を表示する(画像で)")] private UISprite StaminaGuageSprite;
	/** スタミナの現在値を表示する(文字で) */
	[SerializeField, Header("スタミナの現在値を表示する(文字で)")] private UILabel StaminaLabel;

	/** 移動アニメーション */
	[SerializeField, Header("移動アニメーション")] private TweenPosition TwPos;
	/** 透過アニメーション */
	[SerializeField, Header("透過アニメーション")] private TweenAlpha TwAlpha;

	/** アイテム使用ポップアップオブジェクト */
	[SerializeField, Header("アイテム使用ポップアップオブジェクト")] private Popups.SelectItemToUse.Popup SelectItemPopup;

	/** スタミナ回復ボタン */
	[SerializeField, Header("スタミナ回復ボタン") ] private UIButton HealButton;

	/** スキルのタイトル */
	[SerializeField, Header("スキルのタイトル") ] private UILabel SkillTitle;
	/** 所持スキル */
	[SerializeField, Header("所持スキル") ] private UILabel[] SkillArray;

	// ポジション表示位置
	private readonly Vector3 START_POSITION = new Vector3(-300f, -170f, 0.0f);
	/// <summary>
	/// The panel slides vertically at x -300, from y -170 when hidden to y 90 when shown; both
	/// slide directions use these two points as from and to.
	/// </summary>
	private readonly Vector3 END_POSITION = new Vector3(-300f, 90f, 0.0f);

	/** 簡易詳細のBoxCollider */
	[SerializeField, Header("簡易詳細のBoxCollider") ] private BoxCollider AlphaBox;

	/** 透過アニメーション用 */
	[SerializeField, Header("透過アニメーション用") ] private TweenAlpha TwAlphaBox;

	/** 対象のシーンを入れる */
	private TeamScene m_teamScene;

	/** 戻るボタンのコールバック格納 */
	private Action m_backAction;

	/** 表示が終わっているか */
	private bool m_isFinish;

	/** 表示している選手のID */
	private int m_selectUserPlayerId;

	/** 開いているかどうか */
	private bool m_isOpen;

	/** tweenが起動中 */
	private bool mIsStartTween;

	#region プロパティ

	/// <summary>
	/// Lets callers tell whether the item selection popup is currently in front of this panel.
	/// </summary>
	public bool IsSelectItemOpen
	{
		get
		{
			return SelectItemPopup.IsOpened;
		}
	}

	public bool IsOpen
	{
		get
		{
			return m_isOpen;
		}
	}

	/// <summary>
	/// True from the start of a slide tween until its onFinished handler runs.
	/// </summary>
	public bool IsStartTween	{	get { return mIsStartTween; }	}

	#endregion

	public void Open(int in_userPlayerId, bool in_isUser, Action in_backAction)
	{
		if (m_teamScene == null) {
			// Looked up lazily on the object named "SceneState"; OnStaminaHeal and the recovery
			// callbacks rely on m_teamScene being set by an earlier Open.
			m_teamScene = GameObject.Find("SceneState").GetComponent<TeamScene>();
		}

		// While a slide is running the call is ignored completely, so the selection and back
		// callback are not replaced mid-animation.
		if (mIsStartTween) return;

		// 同じものを解除で終了
		if (m_selectUserPlayerId == in_userPlayerId)
		{
			// Tapping the player already shown closes the panel; because closing sets the id to
			// -1, a later Open with the same id opens it again.
			this.OnClose();
			return;
		}

		m_selectUserPlayerId = in_userPlayerId;
		m_backAction = in_backAction;

		// ある程度短めに処理
		if (!m_isFinish)
		{
			// When the panel is already out (m_isFinish true), only the contents are refreshed and
			// no tween is started.
			mIsStartTween = true;

			// Begin returns the tween component, which is stored back in the field; from is set
			// explicitly so the slide always starts at START_POSITION, whatever the current
			// position is.
			this.TwPos = TweenPosition.Begin(this.TwPos.gameObject, 0.35f, this.END_POSITION);
			this.TwPos.from = this.START_POSITION;
			this.TwPos.to = this.END_POSITION;

			// 透過を元に戻す
			this.TwAlpha = TweenAlpha.Begin(this.TwAlpha.gameObject, 0.35f, 1.0f);
			this.TwAlpha.from = 0.0f;
			this.TwAlpha.to = 1.0f;

			this.TwAlphaBox = TweenAlpha.Begin(this.TwAlphaBox.gameObject, 0.35f, 1.0f);
			this.TwAlphaBox.from = 0.0f;
			this.TwAlphaBox.to = 1.0f;

			// The final true adds the handler as one-shot, so it is removed after firing and
			// repeated opens do not stack handlers.
			EventDelegate.Add(this.TwPos.onFinished, () =>
				{
					this.m_isFinish = true;
					// The collider is enabled only once the panel is fully out, and it is disabled
					// again when the slide-out ends.
					this.AlphaBox.enabled = true;
					mIsStartTween = false;
				}, true);
		}

		// Set even when no tween ran, so a refresh of an already open panel still counts as open.
		this.m_isOpen = true;

		this.UpdateData(in_isUser);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void UpdateData(bool in_isUser)
	{
		// Loads the user's or the opponent's player by the selected id and makes it current in
		// TeamUtility before the master-data lookups that follow.
		Network.UserPlayerData	userPlayerData	=	TeamUtility.GetUserPlayerData(m_selectUserPlayerId, in_isUser);
		TeamUtility.SetUserPlayerData (userPlayerData);

		PlayerData playerData = Players.Get(userPlayerData.player_id);
		RarityData rarityData = Rarities.Get(playerData.rarity_id);

		// For opponents a generic tactics text replaces the player type name.
		this.TacticsLabel.text = TextResources.Change("COMMON_PLAY_STYLE") + ":" + (in_isUser ? PlayerTypeNames.Change(playerData.player_type_id) : TextResources.Change("TEAM_OPPONENT_TACTICS"));


		// 戦術との一致があればエフェクトをつける
		if ((playerData.player_type_id == TeamUtility._UserTeamData.tactics_id) || (playerData.player_type_id == 6))
		{
			// Highlighted in red when the player type equals the user team's tactics id or equals
			// 6; otherwise every highlight sprite is hidden.
			for(int i = 0; i < this.TacticsBounsSprites.Length; i++)
			{
				this.TacticsBounsSprites[i].enabled = true;
				this.TacticsBounsSprites[i].color = Color.red;
			}
		} else
		{
			for(int i = 0; i < this.TacticsBounsSprites.Length; i++)
			{
				this.TacticsBounsSprites[i].enabled = false;
			}
		}

		// 所持スキルの取得		
		this.SkillTitle.text = TextResources.Change("COMMON_PERSONAL_SKILL") + " : ";

		if(userPlayerData != null)
		{
			// A skill id of 0 means an empty slot and shows the no-data text; SkillArray must hold
			// at least three labels.
			this.SkillArray[0].text = (userPlayerData.skill_id1 != 0) ? SkillNames.Change(userPlayerData.skill_id1) : TextResources.Change("COMMON_NO_DATA");
			this.SkillArray[1].text = (userPlayerData.skill_id2 != 0) ? SkillNames.Change(userPlayerData.skill_id2) : TextResources.Change("COMMON_NO_DATA");
			this.SkillArray[2].text = (userPlayerData.skill_id3 != 0) ? SkillNames.Change(userPlayerData.skill_id3) : TextResources.Change("COMMON_NO_DATA");
		}
		this.MainPositionSprite.spriteName = PlayerDataUtility.GetPositionIconName(playerData.position_id_main);

		// Counts how many sub positions are actually shown.
		int l = 0;
		var subPositionIds = PlayerDataUtility.GetSubpositionIdsArray(playerData);

		// subPositionIds is indexed per sprite, so it must be at least as long as
		// SubPositionSprites.
		for(int i = 0; i < this.SubPositionSprites.Length; i++)
		{
			if(subPositionIds[i] != PositionId.None)
			{
				l++;

				this.SubPositionSprites[i].enabled = true;
				this.SubPositionSprites[i].spriteName = PlayerDataUtility.GetPositionIconName((int)subPositionIds[i]);
			} else
			{
				this.SubPositionSprites[i].enabled = false;
			}
		}

		// The line is hidden first and shown only when no sub position is set, for example when
		// every id is None and l stays 0.
		this.EmptyLine.gameObject.SetActive(false);

		if(l == 0)	
		{
			this.EmptyLine.gameObject.SetActive(true);
		}

		TeamUtility.SetSatminaComparatively(this.StaminaGuageSprite);
		// Current stamina is the stamina parameter minus tiredness: a maximum of 80 with tiredness
		// 30 gives the label "50/80", with 50 coloured.
		int		statusStamina		=	PlayerDataUtility.GetOneParam(userPlayerData, ParamType.Stamina, false);
		int		stamina				=	statusStamina - userPlayerData.tiredness;
		StaminaLabel.text = "[ffce00]" + stamina + "[-]/" + statusStamina;

        // The heal button is hidden in normal edit mode; otherwise it shows only for the user's
        // own player after the PlayOff scene, and it is disabled when stamina is already full.
        if ( TeamUtility.IsNormalEdit ){
            this.HealButton.gameObject.SetActive( false );
        } else {
            if ( ( in_isUser == true ) && ( Singleton<GameStateManager>.Instance.PrevScene == GameScene.PlayOff ) ){
                this.HealButton.gameObject.SetActive( true );
                this.HealButton.isEnabled = !( stamina == statusStamina );
            } else {
                this.HealButton.gameObject.SetActive( false );
            }
        }
	}

	/// <summary>
	/// 閉じるボタン押下
	/// </summary>
	public void OnClose()
	{
		// The selection is cleared before the open check, so even a closed panel forgets its
		// player.
		this.m_selectUserPlayerId = -1;

		if (!m_isOpen)	return;

		if (m_backAction != null)
		{
			// The back callback runs before the slide-out starts.
			m_backAction();
		}

		EndedAnimationSetting();
	}
	/// <summary>
	/// Same as OnClose, except the back callback runs only when in_isCallFunction is true.
	/// </summary>
	public void OnCloseNonCallBack(bool in_isCallFunction)
	{
		this.m_selectUserPlayerId = -1;

		if (!m_isOpen)	return;

		if (m_backAction != null && in_isCallFunction)
		{
			m_backAction();
		}

		EndedAnimationSetting();
	}

	private void EndedAnimationSetting()
	{
		this.m_isOpen = false;
		// Blocks Open until the slide-out finishes; the finish handler clears m_isFinish so the
		// next Open slides the panel in again.
		this.mIsStartTween = true;

		this.TwPos = TweenPosition.Begin(this.TwPos.gameObject, 0.35f, this.START_POSITION);
		this.TwPos.from = this.END_POSITION;
		this.TwPos.to = this.START_POSITION;

		this.TwAlpha = TweenAlpha.Begin(this.TwAlpha.gameObject, 0.35f, 0.0f);
		this.TwAlpha.from = 1.0f;
		this.TwAlpha.to = 0.0f;

		this.TwAlphaBox = TweenAlpha.Begin(this.TwAlphaBox.gameObject, 0.35f, 0.0f);
		this.TwAlphaBox.from = 1.0f;
		this.TwAlphaBox.to = 0.0f;

		EventDelegate.Add(this.TwPos.onFinished, () =>
			{
				this.m_isFinish = false;
				mIsStartTween = false;
				this.AlphaBox.enabled = false;
			});
	}

	/// <summary>
	/// スタミナ回復ボタンを押した時の処理
	/// </summary>
	public void OnStaminaHeal()
	{
		// Collects the user's items with the stamina-increase effect, sorted ascending in the
		// default order.
		List<ItemData> userItemList = Singleton<GameStateManager>.Instance.UserItemStacks.Value;
		ItemData[] items = ItemUtility.SortByDefault(ItemUtility.ExtractByEffectId( userItemList, ItemEffectId.IncreaseStamina ), SortOrder.Ascending );
		if ( items.Length > 0 ){
            // The sub-window flag stays true while the popup is open; OnClosePopup and
            // OnClosePopupCancel both reset it, and OnClosePopup is subscribed to the popup's
            // close event here.
            m_teamScene.TeamBase.IsSubWindowDraw = true;

			// アイテムを渡す
			this.SelectItemPopup.SetupItems( items );

			// ポップアップを開く
            this.SelectItemPopup.Open();

            this.SelectItemPopup.MessageText = TextRecouceCheckKey.CheckTextResourcesKey( "ITEM_STAMINA_USE_MESSAGE", "選手のスタミナを回復しますか？ No TextResoource" );

			// ポップアップの処理を上書き
            this.SelectItemPopup.OnClose += OnClosePopup;
		} else {
			// With no matching item, a one-button dialog is shown that only closes itself.
			SimpleDialogManager.Instance.PopUp(
				DialogParam.BUTTON_NUM.ONE,
				TextRecouceCheckKey.CheckTextResourcesKey( "ITEM_NOTHING_MESSAGE", "該当するアイテムはありません" ),
				delegate(){
					SimpleDialogManager.Instance.Exit();},
				null
			);
		}
	}


	/// <summary>
	/// アイテム使用ポップアップで選ばれたものを確定するか
	/// </summary>
	/// <param name="isPositive"></param>
	public void OnClosePopup(bool isPositive)
	{
		// Unsubscribes first so the next OnStaminaHeal does not leave two handlers attached.
		Debug.Log( "<color=lime>PopupClose " + isPositive + "</color>" );
		// 確定処理がはいったら
		this.SelectItemPopup.OnClose -= OnClosePopup;
		m_teamScene.TeamBase.IsSubWindowDraw = false;

		// Sends only on confirmation; the request carries the current championship schedule, the
		// selected player and the chosen item, with success and error callbacks.
		if (isPositive)
		{
			// 回復処理の送信先の設定
            MessagePlayerRecoveryTiredness msg = new MessagePlayerRecoveryTiredness(CallbackMessagePlayerRecoveryTiredness, this.CallbackMessagePlayerRecoveryTirednessError);

			// 初期化
            msg.ChampionshipScheduleId = Singleton<GameStateManager>.Instance.CurrentPhase.championship_schedule_id;
            msg.UserPlayerId = this.m_selectUserPlayerId;
            msg.ItemId = this.SelectItemPopup.SelectedItem.item_id;

            // 送信
            msg.Send();
		}
	}
	/// <summary>
	/// アイテム使用ポップアップをキャンセルするか
	/// </summary>
	public void OnClosePopupCancel()
	{
		// Cancel path: detaches the handler and clears the flag, then closes the popup without
		// sending anything.
		this.SelectItemPopup.OnClose -= OnClosePopup;
		m_teamScene.TeamBase.IsSubWindowDraw = false;

		this.SelectItemPopup.Close();
	}


	/// <summary>
	/// スタミナ回復送信時の処理
	/// </summary>
	/// <param name="in_msg"></param>
	public bool CallbackMessagePlayerRecoveryTiredness(Message in_msg)
	{
		// If the message is not a recovery message nothing is updated, but true is still returned.
		MessagePlayerRecoveryTiredness msg = in_msg as MessagePlayerRecoveryTiredness;

		// チーム選手データ情報
		GameStateManager instance = Singleton<GameStateManager>.Instance;
		Network.UserPlayerData userPlayerData = new Network.UserPlayerData();

		if(msg != null)
		{
			// Copies the server's player data and merges it into both the global player list and
			// TeamUtility's array.
			userPlayerData.CopyFrom(msg.UserPlayer);

			// サーバー側のデータを更新
			PlayerDataUtility.UpdateToList(userPlayerData, instance.UserPlayers.Value);
			PlayerDataUtility.UpdateToList(userPlayerData, TeamUtility._UserPlayerDataArray);

			// アイテムの数を更新
			List<ItemData>	instanceStackList	=	new List<ItemData>(instance.UserItemStacks.Value);
			// Item stacks are updated on a copy and written back only when UpdateToList reports a
			// change.
			if (ItemUtility.UpdateToList(msg.UserItemStack, instanceStackList)){
                    instance.UserItemStacks.UpdateData(instanceStackList);
			}

			// 表示データを更新
			this.UpdateData(true);

			//　tapIDが0の時はベンチメンバーなので回す
			int					id			=	msg.UserPlayer.user_player_id;
			// Stays None unless the id is found, first among the STARTING_MEMBER_MAX starting
			// slots, then among the remaining slots up to ALL_MEMBER_MAX (bench).
			UserTeamCategory	tapID		=		UserTeamCategory.None;
			var					userTeam	=		TeamUtility.GetTeamMemberArray(TeamUtility._UserTeamData, UserTeamCategory.All);

			for (int c = 0; c < (int)PositionId.STARTING_MEMBER_MAX; ++c) {
				int	playerID	=	userTeam[c];
				if(playerID == id)
				{
					tapID = UserTeamCategory.StartingMember;
					break;
				}
			}
			if (tapID == UserTeamCategory.None) {
				for (int c = (int)PositionId.STARTING_MEMBER_MAX; c < (int)PositionId.ALL_MEMBER_MAX; ++c) {
					int	playerID	=	userTeam[c];
					if(playerID == id)
					{
						tapID = UserTeamCategory.BenchMember;
						break;
					}
				}
			}
			// 回復したやつがベンチにいる場合リストの更新だけする。アニメーションを入れるとスキルを崩してしまう
			if((m_teamScene.TeamBase.IsStartingMember && tapID == UserTeamCategory.StartingMember) || (!m_teamScene.TeamBase.IsStartingMember && tapID == UserTeamCategory.BenchMember)){
				// The team view is refreshed and animated only when the player belongs to the
				// group (starting or bench) currently shown.
				m_teamScene.TeamBase.OnceDataUpdate(id);
				m_teamScene.TeamBase.TeamPlayerSetting.AnimationChangeOnec(id, true);
			}


			// 一致するリストのスタミナだけ変更する
			foreach(Transform listTransform in m_teamScene.MemberList.ItemPool)
			{
				// Updates stamina on the first member list row whose id matches, then stops.
				MemberListItem listItem = listTransform.GetComponent<MemberListItem>();
				if((listItem != null) && (id == listItem.UserPlayerID))
				{
					listItem.StaminaUpdate();
					break;
				}
			}
		}

		return true;
	}

	public bool	CallbackMessagePlayerRecoveryTirednessError( Network.Message in_msg, ErrorType in_eError, Network.StatusCode in_statusCode ){
        // Only this status code is handled, with a one-button dialog and a true result; any other
        // code returns false.
        if ( in_statusCode == Network.StatusCode.PLAYTER_TIREDNESS_NOT_RECOVERY ){
			SimpleDialogManager.Instance.PopUp(
				DialogParam.BUTTON_NUM.ONE,
                TextRecouceCheckKey.CheckTextResourcesKey( "ITEM_ERROR_MESSAGE_PARAMETER_MAX", "回復する必要はありません No TextResource" ),
				delegate(){
					SimpleDialogManager.Instance.Exit();
                    },
				null);
			return true;
        }
        return false;
	}
}
