/*
 * Scrolls two labels to the left as a marquee: each frame both x positions drop by speed times
 * delta time, and a label that has passed fully off the left edge fires onBecameInvisible and is
 * moved to start behind the other label. The SetMarquee overloads build marqueeTexts from the
 * marquee table, filtered by either top-screen rank data or the current championship schedule, and
 * install OnMarqueeEnd as the exit handler so the label that left gets the next text. marqueeCount
 * advances on each exit and is halved to pick a text, so each text is given to two exits in a row.
 */
using UnityEngine;
using DataBase;
using Network;
using System;
using System.Collections.Generic;

public class TextScroll : MonoBehaviour {

	[SerializeField,Header("---速度---")]
	private	float m_Speed = 100f;
	[SerializeField,Header("---余白---")]
	private float m_Space = 200f;

	[SerializeField,Header("---現在X座標---")]
	private float m_MainXpos;
	[SerializeField]
	private float m_SubXpos;

	private float 	m_Ypos;
	
	[SerializeField]
	private	UILabel 	m_MainText;
	[SerializeField]
	private	UILabel		m_SubText;
	[SerializeField]
	private float		m_ScreenHalf;

	public	Action<UILabel> 	onBecameInvisible;

	private int 		marqueeCount		= 0;
	private List<string> marqueeTexts		= null;
	private ChampionshipCurrentScheduleData championshipCurrentSchedule = null;
	private MessageGetCounts topData = null;

	void Start () {

		// Pixel width halved, overwriting any inspector value, e.g. 1280 gives 640.
		m_ScreenHalf = Screen.width/ 2;
		
		//最初はどちらも同じ表示
		m_SubText.text = m_MainText.text;
		
		// Captured once; both labels share this y.
		m_Ypos = m_MainText.transform.localPosition.y;
		
		//Subの初期座標は、Mainの半分の長さ＋Screenの半分＋ｍスペース
		float startXpos = GetStartXpos(m_SubText, m_MainText);
		
		//Subのポジションを変更
		m_SubText.transform.localPosition = new Vector3(startXpos,m_Ypos,0.0f);
		
		//Xの座標のみ取得する
		m_MainXpos = m_MainText.transform.localPosition.x;
		m_SubXpos = m_SubText.transform.localPosition.x;
	}
	
	void Update () {
		

		// Positions live in these floats and are written to the transforms at the end; the checks
		// below read the transforms, which still hold last frame's positions.
		m_MainXpos -= m_Speed * Time.deltaTime;
		m_SubXpos -= m_Speed * Time.deltaTime; 

		if(CheckXPos(m_MainText.transform.localPosition.x , m_MainText.width))
		{
			if(onBecameInvisible != null)
				onBecameInvisible(m_MainText);
			// Main restarts behind Sub; Sub is then checked against its own position.
			m_MainXpos = GetStartXpos(m_MainText,m_SubText);
		}

		if(CheckXPos(m_SubText.transform.localPosition.x , m_SubText.width))
		{
			if(onBecameInvisible != null)
				onBecameInvisible(m_SubText);
			m_SubXpos = GetStartXpos(m_SubText,m_MainText);
		}
		
		m_MainText.transform.localPosition = new Vector3(m_MainXpos,m_Ypos,0.0f);
		m_SubText.transform.localPosition = new Vector3(m_SubXpos,m_Ypos,0.0f);	
	}
	
	/// <summary>
	/// X座標がスクロール範囲外か
	/// </summary>
	/// <returns><c>true</c> if check the specified _xpos _width; otherwise, <c>false</c>.</returns>
	/// <param name="_xpos">_xpos.</param>
	/// <param name="_width">_width.</param>
	private bool CheckXPos(float _xpos , int _width)
	{
		// Off-screen when x < -(screenHalf + width/2), e.g. 640 and width 300 gives x < -790.
		if(_xpos < -m_ScreenHalf - GetWidthHalf(_width))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 次の文字の出現位置を決める
	/// </summary>
	/// <returns>The start xpos.</returns>
	/// <param name="_label">_label to be startPos.</param>
	/// <param name="_targetLabel">not _label.</param>
	private float GetStartXpos(UILabel _label,UILabel _targetLabel)
	{
		float startXpos;

		// If half the two widths plus the space is under the screen width, start a screen width
		// plus space after the other label; otherwise just past its right edge. With 640, space
		// 200 and widths 300 and 400: 550 < 1280, so other.x + 1480; with widths 1400 and 1600:
		// 1700, so other.x + 800 + 200 + 700.
		if (((_label.width + _targetLabel.width) * 0.5f) + m_Space < (m_ScreenHalf * 2)) {
			startXpos = _targetLabel.transform.localPosition.x + (m_ScreenHalf * 2) + m_Space;
		} else {
			startXpos = _targetLabel.transform.localPosition.x + GetWidthHalf(_targetLabel.width) + m_Space + GetWidthHalf(_label.width);
		}
		return startXpos;
	}

	private float GetWidthHalf(int _width)
	{
		// Integer division before the float conversion, so 301 gives 150.
		return (_width / 2);
	}

	public void OnMarqueeEnd(UILabel _label) {

		// Does nothing until a SetMarquee overload has built the list.
		if (marqueeTexts == null) {
			return;
		}

		// After init marqueeCount is 2, so the next two exits both get text 1, then 2 and so on.
		int m = marqueeCount / 2;	// テキストライブラリ番号 = カウント ÷ 2
		// Once every text has been used the list is rebuilt from current data, which resets the
		// count to zero; the modulo then wraps m to 0, and an empty rebuilt list leaves the
		// label's text as it was.
		if (m == marqueeTexts.Count) {
			SetMarquee(false);
		}
		if (marqueeTexts.Count > 0) {
			m %= marqueeTexts.Count;
			_label.text = marqueeTexts[m];
		}
		++marqueeCount;
	}
	
	/// <summary>
	/// topData wins when both sources are set.
	/// </summary>
	private void SetMarquee(bool _init = false) {
		if (topData != null) {
			SetTopMarquees();
		} else if (championshipCurrentSchedule != null) {
			SetPlayoffMarquees();
		}
		// On init with a non-empty list, both labels show the first text and the count skips ahead
		// so the next exits move on to the second.
		if (marqueeTexts != null && _init && marqueeTexts.Count > 0) {
			m_SubText.text = m_MainText.text = marqueeTexts[0];
			marqueeCount += 2;
			// Places Main just past the right edge, e.g. 640 + 150 = 790 for width 300.
			m_MainText.transform.localPosition = new Vector3(m_ScreenHalf + m_MainText.width * 0.5f ,m_Ypos,0.0f);
			//最初はどちらも同じ表示
			m_SubText.text = m_MainText.text;
			
			m_Ypos = m_MainText.transform.localPosition.y;
			
			//Subの初期座標は、Mainの半分の長さ＋Screenの半分＋ｍスペース
			float startXpos = GetStartXpos(m_SubText, m_MainText);
			
			//Subのポジションを変更
			m_SubText.transform.localPosition = new Vector3(startXpos,m_Ypos,0.0f);
			
			//Xの座標のみ取得する
			m_MainXpos = m_MainText.transform.localPosition.x;
			m_SubXpos = m_SubText.transform.localPosition.x;
		}
	}

	public void SetMarquee(ChampionshipCurrentScheduleData _championshipSchedule) {
		championshipCurrentSchedule = _championshipSchedule;
		// Installs OnMarqueeEnd as the exit handler, replacing any earlier one.
		onBecameInvisible = (UILabel label) => {this.OnMarqueeEnd(label);};
		SetMarquee(true);
	}
	public void SetMarquee(MessageGetCounts _getCount) {
		topData = _getCount;
		onBecameInvisible = (UILabel label) => {this.OnMarqueeEnd(label);};
		SetMarquee(true);
	}

	/// <summary>
	/// Rebuilds the list in marquee-table order; each id below filters against the rank's phase
	/// dates and the user's counters.
	/// </summary>
	private void SetTopMarquees() {
		if (marqueeTexts == null) {
			marqueeTexts = new List<string>();
		}
		marqueeTexts.Clear();
		marqueeCount = 0;
        
		foreach (MarqueeData data in ManagerBase<Marquees, MarqueeData>.AllDataToArray) {
			// user
			UserData user = GameStateManager.Instance.User.Value;
			// 文言
			string text = TextDataManagerBase<MarqueeTexts>.Change(data.marquee_id);
			DateTime startTime, endTime;
			bool isNowPhase, flag;
			startTime = Utility.ToDateTime(topData.user_championship_rank.start_at);
			endTime = Utility.ToDateTime(topData.user_championship_rank.end_at);
			// True when the rank's phase number is 0; flag is true only strictly between start and
			// end.
			isNowPhase = (topData.user_championship_rank.phase_number == 0);
			flag = (DateTime.Now < endTime && DateTime.Now > startTime);

			switch (data.marquee_id) {
				case 1:	// 挑戦権獲得メッセージ
					if (isNowPhase || flag) {
						continue;
					}
					text = string.Format (text, startTime.ToString(TextDataManagerBase<TextResources>.Change("COMMON_DATE_INDICATION")));
					break;
				case 2:	// フェーズ開催中メッセージ
					if (!flag) {
						continue;
					}
					break;
				case 3:	// フェーズ終了メッセージ
					TimeSpan ts = endTime - DateTime.Now;
					// Shown only within the last 59 minutes; 42.5 minutes left gives TotalMinutes
					// 42.5 and shows 42.
					if (!(flag && ts.TotalMinutes <= 59)) {
						continue;
					}
					text = string.Format (text, topData.user_championship_rank.phase_number, ts.Minutes);
					break;
				case 4:	// フェーズ開始メッセージ
					if (startTime < DateTime.Now) {
						continue;
					}
					text = string.Format (text, topData.user_championship_rank.phase_number, startTime.ToString(TextDataManagerBase<TextResources>.Change("COMMON_DATE_INDICATION")));
					break;
				case 5:
					continue;
				case 6:
					// Ids 6 to 8 are skipped when the matching user counter is zero.
					if (user.training_point == 0) {
						continue;
					}
					break;
				case 7:
					if (user.match_point == 0) {
						continue;
					}
					break;
				case 8:
					if (user.friendly_match_cnt == 0) {
						continue;
					}
					break;
				case 9:
					// Id 9 uses the marquee entry's own date range, parsed with DateTime.Parse.
					if (DateTime.Now < DateTime.Parse (data.start_at) || DateTime.Now > DateTime.Parse (data.end_at)) {
						continue;
					}
					break;
				// Ids outside 1 to 9 are added with their text unformatted.
				default:
					break;
			}
			marqueeTexts.Add(text);
		}
	}

	private void SetPlayoffMarquees() {
		if (marqueeTexts == null) {
			marqueeTexts = new List<string>();
		}
		marqueeTexts.Clear();
		marqueeCount = 0;
		
		foreach (MarqueeData data in ManagerBase<Marquees, MarqueeData>.AllDataToArray) {
			// 文言
			string text = TextDataManagerBase<MarqueeTexts>.Change(data.marquee_id);
			DateTime startTime, endTime;
			bool isNowPhase, flag;
			// With no schedule, only the first id-5 text is added and the loop stops at it.
			if (championshipCurrentSchedule == null) {
				if ((data.marquee_id == 5)) {
					marqueeTexts.Add(text);
					return;
				}
			} else {
				// Dates and phase number come from the current phase's data.
				ChampionshipPhaseScheduleData nowPhaseData = championshipCurrentSchedule.GetNowPhaseData();
				startTime = Utility.ToDateTime(nowPhaseData.start_at);
				endTime = Utility.ToDateTime(nowPhaseData.end_at);
				isNowPhase = (nowPhaseData.phase_number == 0);
				flag = (DateTime.Now < endTime && DateTime.Now > startTime);
				switch (data.marquee_id) {
					case 1:	// 挑戦権獲得メッセージ
						if (isNowPhase || flag) {
							continue;
						}
						text = string.Format (text, startTime.ToString(TextDataManagerBase<TextResources>.Change("COMMON_DATE_INDICATION")));
						break;
					case 2:	// フェーズ開催中メッセージ
						if (!flag) {
							continue;
						}
						break;
					case 3:	// フェーズ終了メッセージ
						TimeSpan ts = endTime - DateTime.Now;
						if (!(flag && ts.TotalMinutes <= 59)) {
							continue;
						}
						text = string.Format (text, nowPhaseData.phase_number, ts.Minutes);
						break;
					case 4:	// フェーズ開始メッセージ
						if (startTime < DateTime.Now) {
							continue;
						}
						text = string.Format (text, nowPhaseData.phase_number, startTime.ToString(TextDataManagerBase<TextResources>.Change("COMMON_DATE_INDICATION")));
						break;
					case 5:	// チャンピオンシップ終了メッセージ
						// Id 5 is shown only when the current phase number is 0.
						if (!isNowPhase) {
							continue;
						}
						break;
					// Ids 6 to 9 never appear here; other unlisted ids fall through and are added
					// as they are.
					case 6:
					case 7:
					case 8:
					case 9:
						continue;
				}
				marqueeTexts.Add(text);
			}
		}
		return;
	}
}
