/*
 * Shows one parameter's before and after values and animates the after label from the old value to
 * the new one. Setup wires each label's ParameterCountup so that every countup step writes its
 * current value back into the matching ParameterIntLabel. It also hides the after object when the
 * value did not change.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 前後の値を表示するパラメーター。
/// </summary>
public class ParameterBeforeAfter : MonoBehaviour
{
	public enum TargetValue
	{
		BeforeValue,
		AfterValue,
	}

	#region 初期化用データ

	/// <summary>
	/// 利用用途（アイコン用）
	/// </summary>
	[Header("★ UI")]
	[SerializeField]
	ParameterType m_usage;
	
	/// <summary>
	/// 利用用途（アイコン用）
	/// </summary>
	public ParameterType Usage { get { return m_usage; } }

	/// <summary>
	/// パラメーター名を表示するLabel
	/// </summary>
	[Tooltip("")]
	[SerializeField]
	UILabel m_parameterNameLabel;

	/// <summary>
	/// Before用のCountup.
	/// </summary>
	[SerializeField]
	[Tooltip("前の値を表示するラベルに関する設定をしてください。")]
	ParameterIntLabel m_before;
	/// <summary>
	/// Filled in Setup from the ParameterCountup found on the before label's GameObject.
	/// </summary>
	ParameterCountup m_countupBefore;

	/// <summary>
	/// After用のCountup.
	/// </summary>
	[SerializeField]
	[Tooltip("後の値を表示するラベルに関する設定をしてください。")]
	ParameterIntLabel m_after;
	ParameterCountup m_countupAfter;

	/// <summary>
	/// 表示オブジェクト：Before.
	/// </summary>
	[SerializeField] GameObject m_beforeObject;

	/// <summary>
	/// 表示オブジェクト：After.
	/// </summary>
	[SerializeField] GameObject m_afterObject;

	#endregion

	#region 簡易プロパティ

	/// <summary>	
	/// パラメーター名を表示するLabel
	/// </summary>
	public string ParameterName
	{
		get { return (m_parameterNameLabel != null) ? m_parameterNameLabel.text : null; }
		set { if (m_parameterNameLabel != null) { m_parameterNameLabel.text = value; } }
	}

	public ParameterIntLabel Before { get { return m_before; } }
	public ParameterIntLabel After { get { return m_after; } }

	#endregion


	/// <summary>
	/// 初回のみ必要なデータ設定をする。
	/// </summary>
	/// <param name="name">パラメーター名</param>
	/// <param name="beforeValue">計算前にパラメーターが持っていた値</param>
	/// <param name="afterValue">計算後にパラメーターが持っている値</param>
	public void Setup(string name, int beforeValue, int afterValue)
	{
		ParameterName = name;

		Before.Value = beforeValue;
		// Expects a ParameterCountup component on the same GameObject as the label, and the labels
		// must be assigned before Setup runs.
		m_countupBefore = Before.Label.GetComponent<ParameterCountup>();
		m_countupBefore.OnChangeCurrentValue += OnBeforeCountupChange;

		After.Value = afterValue;
		m_countupAfter = After.Label.GetComponent<ParameterCountup>();
		m_countupAfter.OnChangeCurrentValue += OnAfterCountupChange;

		// Only the after countup is started, counting from beforeValue to afterValue; the first
		// argument is 1f when the values match and 2f otherwise.
		m_countupAfter.Run(beforeValue == afterValue ? 1f : 2f, beforeValue, afterValue);

		// Equal values hide the after object, so Setup("ATK", 10, 10) leaves only the before value
		// visible.
		SetVisible(TargetValue.AfterValue, beforeValue == afterValue ? false : true);
	}


	public void SetVisible(TargetValue target, bool visible)
	{
		switch (target)
		{
			case TargetValue.BeforeValue:
				if (m_beforeObject != null) m_beforeObject.SetActive(visible);
				break;

			case TargetValue.AfterValue:
				if (m_afterObject != null) m_afterObject.SetActive(visible);
				break;
		}
	}


	void OnBeforeCountupChange(int from, int to)
	{
		// The countup reports both from and to, and only the new value is shown.
		Before.Value = to;
	}
	void OnAfterCountupChange(int from, int to)
	{
		After.Value = to;
	}

}
