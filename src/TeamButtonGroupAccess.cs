/*
 * Drives the team screen header: the user/opponent switch label, the tactics label and buttons,
 * the title colour, and the team's total power with an animated change. During the tutorial Start
 * disables and greys most of the buttons. SetTotalData keeps the last user power in
 * m_prevTotalPower, so a later call can show the difference: it slides and fades an effect label
 * and counts the shown number toward the new value through OnChange.
 */
using UnityEngine;


using DataBase;
using Network;

/// <summary>
/// チームボタン処理全般アクセス用
/// </summary>
public class TeamButtonGroupAccess : MonoBehaviour
{
	/** 自分、対戦相手入れ替え表示用ラベル */
	[SerializeField, Header("自分、対戦相手入れ替え表示用ラベル") ] private UILabel TeamChangeButtonLabel;
	/** 現在設定している戦術 */
	[SerializeField, Header("現在設定している戦術") ] private UILabel SelectTacticsLabel;
	/** 自チーム [青], 相手チーム[赤]に変更する */
	[SerializeField, Header("自チーム [青], 相手チーム[赤]に変更する") ] private UISprite TitleSprite;
	/** 総合力 */
	[SerializeField, Header("総合力") ] private UILabel TeamPower;
	/** コスト(現在未使用) */
	[SerializeField, Header("コスト(現在未使用)") ] private UILabel TeamCost;


	/** 自分、対戦相手入れ替えボタンのオブジェクト */
	[SerializeField, Header("自分、対戦相手入れ替えボタンのオブジェクト") ] private GameObject TeamChangeButtonObj;

	/** 戦術変更ボタン */
	[SerializeField, Header("戦術変更ボタン") ] private UIButton TacticsButton;

	/** セーブロードボタン */
	[SerializeField, Header("セーブロードボタン") ] private UIButton TeamSaveLoadButon;

	/** ヘルプボタン */
	[SerializeField, Header("ヘルプボタン") ] private UIButton HelpButton;

	/** 自分、対戦相手入れ替えボタン */
	[SerializeField, Header("自分、対戦相手入れ替えボタン") ] private UIButton TeamChangeButton;
	
	/** オールスキップボタン */
	[SerializeField, Header("オールスキップボタン") ] private UIButton AllSkilButton;


	/** 総合力増減演出用 */
	[SerializeField, Header("総合力増減演出用") ] private ParameterCountup TotalTeamPowerCount;

	/** 実際のエフェクト用ラベル */
	[SerializeField, Header("実際のエフェクト用ラベル") ] private UILabel TotalParamEffectLabel;


	/** 透過アニメーション */
	[SerializeField, Header("透過アニメーション") ] private TweenAlpha TwAlpha;

	/** 移動アニメーション */
	[SerializeField, Header("移動アニメーション") ] private TweenPosition TwPos;


	/** 前Formation値 */
	private int m_prevTotalPower;

	/// <summary>
	/// 自陣、敵陣入れ替えボタンアクセス
	/// </summary>
	public bool TeamChangeButtonActive
	{
		set
		{
			this.TeamChangeButtonObj.SetActive(value);
		}
	}
	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
		// どうぐ箱の選択を誘導
		if(!Singleton<GameStateManager>.Instance.IsFinishTutorial)
		{
			// どうぐ箱上のボタンを非アクティブ
			System.Collections.Generic.List<UIButton> buttonList = new System.Collections.Generic.List<UIButton>();
			buttonList.Add(this.TacticsButton);
			buttonList.Add(this.TeamSaveLoadButon);
			buttonList.Add(this.HelpButton);
			buttonList.Add(this.TeamChangeButton);
			buttonList.Add(this.AllSkilButton);
			foreach(UIButton button in buttonList)
			{
				// In the tutorial the tactics button stays usable when CurrentQuaterNumber is 0;
				// it is matched by its GameObject name "TacticsButton", so renaming that object
				// changes this.
				if(Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 0 && button.name == "TacticsButton")	continue;

				button.isEnabled = false;
				foreach(UIWidget uiWidget in button.GetComponentsInChildren<UIWidget>())
					uiWidget.color = new Color(0.5f, 0.5f, 0.5f);
			}
		}

		// The all-skip button is shown after championship entry before a match, or when returning
		// from the PlayByPlay or Match scene.
		if((!TeamUtility.IsBeforeChampionshipEntry && TeamUtility.IsBeforeMatch) || (Singleton<GameStateManager>.Instance.PrevScene == GameScene.PlayByPlay || Singleton<GameStateManager>.Instance.PrevScene == GameScene.Match))
		{
			this.AllSkilButton.gameObject.SetActive(true);
		} else
		{
			this.AllSkilButton.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// オールスキップボタンをアクティブ化
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetActiveAllSkipButton(bool active)
	{
		this.AllSkilButton.gameObject.SetActive(active);
	}

	/// <summary>
	/// 自陣、敵陣入れ替えボタンラベル変更
	/// </summary>
	/// <param name="in_isDrawUserTeam">自陣ならtrue</param>
	public void ChangeButtonLabel(bool in_isDrawUserTeam)
	{
		this.TeamChangeButtonLabel.text = (in_isDrawUserTeam) ? TextResources.Change("TEAM_BUTTON_CHANGE1") : TextResources.Change("TEAM_BUTTON_CHANGE2");
	}

	/// <summary>
	/// 戦術ID設定
	/// </summary>
	/// <param name="in_tacticsId">戦術ID</param>
	public void SetTacticsId(bool in_isUser, int in_tacticsId=1)
	{
		// Opponent tactics are hidden as "?????", and an id of 0 is shown as tactics 1; the
		// tactics and save/load buttons exist only for the user.
		this.SelectTacticsLabel.text = in_isUser ? TacticsNames.Change((in_tacticsId != 0) ? in_tacticsId : 1) :  "?????";
		this.TacticsButton.gameObject.SetActive(in_isUser);
		this.TeamSaveLoadButon.gameObject.SetActive(in_isUser);
	}

	public void SetTotalData( bool in_isUser, bool in_isInit=false )
	{
		// User power is computed from the user's own team (null data), opponent power from the
		// partner team data.
		int	teamPower	=	in_isUser ? TeamUtility.GetTeamTotalPower(null, true) : TeamUtility.GetTeamTotalPower(TeamUtility._PartnerTeamData, false);
        string colorBlue = PlayerDataUtility.GetColorStringWithGameConstants( "TEXT_COLOR_BLUE" );
        string colorRed = PlayerDataUtility.GetColorStringWithGameConstants( "TEXT_COLOR_RED" );

		if (!in_isUser){
			TeamPower.text = teamPower.ToString();
		} else if(in_isInit) {
			TeamPower.text = teamPower.ToString();
			this.m_prevTotalPower = teamPower;
		} else {
			// 1秒のアニメーションをかけてポジションを変える
			int def = teamPower - this.m_prevTotalPower;
			bool isPlus = false;
            if ( def > 0 ){
				isPlus = true;
                TotalParamEffectLabel.text = colorRed + "(+" + def + ")[-]";

				this.TwPos = TweenPosition.Begin(this.TwPos.gameObject, 1.0f, new Vector3(0.0f, 0.0f, 0.0f));
				this.TwPos.from = new Vector3(50.0f, -70.0f, 0.0f);
			} else if ( def < 0 ){
                TotalParamEffectLabel.text = colorBlue + "(" + def + ")[-]";
				isPlus = true;

				this.TwPos = TweenPosition.Begin(this.TwPos.gameObject, 1.0f, new Vector3(50.0f, -70.0f, 0.0f));
				this.TwPos.from = new Vector3(0.0f, 0.0f, 0.0f);
			}else{
				// With no change, the value is set directly and no effect plays.
				TeamPower.text = teamPower.ToString();
				this.m_prevTotalPower = teamPower;
			}

			if(isPlus)
			{
				// Fades the effect label out over one second.
				TweenAlpha.Begin(this.TwAlpha.gameObject, 1.0f, 0.0f);
				this.TwAlpha.from = 1.0f;

				// Stops any running count and re-subscribes once so OnChange is never attached
				// twice, then counts from the old power to the new one in 0.5 seconds.
				TotalTeamPowerCount.ForcedFinish();
				TotalTeamPowerCount.OnChangeCurrentValue -= this.OnChange;
				TotalTeamPowerCount.Run(0.5f, m_prevTotalPower, teamPower);
				TotalTeamPowerCount.OnChangeCurrentValue += this.OnChange;

				this.m_prevTotalPower = teamPower;
			}
		}

		// Blue marks the user's team and red the opponent's.
		TitleSprite.color = in_isUser ? Color.blue : Color.red;
	}

	/// <summary>
	/// Receives each intermediate count; only the target value in_to is shown.
	/// </summary>
	public void OnChange(int in_from, int in_to)
	{
		TeamPower.text = in_to.ToString();
	}
}
