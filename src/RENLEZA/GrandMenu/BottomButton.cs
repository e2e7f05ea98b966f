/*
 * Sets the look of a bottom menu button from three flags: pressed, dragged over, or fixed
 * lighting. Any one of them makes it highlighted. Each change to these flags or to IsEnabled calls
 * Refresh, which swaps the background sprite pair, shows or hides the bright icon and recolors the
 * label.
 */
using UnityEngine;

namespace RENLEZA.GrandMenu
{
	public class BottomButton : MonoBehaviour
	{
		static string[]	s_grandButtonNames = new string[] {"Button03_menu", "Button03_menu_on"};
		
		UIButton	m_button = null;
		/// <summary>
		/// Looked up from the same GameObject on first use, then cached.
		/// </summary>
		public UIButton Button{
			get{
				if( m_button == null ){
					m_button = GetComponent<UIButton>();
				}
				return m_button;
			}
		}
		
		UISprite		m_backgroundSprite = null;
		public UISprite BackgroundSprite{
			get{
				if( m_backgroundSprite == null ){
					m_backgroundSprite = GetComponent<UISprite>();
				}
				return m_backgroundSprite;
			}
		}

		[SerializeField]
		UILabel		m_label = null;
		public UILabel Label{
			get{
				return m_label;
			}
			set{
				m_label = value;
			}
		}
		
		[SerializeField]
		UISprite	m_iconSprite = null;
		public UISprite IconSprite {
			get {
				return m_iconSprite;
			}
		}

		[SerializeField]
		UISprite	m_brightIconSprite = null;
		public UISprite BrightIconSprite {
			get {
				return m_brightIconSprite;
			}
		}

		[SerializeField]
		bool		m_fixLighting = false;
		[SerializeField]
		bool		m_triggerPress = false;
		[SerializeField]
		bool		m_triggerDragOver = false;
		
		[SerializeField]
		bool		m_enabled = true;
		public bool	IsEnabled {
			get {
				return m_enabled;
			}
			set {
				m_enabled = value;
				// Disabled buttons still get normal or highlighted art, since Refresh ignores the
				// enabled state.
				this.Button.isEnabled = m_enabled;
				this.Refresh();
			}
		}
		
		public bool	IsFixLighting {
			get {
				return m_fixLighting;
			}
			set {
				m_fixLighting = value;
				this.Refresh();
			}
		}
		
		public bool	IsHighlighted {
			get {
				return m_triggerPress || m_triggerDragOver || this.IsFixLighting;
			}
		}
		
		/// <summary>
		/// Copies the UIButton's starting enabled state through the setter, which also runs the
		/// first Refresh.
		/// </summary>
		void Awake()
		{
			// ButtonのisEnabledの初期値をm_enabledに反映
			this.IsEnabled = this.Button.isEnabled;
		}
		
		void Refresh()
		{
			bool highlighted = this.IsHighlighted;
			
			// isEnabledによらず、通常状態と強調状態の表示が必要
			
			// 強調状態の表示に
			if (highlighted) {
				// Highlighted uses the second name as the normal sprite and the first as pressed,
				// and the normal state swaps them, so pressing shows the opposite art.
				this.BackgroundSprite.spriteName = BottomButton.s_grandButtonNames[1];
				this.Button.normalSprite = this.BackgroundSprite.spriteName;
				this.Button.pressedSprite = BottomButton.s_grandButtonNames[0];

				// BrightIconSprite has no null check, so it must be assigned; Label is optional.
				this.BrightIconSprite.gameObject.SetActive(highlighted);

				if (this.Label != null) {
					this.Label.color = Color.white;
				}
			}
			// 通常状態の表示に
			else {
				this.BackgroundSprite.spriteName = BottomButton.s_grandButtonNames[0];
				this.Button.normalSprite = this.BackgroundSprite.spriteName;
				this.Button.pressedSprite = BottomButton.s_grandButtonNames[1];

				this.BrightIconSprite.gameObject.SetActive(highlighted);
				
				if (this.Label != null) {
					this.Label.color = Color.black;
				}
			}			
		}
		
		public void OnTriggerPress()
		{
			m_triggerPress = true;
			this.Refresh();
		}
		
		public void OnTriggerRelease()
		{
			m_triggerPress = false;
			this.Refresh();
		}
		
		public void OnTriggerDragOver()
		{
			m_triggerDragOver = true;
			this.Refresh();
		}
		
		public void OnTriggerDragOut()
		{
			m_triggerDragOver = false;
			this.Refresh();
		}
	}
}
