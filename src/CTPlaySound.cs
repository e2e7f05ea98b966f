using UnityEngine;

/// <summary>
/// Plays one sound of the game's sound list (SOUND_LIST) through SoundManager: when its object is
/// clicked, when it is enabled, or only when Play is called. A disabled component plays nothing.
/// </summary>
public class CTPlaySound : MonoBehaviour
{
	/// <summary>
	/// 鳴らすサウンドの種類
	/// </summary>
	public enum SoundType
	{
		SE,
		JINGLE,
	}

	/// <summary>
	/// 鳴らすタイミング
	/// </summary>
	public enum Trigger
	{
		OnClick,	// クリックされた時
		OnEnable,	// 有効になった時
		Custom,		// Play() を呼んだ時のみ
	}

	[Header("---サウンドの種類")]
	[SerializeField]
	private SoundType m_soundType = SoundType.SE;

	[Header("---SE")]
	[SerializeField]
	private SOUND_LIST.SE m_se = SOUND_LIST.SE.BUTTON_GO;

	[Header("---ジングル")]
	[SerializeField]
	private SOUND_LIST.JINGLE m_jingle;

	[Header("---鳴らすタイミング")]
	[SerializeField]
	private Trigger m_trigger = Trigger.OnClick;

	/// <summary>サウンドの種類</summary>
	public SoundType SoundKind
	{
		get { return m_soundType; }
	}

	void OnEnable()
	{
		if( m_trigger == Trigger.OnEnable )
		{
			Play();
		}
	}

	void OnClick()
	{
		if( m_trigger == Trigger.OnClick )
		{
			Play();
		}
	}

	/// <summary>
	/// サウンドを鳴らす
	/// </summary>
	public void Play()
	{
		if( !enabled )
		{
			return;
		}

		switch( m_soundType )
		{
		case SoundType.SE:
			SoundManager.Instance.PlaySe( m_se.GetLabel() );
			break;
		case SoundType.JINGLE:
			SoundManager.Instance.PlayJingle( m_jingle.GetLabel() );
			break;
		}
	}
}
