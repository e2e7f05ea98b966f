using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drop-down list: items holds the entries and value the chosen one. Setting value to a different
/// entry shows it on the label and runs onChange, with current naming this list while the
/// handlers run.
/// </summary>
public class CTPopupList : MonoBehaviour
{
	/// <summary>
	/// onChange の実行中のリスト
	/// </summary>
	public static CTPopupList current;

	/// <summary>項目</summary>
	public List<string> items = new List<string>();

	/// <summary>選択が変わった時に呼ばれる</summary>
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[Header("---選択中の項目を表示するラベル")]
	[SerializeField]
	private UILabel textLabel;

	/// <summary>項目のフォントサイズ</summary>
	public int fontSize = 16;

	/// <summary>リスト背景(左右)のスプライトサイズ</summary>
	public Vector2 m_SpriteLSize;
	public Vector2 m_SpriteRSize;

	private string m_value;

	/// <summary>
	/// 選択中の項目
	/// </summary>
	public string value
	{
		get { return m_value; }
		set
		{
			if( m_value == value )
			{
				return;
			}
			m_value = value;

			if( textLabel != null )
			{
				textLabel.text = m_value;
			}

			// current is restored afterwards, so a handler that changes another list does not
			// lose the outer one.
			CTPopupList old = current;
			current = this;
			EventDelegate.Execute( onChange );
			current = old;
		}
	}
}
