/*
 * Fills one row of the phase list: SetInfo sets labels from a phase's schedule data and chooses
 * whether the history button, the in-session label or the category with an arrow is shown, and
 * OnClickButton reports the row's schedule and category ids through callBack. A row with no user
 * result hides its button; the row for the current phase shows a session label; other rows with a
 * result show the category entered in the following phase and tint the arrow by comparing
 * categories.
 */
using UnityEngine;
using DataBase;
using Network;

public class PhaseScheduleListItem : MonoBehaviour 
{
	public int m_Id;
	public int m_ScheduleId;
	public int m_CategoryId;
	public UILabel m_Phase;
	public UILabel m_DayTime;
	public UILabel m_Open;
	public UILabel m_Category;
	public UISprite m_Arrow;
	public UISprite m_Bg;

	public GameObject m_Button;

    public ButtonCallBack callBack;

	public delegate void ButtonCallBack(int _index,int _category);

	/// <summary>
	/// RGB rows used for label and arrow tints; SetInfo reads rows 3, 6 and 1 by index.
	/// </summary>
	private int[,] m_Colors = {
		{144, 0, 190},
		{219, 0, 57},
		{234, 110, 0},
		{231, 174, 0},
		{91, 145, 42},
		{58, 169, 178},
		{19, 71, 202},
	};

	private void Start () 
	{
	}
	
	private void Update () 
	{
	}

	/// <summary>
	/// 各行の情報を初期化を行います / 
	/// 未エントリー時は、リスト行の対戦履歴ボタンを消します / 
	/// 開催中のフェーズは、文言を「開催中」に変更します / 
	/// 開催中のフェーズは判定はChampionshipCurrentScheduleData.current_phase_numberによって行われます / 
	/// ボタンを押した際のコールバック CallBackは [_index,_categoryを返します]
	/// </summary>
	/// <param name="_data">チャンピオンシップのスケジュールデータ</param>
	/// <param name="_num">行のインデックス</param>
	public void SetInfo(ChampionshipPhaseScheduleData _data,int _num)
	{
		m_Id = _num;
		m_ScheduleId = _data.championship_schedule_id;
		m_Phase.text = CategoryUtility.GetPhaseName(_data.phase_number);
		m_DayTime.text = Utility.ToDateTimeString(_data.start_at) + "~" + Utility.ToDateTimeString(_data.end_at); 
		// Turned on first so that only the no-result branch below hides it.
		m_Button.SetActive(true);

		if (_data.user_result != null) {
			// m_CategoryId is only assigned here; without a result it keeps its earlier value.
			m_CategoryId = _data.user_result.entry_category;
		} else {
			m_Button.SetActive(false);
		}

		// The current phase is matched by phase number against the championship's
		// current_phase_number.
		if (_data.phase_number == GameStateManager.Instance.CurrentChampionship.current_phase_number)
		{
			m_Arrow.gameObject.SetActive(false);
			m_Category.gameObject.SetActive(false);
			m_Open.gameObject.SetActive(true);
			m_Open.text =  TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_SESSION");
			m_Open.color = new Color32((byte)m_Colors[3,0],(byte)m_Colors[3,1],(byte)m_Colors[3,2],(byte)255);
			m_Bg.spriteName = "Table_bg_Heading";
		}
		else
		{
			if(_data.user_result != null)
			{
				// Category and arrow come from the user's result in the following phase.
				var scheduleData = GameStateManager.Instance.CurrentChampionship.GetNextPhaseData(_data.phase_number);
				if(scheduleData != null)//なければ、持ってきたカテゴリーで終わる
				{
					// When the next phase exists but has no user result, category label and arrow
					// keep what the prefab shows.
					if(scheduleData.user_result != null)//該当のフェーズに参加していなかったら、エラー落ち○引用
					{
						m_Category.text = CategoryUtility.GetName(scheduleData.user_result.entry_category,false);
						m_Category.color = CategoryUtility.GetCategoryColor(scheduleData.user_result.entry_category);
						// Equal or lower category here than next uses row 6 with no rotation;
						// higher rotates the arrow 45 degrees and uses row 1, e.g. 2 then 3 gives
						// row 6.
						if(_data.user_result.entry_category <= scheduleData.user_result.entry_category)//昇格
						{
							m_Arrow.color = new Color32((byte)m_Colors[6,0],(byte)m_Colors[6,1],(byte)m_Colors[6,2], (byte)255);
						}else if(_data.user_result.entry_category > scheduleData.user_result.entry_category)//降格
						{
							m_Arrow.transform.localRotation = Quaternion.Euler(0.0f,0.0f,45.0f);
							m_Arrow.color = new Color32((byte)m_Colors[1,0],(byte)m_Colors[1,1],(byte)m_Colors[1,2], (byte)255);
						}
					}
				}else
				{
					// No following phase: show this phase's own category and hide the arrow.
					m_Category.text = CategoryUtility.GetName(_data.user_result.entry_category,false);
					m_Category.color = CategoryUtility.GetCategoryColor(_data.user_result.entry_category);
					m_Arrow.gameObject.SetActive(false);
				}
            }
            else
            {
                m_Arrow.gameObject.SetActive(false);
                m_Category.gameObject.SetActive(false);
            }
			// Only non-current rows with an even index get Table_bg02; odd rows keep the prefab
			// sprite.
			if (m_Id % 2 == 0)
			{
				m_Bg.spriteName = "Table_bg02";
			}
		}
		
	}

	

    public void OnClickButton()
    {
		if (callBack != null)
		{
			callBack(m_ScheduleId,m_CategoryId);
		}
    }
}
