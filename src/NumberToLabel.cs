/*
 * Keeps a UILabel showing an integer formatted through NumberFormat and a NumberFormatInfo.
 * Changing the number, the label or the format pushes FormattedString to the label through
 * Refresh.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// 数字をLabelに反映させてくれるScript。
/// </summary>
public class NumberToLabel : MonoBehaviour
{

	/// <summary>
	/// Labelへの反映対象の数値。
	/// </summary>
	[SerializeField]
	int m_number;
	/// <summary>
	/// Labelへの反映対象の数値を取得、設定します。
	/// </summary>
	public int Number
	{
		get { return m_number; }
		set
		{
			// An unchanged value skips the label update; the Format setter has no such check and
			// refreshes on every assignment.
			if (m_number == value)
			{
				return;
			}
			
			m_number = value;
			Refresh();
		}
	}


	/// <summary>
	/// 数値反映させるUILabel.
	/// </summary>
	[SerializeField]
	UILabel m_label;
	/// <summary>
	///  数値反映させるUILabelを取得、設定します。
	/// </summary>
	public UILabel Label
	{
		get { return m_label; }
		set
		{	
			if (m_label == value)
			{
				return;
			}
			
			m_label = value;
			Refresh();
		}
	}


	/// <summary>
	/// 変換書式設定。
	/// </summary>
	[SerializeField]
	NumberFormat m_format;
	/// <summary>
	/// 変換書式設定を取得、設定します。
	/// </summary>
	public NumberFormat Format
	{
		get { return m_format; }
		set
		{	
			m_format = value;
			Refresh();
		}
	}


	/// <summary>
	/// 変換書式設定。
	/// このScriptは、NumberFormatInfoの機能をまだ完全にはサポートしていません。
	/// </summary>
	[SerializeField] NumberFormatInfo m_formatInfo = new NumberFormatInfo();
	public NumberFormatInfo FormatInfo { get { return m_formatInfo; } }


	/// <summary>
	/// 変換されたLabel表示用の文字列。
	/// </summary>
	public string FormattedString
	{
		// NumberFormat.ToString supplies the format string. For example, 1234 with the Number
		// specifier and Precision 0 gives "N0" and then "1,234" under a default NumberFormatInfo.
		get { return m_number.ToString(m_format.ToString(), m_formatInfo); }
	}


	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}


	void Refresh()
	{
		if (m_label != null)
		{
			m_label.text = FormattedString;
		}
	}
}
