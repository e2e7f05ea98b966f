/*
 * Shows or hides the draft result screen as the draft scene changes state, and after a result
 * decides whether to offer an SNS share for one obtained player. StepChange turns on the result
 * root, the tap collider and the accent sprite for the two result states, and turns them off for
 * any other state while clearing the SNS flags. CheckSNS picks a candidate from the obtained
 * players and passes it to SetSNSData, which either opens the SNS link popup or just runs the
 * next-step callback. m_isSNSDraw stays set until StepChange leaves a result state, so the popup
 * opens at most once per result display.
 */
using System;
using System.Collections.Generic ;
using UnityEngine;


public class DraftResultGroup : MonoBehaviour 
{
	[HeaderAttribute("---アクティブ制御用")]
	[SerializeField]
	private GameObject ResultUIRootObj;

	[SerializeField]
	[HeaderAttribute("---UIRootの再セットアップ")]
	private UIRootScale ResultUIRootScale ;

	[SerializeField]
	[HeaderAttribute("リザルト時のポップアップ")]
	private DraftDialog ResultDraftDialog;

	[SerializeField]
	[HeaderAttribute("当たり判定用コライダー")]
	private BoxCollider ResultCollider;

	[SerializeField]
	[HeaderAttribute("画面左下にある光")]
	private UISprite AccentSprite;

	[SerializeField]
	[HeaderAttribute("画面タップ用のイベント")]
	private UIEventTrigger EventTrigger;

	/// <summary>
	/// Guards UIRootInit so that ResultUIRootScale.Setup runs only on the first call for this
	/// component instance.
	/// </summary>
	private bool m_isOneRun = false;
	
	/// <summary>
	/// Set when the SNS popup opens for the current result and cleared only by StepChange's
	/// non-result branch; while it is true, SetSNSData goes straight to the callback.
	/// </summary>
	private bool m_isSNSDraw = false;

	private bool m_isSNSClose = false;

	public Transform TsResultFront
	{
		// リザルトのUIRootを返します。
		get{ return ResultUIRootObj.transform; }
	}

	public bool IsActive 
	{
		// ダイアログのアクティブ状態を返します。
		get{ return ResultDraftDialog.Active; }
	}
	/// <summary>
	/// Write-only switch for the tap collider; StepChange turns it on for result states and off for
	/// all others.
	/// </summary>
	public bool IsBoxEnable
	{
		set{ ResultCollider.enabled = value; }
	}

	public UISprite _AccentSprite
	{
		// 画面左下の光を返します。
		get{ return AccentSprite; }
	}

	public List<EventDelegate> EventOnClick
	{
		get{ return EventTrigger.onClick ; }
	}

	public bool IsSNS
	{
		get{ return m_isSNSDraw; }
	}

	public bool IsSNSClose
	{
		get{ return m_isSNSClose; }
	}

	/// <summary>
	/// CheckSNS stores its callback here before any branching, so this holds the latest next-step
	/// callback even when no popup opens.
	/// </summary>
	public System.Action BackStepAction
	{
		set;
		get;
	}

	void Start()
	{
		// 親にあるUIPanelからサイズを取得し、当たり判定を広げる
		UIPanel tPanel = transform.GetComponentInParent<UIPanel>();
		if(tPanel != null)
		{
			// Sizes the collider to the parent panel's view so that a tap anywhere in the visible
			// area hits it, with a depth of 1. Without a parent UIPanel, the serialized size is
			// kept.
			ResultCollider.size = 
				new Vector3(tPanel.GetViewSize().x,tPanel.GetViewSize().y,1);
		}
	}
	
	void Update () 
	{

	}

	public void UIRootInit()
	{
		// 初回のみ行う処理
		if(!m_isOneRun)
		{
			m_isOneRun = true;
			ResultUIRootScale.Setup();
		}
	}

	/// <summary>
	/// Both DRAFT_Result and DRAFT_Multy_Result show the screen, but only DRAFT_Result hides the
	/// accent sprite. Every other state hides everything, shows the sprite again and resets the SNS
	/// flags for the next result.
	/// </summary>
	public void StepChange(DraftScene.eDraftState in_eDraftState)
	{
		// リザルト表示を制御
		switch(in_eDraftState)
		{
		case DraftScene.eDraftState.DRAFT_Result:
		case DraftScene.eDraftState.DRAFT_Multy_Result:
			{
                if(in_eDraftState == DraftScene.eDraftState.DRAFT_Result)
                {
                    _AccentSprite.gameObject.SetActive(false);  
                }
				IsBoxEnable = true;
				gameObject.SetActive(true);
				
				ResultUIRootObj.SetActive(true) ;
			}
			break ;
		default:
			{
                _AccentSprite.gameObject.SetActive(true);
				IsBoxEnable = false;
				gameObject.SetActive(false);
				
				ResultUIRootObj.SetActive(false) ;

				m_isSNSDraw = false ;

				m_isSNSClose = false ;
			}
			break ;
		}
	}

	public void CallDraftDialog(System.Action in_callback)
	{
		ResultDraftDialog.Open(in_callback);
	}

	public void CallCloseDialog(System.Action in_callback)
	{
		// Closes the dialog as if its right button were pressed, passing the callback through.
		ResultDraftDialog.Close(DraftDialog.DraftDialogButton.Right,in_callback);
	}

	/// <summary>
	/// Opens the share popup only for a player whose rarity value is 6 or more, and only once per
	/// result display. For a null player, a lower rarity, or a popup already shown, it invokes
	/// in_nextCallback at once, so the caller's flow continues on every path. When the popup opens,
	/// the callback goes to SNSLinkManager instead.
	/// </summary>
	private void SetSNSData(DataBase.PlayerData in_playerData,System.Action in_nextCallback)
	{
		if(in_playerData != null)
		{
			if(
				DataBase.ManagerBase<
					DataBase.Rarities,
					DataBase.RarityData>.
						Get(in_playerData.rarity_id).rarity >= 6 &&
				m_isSNSDraw == false &&
				m_isSNSClose == false)
			{
				m_isSNSDraw = true ;

				m_isSNSClose = false ;

				// レアリティの変換
				int id = DataBase.ManagerBase<
							DataBase.Rarities,
									DataBase.RarityData>.
										Get(in_playerData.rarity_id).rarity ;
				
				// The rarity number becomes part of a text key; for example, rarity 6 looks up
				// COMMON_PLAYER_RARITY_LV6, whose text fills both the popup and the feed message.
				string rarity = DataBase.TextDataManagerBase<
										DataBase.TextResources>.
											Change("COMMON_PLAYER_RARITY_LV" + 
											         id.ToString());

				// 選手名の変換
				string player = DataBase.PlayerNames.
									ChangeFromSamePlayerId(in_playerData.same_player_id);

				// ポップアップメッセージ
				string popupMessage = 
					String.Format( 
					              DataBase.
					              TextDataManagerBase<
									DataBase.TextResources>.
										Change("SNS_DRAFT_REALITY6_POP"),rarity,player);
				
				// フィードメッセージ
				string feedMessage = 
					String.Format( 
					              DataBase.
					              TextDataManagerBase<
									DataBase.TextResources>.
										Change("SNS_DRAFT_REALITY6_FEED")
					              ,GameStateManager.Instance.User.Value.nickname
					              ,rarity
					              ,player);

				SNSLinkManager.Instance.Open(
				                             popupMessage,
				                             feedMessage,
				                             Network.NetworkDefine.UrlOfficial,
				                             in_nextCallback);
			}
			else
			{
				in_nextCallback();
			}
		}
		else
		{
			in_nextCallback();
		}
	}

	/// <summary>
	/// With a single entry, that player goes to SetSNSData whatever its rarity. Otherwise, players
	/// with rarity 7 take priority over rarity 6, and one is drawn at random when several qualify;
	/// for example, rarities [6,7,7] pick one of the two 7s. An empty list, or one with neither
	/// rarity, passes null, so only the callback runs.
	/// </summary>
	public void CheckSNS(List<Network.LeveledPlayerData> in_getPlayerIndexList,System.Action in_nextCallback)
	{
		BackStepAction = in_nextCallback;

		// 一つだけの場合選出
		if(in_getPlayerIndexList.Count == 1)
		{
			DataBase.PlayerData playerData = 
						DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.
							Get(in_getPlayerIndexList[0].player_id);

			SetSNSData(playerData,in_nextCallback);
			return ;
		}

		List<DataBase.PlayerData> rarityList = new List<DataBase.PlayerData>();
		List<DataBase.PlayerData> manyList = new List<DataBase.PlayerData>();

		for(int i = 0;i < in_getPlayerIndexList.Count; i++)
		{
			DataBase.PlayerData playerData = 
						DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.
							Get(in_getPlayerIndexList[i].player_id);

			DataBase.RarityData rarityData = 
				DataBase.ManagerBase<DataBase.Rarities, DataBase.RarityData>.
						Get(playerData.rarity_id);
			
			if(rarityData.rarity == 6)
			{
				rarityList.Add(playerData);
			}
			else if(rarityData.rarity == 7)
			{
				manyList.Add(playerData);
			}
		}

		// ポジション全レアがいた場合
		if(manyList.Count > 0)
		{
			if(manyList.Count > 1)
			{
				// The int overload of Random.Range excludes its maximum, so rnd is always a valid
				// index from 0 to Count-1.
				int rnd = UnityEngine.Random.Range(0,manyList.Count);
				SetSNSData(manyList[rnd],in_nextCallback);
				return ;
			}

			SetSNSData(manyList[0],in_nextCallback);
			return ;
		}

		// レアリティ６用
		if(rarityList.Count > 0)
		{
			if(rarityList.Count > 1)
			{
				SetSNSData(rarityList[UnityEngine.Random.Range(0,rarityList.Count)],in_nextCallback);
				return ;
			}

			SetSNSData(rarityList[0],in_nextCallback);
			return ;
		}

		SetSNSData(null,in_nextCallback);
	}
}
