/*
 * Maps a navigation state onto the tint of one sprite and gives write-only setters for local
 * position and scale, which the icon creator uses to place and light each dot.
 */
using UnityEngine;

public class NavigationIconControl : MonoBehaviour {
	public enum eNavigation {
		NONE = -1,
		ON,
		OFF,
		NOT_ACTION,

	}
	/// <summary>
	/// 色変更用の画像
	/// </summary>
	[SerializeField, Header("色変更用の画像")]
	private UISprite NavigationIcon;

	public NavigationIconControl.eNavigation IconColor{
		set {
			// NONE, or any other value, falls to default and leaves the current color unchanged.
			switch( value ) {
			case eNavigation.ON:
				NavigationIcon.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				break;
			case eNavigation.OFF:
				NavigationIcon.color = new Color (0.5f, 0.5f, 0.5f, 1.0f);
				break;
			case eNavigation.NOT_ACTION:
				NavigationIcon.color = new Color (0.0f, 0.0f, 0.0f, 0.0f);
				break;
			default:
				break;
			}
		}
	}


	public Vector3 Position {
		set{ transform.localPosition = value; }
	}
	public Vector3 Scale {
		set { transform.localScale = value; }
	}
}
