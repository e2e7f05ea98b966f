/*
 * Tab button on the raid ranking screen that reports its tab type and switches between selected
 * and unselected looks.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(CTPlaySound))]
public class RaidRankingTabButton : MonoBehaviour {

	public enum TabType {
		Unknown = 0,
		TopRanking,
		MyRanking,
		Award,
		Mission,
	}

	private bool m_selected;

	[SerializeField] private TabType m_tabType;
	[SerializeField] private UIWidget[] m_widgets;
	[SerializeField] private UIButton m_button;
	[SerializeField] private GameObject m_inactiveObject;
	[SerializeField] private GameObject m_activeObject;
	[SerializeField] private Color m_activeForegroundColor = new Color(1, 0.784f, 0);
	[SerializeField] private Color m_inactiveForegroundColor = Color.white;


	public bool IsSelected {
		get { return m_selected; }
		set {
			// Refreshes only when the value changes, so setting the same value does nothing.
			if (m_selected != value) {
				m_selected = value;
				Refresh();
			}
		}
	}

	public TabType Type {
		get { return m_tabType; }
	}




	/// <summary>
	/// The setter skips unchanged values, so the initial unselected look is applied here.
	/// </summary>
	void Start(){
		Refresh();
	}



	void Refresh() {
		// The selected tab's button is disabled, so the current tab cannot be clicked again.
		m_button.isEnabled = !m_selected;

		foreach (UIWidget widget in m_widgets) 
		{
			widget.color = (IsSelected) ? m_activeForegroundColor : m_inactiveForegroundColor;
		}

		m_inactiveObject.SetActive(!m_selected);
		m_activeObject.SetActive(m_selected);
	}
}
