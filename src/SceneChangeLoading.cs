/*
 * Animates a localized loading string by highlighting one character at a time with color tags,
 * moving every 0.2 s in FixedUpdate, and fades an area in through a tween when Setup runs.
 */
using UnityEngine;

/// <summary>
/// ローディング(画面遷移時用）
/// </summary>
public class SceneChangeLoading : MonoBehaviour {
	
	[SerializeField, Header("ローディングラベル")]
	UILabel LoadingLabel;
	[SerializeField, Header ("透過アニメーション")]
	TweenAlpha TwArea;

	string m_loading;
	int m_insertPoint;
	float m_time;
	bool m_isSetrupEnd;
	
	void Start()
	{
		Setup ();
	}
	
	void FixedUpdate()
	{
		if (m_isSetrupEnd) {
			m_time += Time.deltaTime;
			if (m_time > 0.2f) {
				m_time = 0;
				m_insertPoint++;
				StringColorChange ();
			}
		}
	}

	/// <summary>
	/// 文字列の一文字づつ色替え
	/// </summary>
	void StringColorChange()
	{
		// Wraps back to the first character after passing the end.
		if (m_loading.ToCharArray().Length <= m_insertPoint) {
			m_insertPoint = 0;
		}
		// A space is skipped by one position so that the highlight always lands on a visible
		// character.
		if (m_loading.ToCharArray()[m_insertPoint] == ' ') {
			m_insertPoint++;
		}
		string color = "[ffc000]";
		string defaultColor = "[-]";
		// The color tag is 8 characters long, so +9 places the close tag after the one highlighted
		// character; "Load" at 1 becomes "L[ffc000]o[-]ad".
		LoadingLabel.text = m_loading.Insert(m_insertPoint, color).Insert(m_insertPoint+9,defaultColor);
	}

	public void OnDestory()
	{
		TwArea.PlayReverse ();
	}


	/// <summary>
	/// ローディング　初期化
	/// </summary>
	public void Setup()
	{
		m_loading = DataBase.TextDataManagerBase<DataBase.TextResources>.Change ("COMMON_LABEL_LOADING");
		StringColorChange ();
		m_isSetrupEnd = true;
		TwArea.enabled = true;
		TwArea.duration = 0.15f;
		TwArea.ResetToBeginning ();
		TwArea.PlayForward ();
		
	}
}
