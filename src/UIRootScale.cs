using UnityEngine;

/// <summary>
/// Scales the UI root it sits on so that a layout made for the 3:2 base screen (960x640) fits the
/// device screen: on a screen narrower than 3:2 the whole UI shrinks by aspect / 1.5; on a wider
/// one it keeps its size.
/// </summary>
public class UIRootScale : MonoBehaviour
{
	// 基準のアスペクト比(960x640)
	private const float BASE_ASPECT = 3 / 2f;

	private Vector3 m_baseScale;
	private bool m_isBaseScale = false;

	/// <summary>
	/// 画面サイズに合わせてスケールを設定する
	/// </summary>
	public void Setup()
	{
		// The scale found on the first call is the base, so calling Setup again does not shrink
		// the UI twice.
		if( !m_isBaseScale )
		{
			m_baseScale = transform.localScale;
			m_isBaseScale = true;
		}

		float aspect = (float)Screen.width / Screen.height;
		float scale = Mathf.Min( 1.0f, aspect / BASE_ASPECT );

		transform.localScale = m_baseScale * scale;
	}
}
