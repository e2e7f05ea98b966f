/*
 * Shows one saved team slot in a team list and lets the user save the current team into it, load
 * it back as the active team, or delete it, each behind a confirmation dialog. Init fills the
 * labels and button states from the slot's entry in GameStateManager.UserTeams, swapping the
 * slot's team into TeamUtility only long enough to read its members and power. OnLoad, OnSave and
 * OnDelete record the pressed button in m_eType before opening the dialog, and OnOk reads it to
 * pick the network request. The reply callbacks write the returned team list back to
 * GameStateManager and then redraw the slot with Init, or, for a load, notify the owner through
 * CallbackResetUpData.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

using System;

/*
 * チーム取得クラス
 * */
public class TeamDataAccess : MonoBehaviour
{
	/// <summary>
	/// Invoked after a load reply so the owning screen can rebuild itself; Init replaces it only
	/// when in_isReset is false, so internal redraws keep the original handler.
	/// </summary>
	public delegate void reSetupData();
		public reSetupData CallbackResetUpData = null;

	/// <summary>
	/// Which action the open dialog belongs to; OnOk switches on it, and None or NotData send no
	/// request.
	/// </summary>
	private enum ePushButtonType
	{
		None = 0,

		Load,

		Save,

		Delete,

		NotData,
	}

	[Header("チーム番号")]
	[SerializeField]
	private UILabel teamNumber;

	[Header("総合力")]
	[SerializeField]
	private UILabel TeamTotalPowerLabel;

	[Header("戦術")]
	[SerializeField]
	private UILabel TeamTacticsLabel;

	[Header("データ未設定時のラベル")]
	[SerializeField]
	private UILabel BlankLabel;

	[Header("Saveボタンのテキスト")]
	[SerializeField]
	private UILabel ButtonSaveLabel;
	[Header("ロードボタンのテキスト")]
	[SerializeField]
	private UILabel ButtonLoadLabel;

	[Header("削除ボタンのラベル")]
	[SerializeField]
	private UILabel ButtonDeleteLabel;

	[Header("Saveボタン")]
	[SerializeField]
	private UIButton SaveButton;

	[Header("ロードボタン")]
	[SerializeField]
	private UIButton LoadButton;

	[Header("削除ボタン")]
	[SerializeField]
	private UIButton DeleteButton;

	/// <summary>
	/// Team name field; Init gives it a per-slot saved key, so each slot keeps its own name.
	/// </summary>
	[SerializeField] private UIInput nameInput;

	private GameObject m_playerModel = null;

    /// <summary>
    /// One-based number that identifies this slot in UserTeams and in requests; -1 until Init runs.
    /// </summary>
    private int team_no = -1;

	/// <summary>
	/// Zero-based slot index passed to Init, used for the shown number, the saved name key and the
	/// delete message.
	/// </summary>
	private int teams_idx = 0;

	// 押したボタンを特定する用
	private ePushButtonType m_eType = ePushButtonType.None;

	// Load処理を判別するためのフラグ
	private bool m_isLoad = false;

	// init
	void OnDestroy()
	{
		Reset ();
	}

	/// <summary>
	/// Destroys the held model object, if any, and clears the reference, so a second call does
	/// nothing.
	/// </summary>
	public void Reset()
	{
		if(m_playerModel != null)
		{
			UnityEngine.Object.Destroy(m_playerModel);
			m_playerModel = null;
		}
	}

	/// <summary>
	/// Redraws the slot for index _slot_id. Redraws after a network reply pass in_isReset true with
	/// a null callback, which leaves CallbackResetUpData as it was.
	/// </summary>
	public void Init( reSetupData in_callBack , int _slot_id , bool in_isReset = false )
	{
		if( m_playerModel != null )
		{
			Reset();
		}

		if(!in_isReset)
		{
			if(CallbackResetUpData != null)
			{
				CallbackResetUpData = null;
			}
			CallbackResetUpData = in_callBack;
		}

		teams_idx = _slot_id;
        // Example: _slot_id 2 gives team_no 3 for lookups and requests, and the label text "02".
        team_no = _slot_id + 1;
        teamNumber.text = _slot_id.ToString("00");
		// エディットボックスのline_no
		nameInput.savedAs = "TEAMNAME_" + teams_idx;

		// 保険用にユーザーのユーザーチームを保存  
		var tempData = new Network.UserTeamData();
		// The active team is copied aside because the steps below make this slot's team current in
		// TeamUtility in order to measure it; the copy is restored at the end of Init.
		tempData.CopyFrom( TeamUtility._UserTeamData );

		Network.UserTeamData in_teamData = Singleton<GameStateManager>.Instance.UserTeams.Value.FirstOrDefault (n => n.team_no == team_no);
		if (in_teamData != null) 
		{
			Debug.Log ("<color=lime>this.teams_idx = "+teams_idx+"</color>");
			Debug.Log( in_teamData.ToString() );
            // TeamUtility's member and power helpers read its current team, so the slot's team is
            // made current here.
            TeamUtility.SetUserTeamData(in_teamData);
		}

		// The slot counts as filled only when it exists and every starting member id is positive;
		// a slot with any empty starter position is drawn as blank.
		bool in_isData = in_teamData != null && 0 == TeamUtility.GetTeamMemberArray(UserTeamCategory.StartingMember).Count(n=> n <= 0);
		if (in_isData) 
        {
			List<Network.UserPlayerData> data = new List<Network.UserPlayerData>(TeamUtility.SearchPlayerId(in_teamData, false, true));
			// Sorted with CompareByCondition, so data[0] is the member with the highest total
			// power.
			data.Sort (CompareByCondition);


			DataBase.PlayerData chara = DataBase.Players.Get (data [0].player_id);
			TeamTotalPowerLabel.gameObject.SetActive (true);
            // Because of the swap above, GetTeamTotalPower and _UserTeamData here describe the
            // slot's team, not the user's active one.
            TeamTotalPowerLabel.text = DataBase.TextResources.Change ("COMMON_TEAM TOTAL POWER") + " " + TeamUtility.GetTeamTotalPower ().ToString ();
			TeamTacticsLabel.text = DataBase.TextResources.Change ("COMMON_TACTICS") + " " + DataBase.TacticsNames.Change (TeamUtility._UserTeamData.tactics_id);
	
			nameInput.gameObject.SetActive (true);
            nameInput.LoadValue();

			// nameが未設定の場合、チーム名をセットする
			if( string.IsNullOrEmpty( nameInput.value ) )
			{
				// With no stored name for this slot, the default is the localized team text
				// followed by the zero-based slot index.
				nameInput.value = DataBase.TextResources.Change("COMMON_TEAM") + teams_idx;
			}
			nameInput.label.text = nameInput.value;


			// GameSceneが特定の場合以外は、ボタンを無断にし、色を暗くする
			bool isActive = 
				Singleton<GameStateManager>.Instance.PrevScene != GameScene.PlayByPlay && Singleton<GameStateManager>.Instance.PrevScene != GameScene.Match;

            // レイドバトル特別対応
            if(TeamUtility.IsRaidMatch == true && Singleton<GameStateManager>.Instance.Scene == GameScene.SpecialMatch)
            {
                isActive = true;
            }
						
	
			// Load is greyed out and disabled when the previous scene was PlayByPlay or Match,
			// unless this is a raid in SpecialMatch; Delete stays available for any filled slot.
			ButtonLoadLabel.color =  isActive ?	new Color (255f / 255f, 255f / 255f, 255f / 255f) 	: new Color (0.5f, 0.5f, 0.5f);
			ButtonDeleteLabel.color = new Color (255f / 255f, 255f / 255f, 255f / 255f) ;			
		
			LoadButton.isEnabled = isActive;
			DeleteButton.isEnabled = true;
			BlankLabel.gameObject.SetActive( false );
		}
		else 
        {
            // An empty slot saves an empty name, so after a later save into this slot Init shows
            // the default name again.
            nameInput.value = string.Empty;
            nameInput.SaveValue();
			TeamTotalPowerLabel.gameObject.SetActive (false);
			ButtonLoadLabel.color = new Color (0.5f, 0.5f, 0.5f);
 			ButtonDeleteLabel.color = new Color (0.5f, 0.5f, 0.5f);
			
            nameInput.gameObject.SetActive(false);
			LoadButton.isEnabled = false;
			DeleteButton.isEnabled = false;
			BlankLabel.gameObject.SetActive( true );
			BlankLabel.text = DataBase.TextResources.Change( "TEAM_DATA_BLANK" );
		}
		// Restores the team that was active before Init, whichever branch ran.
		TeamUtility.SetUserTeamData(tempData);
	}
		
	/// <summary>
	/// Comparison for List.Sort that puts the highest total power first: it returns b minus a, so
	/// with a at 120 and b at 150 the result is 30, which is positive, and b sorts ahead of a.
	/// </summary>
	public int CompareByCondition(Network.UserPlayerData in_a, Network.UserPlayerData in_b)
	{
		return ( TeamUtility.TotalPower(in_b) -  TeamUtility.TotalPower(in_a) );
	}

	// 処理はどのボタンを押しても同じだが、メッセージを変えるためにこうしている(正直この方法が良いかどーかも分からないけど)
	public void OnOk()
	{
		// Confirm handler for the dialog: it closes the dialog, then sends the request for the
		// button recorded in m_eType. Save and load use the same message type, so m_isLoad tells
		// CallbackTeamSaveUserTeam which reply it is handling.
		SimpleDialogManager.Instance.Exit();
		Network.UserTeamData userTeamData = new Network.UserTeamData();


		switch (m_eType)
		{
		case ePushButtonType.Save:
			m_isLoad = false;
			userTeamData.CopyFrom(TeamUtility._UserTeamData);
			// Stamps this slot's number so that the server stores the active team under this slot.
			userTeamData.team_no = team_no;
            var saveTeam = new Network.MessageTeamSaveUserTeam(CallbackTeamSaveUserTeam);
            saveTeam.UserTeam = new Network.UserTeamData();
            saveTeam.UserTeam.CopyFrom(userTeamData);
            saveTeam.Send();
			break;
		case ePushButtonType.Load:
			m_isLoad = true;
			userTeamData.CopyFrom(Singleton<GameStateManager>.Instance.UserTeams.Value.FirstOrDefault(n => n.team_no == team_no));
            TeamUtility.SetUserTeamData(userTeamData);
            var loadTeam = new Network.MessageTeamSaveUserTeam(CallbackTeamSaveUserTeam);
            loadTeam.UserTeam = new Network.UserTeamData();
            // Load first makes the slot's saved team current locally, then sends a copy numbered
            // 1, so the request stores the slot's contents as team number 1 rather than under this
            // slot.
            userTeamData.team_no = 1;
            loadTeam.UserTeam.CopyFrom(userTeamData);
            loadTeam.Send();
			break;
		case ePushButtonType.Delete:
			// Delete needs only the slot number; the reply carries the updated team list.
			new Network.MessageTeamDeleteUserTeam(CallbackDeleteUserTeam) { TeamNo = team_no }.Send();
			break;
		}
	}

	// 処理はどのボタンを押しても同じだが、メッセージを変えるためにこうしている(正直この方法が良いかどーかも分からないけど)
	public void OnCancel()
	{
		SimpleDialogManager.Instance.Exit();
	}


	// Loadボタン
	public void OnLoad()
	{
		Debug.Log ("<color=lime>OnLoad" + this.team_no + "</color>");
		// Each of the three button handlers only records the action and opens a two-button dialog;
		// nothing is sent until OnOk runs from the dialog's confirm button.
		m_eType = ePushButtonType.Load;
		SimpleDialogManager.Instance.PopUp (DialogParam.BUTTON_NUM.TWO, DataBase.TextResources.Change("TEAM_DATA_OPEN_MESSAGE"), this.OnOk, this.OnCancel);
		SimpleDialogManager.Instance.ChangeButtonText (DialogParam.BUTTON_TYPE.RIGHT, DataBase.TextResources.Change("TEAM_DATA_OPEN"));
		SimpleDialogManager.Instance.ChangeButtonText (DialogParam.BUTTON_TYPE.LEFT, DataBase.TextResources.Change("COMMON_BUTTON_CANCEL"));
	}

	// 保存ボタン
	public void OnSave()
	{
		Debug.Log ("<color=lime>OnSave" + this.team_no + "</color>");
		m_eType = ePushButtonType.Save;
		SimpleDialogManager.Instance.PopUp (DialogParam.BUTTON_NUM.TWO, DataBase.TextResources.Change("TEAM_DATA_SAVE_MESSAGE"), this.OnOk, this.OnCancel);
		SimpleDialogManager.Instance.ChangeButtonText (DialogParam.BUTTON_TYPE.RIGHT, DataBase.TextResources.Change("TEAM_DATA_SAVE"));
		SimpleDialogManager.Instance.ChangeButtonText (DialogParam.BUTTON_TYPE.LEFT, DataBase.TextResources.Change("COMMON_BUTTON_CANCEL"));
	}

	// 削除ボタン
	public void OnDelete()
	{
		Debug.Log ("<color=lime>OnDelete" + this.team_no + "</color>");

		m_eType = ePushButtonType.Delete;
		// The delete message is formatted with the zero-based slot index, the same number the slot
		// label shows.
		SimpleDialogManager.Instance.PopUp (DialogParam.BUTTON_NUM.TWO, string.Format(DataBase.TextResources.Change("TEAM_DATA_DELETE_MESSAGE"), teams_idx) , this.OnOk, this.OnCancel);
		SimpleDialogManager.Instance.ChangeButtonText (DialogParam.BUTTON_TYPE.LEFT, DataBase.TextResources.Change("COMMON_BUTTON_CANCEL"));
		SimpleDialogManager.Instance.ChangeButtonText (DialogParam.BUTTON_TYPE.RIGHT, DataBase.TextResources.Change("TEAM_DATA_DELETE"));
	}

	/// <summary>
	/// Reply handler shared by save and load. It replaces the stored team list with the one
	/// returned and makes this slot's team current. It then redraws the slot for a save, or runs
	/// the raid backup and notifies the owner for a load. It returns true in every case, including
	/// a null or mismatched message.
	/// </summary>
	public bool CallbackTeamSaveUserTeam(Network.Message in_msg)
	{
		if (in_msg != null) 
        {
            Network.MessageTeamSaveUserTeam messageSaveTeam = in_msg as Network.MessageTeamSaveUserTeam;
			if ( messageSaveTeam != null ) 
            {
                Singleton<GameStateManager>.Instance.UserTeams.UpdateData(messageSaveTeam.UserTeams);
				// 現在のデータも更新しておく
				TeamUtility.SetUserTeamData (Singleton<GameStateManager>.Instance.UserTeams.Value.FirstOrDefault (n => n.team_no == team_no) );

				if(m_isLoad == false){
					// Passing in_isReset as true keeps CallbackResetUpData unchanged.
					this.Init(null, teams_idx, true);
				} 
                else 
                {
					// レイドバトルのときは、BackUpデータを作る
					if ( TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.Raid && Singleton<GameStateManager>.Instance.Scene==GameScene.SpecialMatch)
					{
                        // Only in a raid match in SpecialMatch is the slot's fresh team also
                        // stored as the newest backup.
                        Singleton<GameStateManager>.Instance.BackupNewestTeamData(Singleton<GameStateManager>.Instance.UserTeams.Value.FirstOrDefault(n => n.team_no == team_no));
						Debug.LogWarning("Only Raid Team Slot Button");
					}


					if(CallbackResetUpData != null)
                    {
                        CallbackResetUpData();
                    }
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Delete reply: stores the returned team list and redraws the slot from it; returns true
	/// whether or not the message matched.
	/// </summary>
	public bool CallbackDeleteUserTeam(Network.Message in_msg)
	{
        if (in_msg != null) 
        {
            Network.MessageTeamDeleteUserTeam messageTeamDelete = in_msg as Network.MessageTeamDeleteUserTeam;
			if ( messageTeamDelete != null ) 
            {
                Singleton<GameStateManager>.Instance.UserTeams.UpdateData(messageTeamDelete.UserTeams);
				this.Init(null, teams_idx, true);
            }
		}

		return true;
	}

	// エンターの後呼び出し
	public void SubmitInputBox()
	{
        // Persists the edited name under this slot's saved key.
        nameInput.SaveValue();
	}

	/// <summary>
	/// （セーブ・ロード・削除）ボタンのON/OFFを設定
	/// </summary>
	/// <param name="onSave">セーブON</param>
	/// <param name="onLoad">ロードON</param>
	/// <param name="onDelete">削除ON</param>
	public void SetActiveButtons(bool onSave, bool onLoad, bool onDelete)
	{

		// Empty slots are skipped, so the disabled state Init gave them is never overridden here;
		// white labels mark enabled buttons and grey labels disabled ones.
		Network.UserTeamData _teamData = Singleton<GameStateManager>.Instance.UserTeams.Value.FirstOrDefault (n => n.team_no == team_no);

		if (_teamData == null)
		{
			return;
		}

		SaveButton.isEnabled = onSave;
		ButtonSaveLabel.color = onSave ? new Color(1f, 1f, 1f) : new Color(0.5f, 0.5f, 0.5f);

		LoadButton.isEnabled = onLoad;
		ButtonLoadLabel.color = onLoad ? new Color(1f, 1f, 1f) : new Color(0.5f, 0.5f, 0.5f);

		DeleteButton.isEnabled = onDelete;
		ButtonDeleteLabel.color = onDelete ? new Color(1f, 1f, 1f) : new Color(0.5f, 0.5f, 0.5f);
	}
}
