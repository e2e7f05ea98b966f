// オススメメンバーの選択を行います
using UnityEngine;
using DataBase;

public class RecommendMemberSetting : MonoBehaviour
{
	// おすすめ変更が終了したときに呼び出すデリゲート
	public delegate void changeEnd(bool in_isResetting = true);
	/// <summary>
	/// Set by Init and replaced on every Init call. It is invoked once the closing scale tween
	/// finishes: with the result of the recommendation after a change, or with false after going
	/// back.
	/// </summary>
	public changeEnd callBackChangeEnd;

	[SerializeField, Header("オフェンス、ディフェンス、バランスの選択用ポップアップ")]
	private CTPopupList PopupList;

	[SerializeField, Header("現在選択しているポップアップでテキスト")]
	private UILabel PopupListSelectedLabel;

	[SerializeField, Header("透過アニメーション")]
	private TweenAlpha TwAlpha;

	[SerializeField, Header("拡縮アニメーション")]
	private TweenScale TwScale;

	[SerializeField, Header("スタミナ考慮ボタン")]
	private UIToggle TiredToggle;

	[SerializeField, Header("戦術固定ボタン")]
	private UIToggle TacticsToggle;

	/// <summary>
	/// The selection settings live in static members of RecommendSetting, so they are shared by
	/// every instance. This instance only holds its own position lists and backups.
	/// </summary>
	private RecommendSetting m_recommend = new RecommendSetting();
	public RecommendSetting RecommendClass {
		get { return m_recommend; }
	}

	void Start()
	{
		UIPanel in_parentPanel = gameObject.transform.parent.GetComponent<UIPanel>();
		// The collider takes the parent panel's view width and height with zero depth, so it
		// covers the panel's visible area.
		this.GetComponent<BoxCollider>().size = new Vector3(in_parentPanel.GetViewSize().x, in_parentPanel.GetViewSize().y, 0);
		if(PopupList != null)
		{
			// リストはテキストに定義済みの文字列を設定
			PopupList.items.Clear();
			// The order offence, defence, balance matches indices 1, 2 and 3 used by
			// OnSelectPopuplist and SetupPopuplistValue.
			PopupList.items.Add(TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_OFFENCE"));
			PopupList.items.Add(TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_DEFENCE"));
			PopupList.items.Add(TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_BALANCE"));
		}
	}
	// 使われなくなっても良いようにキル
	void OnDestroy()
	{
		// Kill's default argument clears the position lists and also trims their capacity.
		m_recommend.Kill();
	}

	// 初期化
	// in_callBackChangeEnd リセット中に呼ぶコールバック
	public void Init(changeEnd in_callBackChangeEnd)
	{
		// アクティブにする
		this.gameObject.SetActive(true);

		// デリゲートが登録されていない場合、登録済みならスキップ
		if(callBackChangeEnd == null)
		{
			// 初めてチーム画面に来た時は初期化
			if(Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 0)
			{
				// On quarter 0 the shared settings are reset to offence, stamina on and tactics
				// off. This overrides RecommendSetting's static default, where tactics start as
				// true.
				RecommendSetting.IsRecommendRun = false;
				string itemString = TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_OFFENCE");
				this.PopupList.value = PopupListSelectedLabel.text = itemString;
				// オフェンス
				RecommendSetting.SelectItemIndex = 1;
				this.TiredToggle.value = RecommendSetting.IsStamina = true;
				this.TacticsToggle.value = RecommendSetting.IsTactics = false;
			}
			else
			{
				// ポップリストの反映
				SetupPopuplistValue(RecommendSetting.SelectItemIndex);
				// トグルの反映
				TiredToggle.value = RecommendSetting.IsStamina;
				TacticsToggle.value = RecommendSetting.IsTactics;
			}
		}
		// 透過アニメーションのスタート
		if(TwAlpha != null)
		{
			TwAlpha.enabled = true;
			// Resetting before PlayForward makes the tween restart from its start values even
			// after an earlier PlayReverse.
			TwAlpha.ResetToBeginning();
			TwAlpha.PlayForward();
		}
		// 拡縮アニメーションのスタート
		if(TwScale != null)
		{
			TwScale.enabled = true;
			TwScale.ResetToBeginning();
			TwScale.PlayForward();
		}
		// リセット終了時に呼ばれるデリゲートがnull以外の場合、データを空にして新しいデータを登録
		if(callBackChangeEnd != null)
		{
			callBackChangeEnd = null;
		}
		callBackChangeEnd = in_callBackChangeEnd;
	}

	// おすすめ変更ボタンを押したとき
	public void OnClickChange()
	{
		// おすすめ変更を実施
		bool isOk = m_recommend.Recommend();
		// 透過アニメーションの反転
		if(TwAlpha != null)
		{
			TwAlpha.enabled = true;
			TwAlpha.PlayReverse();
		}
		// 拡縮アニメーションの反転
		if(TwScale != null)
		{
			TwScale.enabled = true;
			// Recommend has already run and applied the team before this animation. Only the
			// report waits for the tween to end. The final true makes the handler one-shot, so
			// repeated clicks do not pile up handlers on onFinished.
			TwScale.PlayReverse();
			// アニメーションが完了した時
			EventDelegate.Add(TwScale.onFinished, delegate() {

				// From here on, RecommendAllSkip stops forcing its default settings for the user
				// team.
				RecommendSetting.IsRecommendRun = true;
				// デリゲートが登録されていたら
				if(callBackChangeEnd != null)
				{
					// 呼び出して完了報告
					callBackChangeEnd(isOk);
				}
			}, true);
		}
	}

	// 戻るボタン or 閉じるボタンを押したとき
	public void OnBackStep()
	{
		// 透過アニメーションの反転
		if(TwAlpha != null)
		{
			TwAlpha.enabled = true;
			TwAlpha.PlayReverse();
		}
		// 拡縮アニメーションの反転
		if(TwScale != null)
		{
			TwScale.enabled = true;
			// Same closing sequence as OnClickChange, but nothing is recommended, so the callback
			// always receives false.
			TwScale.PlayReverse();
			// アニメーションが完了した時
			EventDelegate.Add(TwScale.onFinished, delegate() {
				// デリゲートが登録されていたら
				if(callBackChangeEnd != null)
				{
					// 呼び出して完了報告
					callBackChangeEnd(false);
				}
			}, true);
		}
	}

	// スタミナ考慮ボタン
	public void OnClickToggle()
	{
		// UIToggle.current is the toggle that raised this event.
		RecommendSetting.IsStamina = UIToggle.current.value;
	}

	// 戦術を考慮ボタン
	public void OnTacticsToggle()
	{
		RecommendSetting.IsTactics = UIToggle.current.value;
	}

	// ポップリスト
	public void OnSelectPopuplist()
	{
		// The chosen value is compared with the localized texts. A value that matches none of them
		// leaves SelectItemIndex unchanged.
		string selectItem = CTPopupList.current.value;
		// オフェンスが選ばれた場合
		if(selectItem == TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_OFFENCE"))
			RecommendSetting.SelectItemIndex = 1;
		// ディフェンスが選ばれた場合
		else if(selectItem == TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_DEFENCE"))
			RecommendSetting.SelectItemIndex = 2;
		// バランスが選ばれた場合
		else if(selectItem == TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_BALANCE"))
			RecommendSetting.SelectItemIndex = 3;
	}

	// ポップリストの反映
	public void SetupPopuplistValue(byte in_prevSelectIndex)
	{
		// An index outside 1 to 3, such as the static default 0, leaves the popup and label
		// untouched. Only the log line runs.
		switch(in_prevSelectIndex)
		{
		// オフェンス
		case 1:
			PopupList.value = PopupListSelectedLabel.text = TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_OFFENCE");
			break;
		// ディフェンス
		case 2:
			PopupList.value = PopupListSelectedLabel.text = TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_DEFENCE");
			break;
		// バランス
		case 3:
			PopupList.value = PopupListSelectedLabel.text = TextDataManagerBase<TextResources>.Change("TEAM_RECOMMENDED_BALANCE");
			break;
		}
		Debug.Log("<color=yellow>in_prevSelectIndex = " + in_prevSelectIndex + "</color>");
	}
}
