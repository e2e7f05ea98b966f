using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button that, when clicked, plays a short press animation (shrinks and springs back) and then runs
/// onFinish. While any such button is animating, IsPush is true: every TweenButtonCustom ignores
/// clicks and the list views ignore touches, so a second tap cannot act during the animation.
/// </summary>
public class TweenButtonCustom : MonoBehaviour
{
	/// <summary>
	/// true while the press animation of some button is playing
	/// </summary>
	public static bool IsPush
	{
		get;
		private set;
	}

	[Header("---押下時の縮小率")]
	[SerializeField]
	private float m_pushScale = 0.9f;

	[Header("---アニメーション時間(秒)")]
	[SerializeField]
	private float m_duration = 0.15f;

	/// <summary>
	/// アニメーション終了時に呼ばれる
	/// </summary>
	public List<EventDelegate> onFinish = new List<EventDelegate>();

	private Vector3 m_baseScale;
	private bool m_isPlaying = false;

	void Awake()
	{
		m_baseScale = transform.localScale;
	}

	void OnDisable()
	{
		Reset();
	}

	void OnClick()
	{
		if( IsPush || !enabled )
		{
			return;
		}

		// A button switched off (isEnabled false) does not animate or fire.
		UIButton button = GetComponent<UIButton>();
		if( button != null && !button.isEnabled )
		{
			return;
		}

		StartCoroutine( PushAnimation() );
	}

	private IEnumerator PushAnimation()
	{
		IsPush = true;
		m_isPlaying = true;

		float half = m_duration * 0.5f;
		Vector3 pushScale = m_baseScale * m_pushScale;

		// 縮む
		float time = 0.0f;
		while( time < half )
		{
			time += Time.deltaTime;
			transform.localScale = Vector3.Lerp( m_baseScale, pushScale, Mathf.Clamp01( time / half ) );
			yield return null;
		}

		// 戻る
		time = 0.0f;
		while( time < half )
		{
			time += Time.deltaTime;
			transform.localScale = Vector3.Lerp( pushScale, m_baseScale, Mathf.Clamp01( time / half ) );
			yield return null;
		}

		transform.localScale = m_baseScale;
		m_isPlaying = false;
		IsPush = false;

		EventDelegate.Execute( onFinish );
	}

	/// <summary>
	/// 押下アニメーションを止めて元の大きさに戻す
	/// </summary>
	public void Reset()
	{
		StopAllCoroutines();
		if( m_isPlaying )
		{
			m_isPlaying = false;
			IsPush = false;
			transform.localScale = m_baseScale;
		}
	}
}
