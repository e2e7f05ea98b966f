/*
 * Shows one delivery box tab: the selection state switches the button, colors and active or
 * inactive objects, and a badge shows a positive count. Both setters redraw only on a real change,
 * and Start draws once.
 */
using System;
using UnityEngine;


namespace RENLEZA.DeliveryBox
{
	/// <summary>
	/// Unity adds a UIButton and a CTPlaySound when this component is attached without them.
	/// </summary>
	[RequireComponent(typeof(UIButton), typeof(CTPlaySound))]
	public class TabButton : MonoBehaviour
	{
		public bool IsSelected
		{
			get { return m_selected; }

			set
			{
				if (m_selected != value)
				{
					m_selected = value;
					Refresh();
				}
			}
		}

		public TabType Type
		{
			get { return m_tabType; }
		}

		public int BadgeNumber
		{
			get { return m_badgeNumber; }

			set
			{
				if (m_badgeNumber != value)
				{
					m_badgeNumber = value;
					Refresh();
				}
			}
		}


		private void Start ()
		{
			Refresh();
		}

		private void Refresh ()
		{
			// The selected tab's button is disabled so it cannot be pressed again.
			m_button.isEnabled = !m_selected;

			foreach (var w in m_widgets)
			{
				w.color = IsSelected? m_activeForegroundColor: m_inactiveForegroundColor;
			}

			m_inactiveObject.SetActive(!m_selected);
			m_activeObject.SetActive(m_selected);

			// Zero or negative hides the badge; 1234 is shown as 1,234 when the culture's group
			// separator is a comma.
			if (m_badgeNumber <= 0)
			{
				m_badgeSprite.gameObject.SetActive(false);
			}
			else
			{
				m_badgeSprite.gameObject.SetActive(true);
				// Uses the first UILabel found on the badge or its children.
				var label = m_badgeSprite.GetComponentInChildren<UILabel>();
				label.text = m_badgeNumber.ToString("#,##0");
			}
		}


		#region Fields

		// Inspector Member

		[Tooltip("")]
		[SerializeField]
		private UIWidget[] m_widgets;

		[Tooltip("【必須】タブが持つボタンを指定します。")]
		[SerializeField]
		private UIButton m_button;

		[Tooltip("【必須】タブ非選択時に表示するオブジェクトを指定します。")]
		[SerializeField]
		private GameObject m_inactiveObject;

		[Tooltip("【必須】タブ選択時に表示するオブジェクトを指定します。")]
		[SerializeField]
		private GameObject m_activeObject;

		[Tooltip("【必須】アイテムの個数を表すバッジのスプライトを指定します。")]
		[SerializeField]
		private UISprite m_badgeSprite;

		[Tooltip("タブ選択時の前景色を指定します。")]
		[SerializeField]
		private Color m_activeForegroundColor = new Color(1f, 0.784f, 0f);

		[Tooltip("タブ非選択時の前景色を指定します。")]
		[SerializeField]
		private Color m_inactiveForegroundColor = Color.white;

		[Tooltip("【必須】タブが表す内容の種類を指定します。")]
		[SerializeField]
		private TabType m_tabType = TabType.Unknown;

		// Other Member

		private bool m_selected;

		/// <summary>
		/// Starts at int.MinValue so the first BadgeNumber assignment, even 0, counts as a change
		/// and redraws.
		/// </summary>
		private int m_badgeNumber = int.MinValue;
	
		#endregion Fields
	}
}
