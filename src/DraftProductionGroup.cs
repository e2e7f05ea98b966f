using System;
using System.Collections;
using UnityEngine;
using DraftProduction;

/// <summary>
/// Draft production screen: shown only in the DRAFT_Production step, it presents the drawn players
/// one by one (rarity navi, name) and then moves the scene on to the result, as the skip button
/// does.
/// </summary>
public class DraftProductionGroup : MonoBehaviour 
{
	[HeaderAttribute("---アクティブ制御用")]
	[SerializeField]
	private GameObject ProductionUIRootObj;

	[SerializeField]
	[HeaderAttribute("---UIRootの再セットアップ")]
	private UIRootScale ProductionUIRootScale;

	[SerializeField]
	[HeaderAttribute("---ﾅﾋﾞ画像")]
	private UISprite NaviSprite;

	[SerializeField]
	private UISprite NaviBackGroundSprite;

	[SerializeField]
	[HeaderAttribute("---「!」画像")]
	private UISprite ExclamationSprite;

	[SerializeField]
	private UISprite ExclamationBackGroundSprite;

	[SerializeField]
	[HeaderAttribute("---選手名")]
	private UILabel PlayerNameLabel;

	[SerializeField]
	[HeaderAttribute("---1人あたりの表示時間(秒)")]
	private float DisplayTime = 1.0f;

	/// <summary>
	/// Guards UIRootInit so ProductionUIRootScale.Setup runs once per instance lifetime.
	/// </summary>
	private bool m_isOneRun = false;

	private DraftScene m_scene;

	/// <summary>
	/// true while Initial is presenting players; a skip clears it.
	/// </summary>
	private bool m_isPlaying = false;

	public void UIRootInit()
	{
		// 初回のみ行う処理
		if(!m_isOneRun)
		{
			m_isOneRun = true;
			ProductionUIRootScale.Setup();
		}
	}

	public void StepChange(DraftScene.eDraftState in_eDraftState)
	{
		// 演出は DRAFT_Production の時だけ表示する
		bool isProduction = (in_eDraftState == DraftScene.eDraftState.DRAFT_Production);
		if(!isProduction)
		{
			m_isPlaying = false;
		}
		gameObject.SetActive(isProduction);
		ProductionUIRootObj.SetActive(isProduction);
	}

	/// <summary>
	/// 演出開始 : 引いた選手を順に見せ、終わったらリザルトへ進める
	/// </summary>
	public IEnumerator Initial(DraftScene in_scene, DataBase.PlayerData[] in_players, bool in_isChargePoint)
	{
		m_scene = in_scene;
		m_isPlaying = true;
		// The production is laid out for 16:9; the back step to the result resets the camera.
		m_scene.CameraSetAspect(true);

		for(int i = 0; i < in_players.Length && m_isPlaying; i++)
		{
			DataBase.PlayerData player = in_players[i];
			DataBase.RarityData rarity = DataBase.ManagerBase<DataBase.Rarities, DataBase.RarityData>.Get(player.rarity_id);

			// The paid (charge point) draft shows the "!" mark over the navi.
			SetRaritySprite(GetRaritySpriteSet(rarity.rarity), in_isChargePoint);
			PlayerNameLabel.text = DataBase.PlayerNames.ChangeFromSamePlayerId(player.same_player_id);

			float time = 0.0f;
			while(time < DisplayTime && m_isPlaying)
			{
				time += Time.deltaTime;
				yield return null;
			}
		}

		// A skip has already moved the scene on, so only a production that ran to its end does.
		// In the tutorial no draft was chosen: the navi explains the draw and leads on instead.
		if(m_isPlaying)
		{
			m_isPlaying = false;
			if(!Singleton<GameStateManager>.Instance.IsFinishTutorial)
			{
				Singleton<TutorialManager>.Instance.Initial(Tutorial.STATE.DRAFT);
				Singleton<TutorialManager>.Instance.ShowDraftTutorial();
			}
			else
			{
				m_scene.BackDraftStep();
			}
		}
	}

	/// <summary>
	/// 戻る(スキップ)時 : 演出を止めてから in_callback を呼ぶ
	/// </summary>
	public void OnBackStepFinish(Action in_callback)
	{
		m_isPlaying = false;
		if(in_callback != null)
		{
			in_callback();
		}
	}

	/// <summary>
	/// ﾚｱﾘﾃｨ別の使用画像 : 数字はﾚｱﾘﾃｨ(1～)
	/// </summary>
	private RaritySpriteSet GetRaritySpriteSet(int in_rarity)
	{
		return new RaritySpriteSet(string.Format("draft_navi_{0:D2}", in_rarity),
								   string.Format("draft_navi_bg_{0:D2}", in_rarity),
								   string.Format("draft_exclamation_{0:D2}", in_rarity),
								   string.Format("draft_exclamation_bg_{0:D2}", in_rarity));
	}

	private void SetRaritySprite(RaritySpriteSet in_set, bool in_isExclamation)
	{
		NaviSprite.spriteName = in_set.NaviSpriteName;
		NaviBackGroundSprite.spriteName = in_set.NaviBackGroundSpriteName;
		ExclamationSprite.spriteName = in_set.ExclamationSpriteName;
		ExclamationBackGroundSprite.spriteName = in_set.ExclamationBackGroundSpriteName;

		ExclamationSprite.gameObject.SetActive(in_isExclamation);
		ExclamationBackGroundSprite.gameObject.SetActive(in_isExclamation);
	}
}
