using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the game's sound state: the BGM (by number or clip name) with its fade volume, the jingle,
/// the sound effects started this frame, and the BGM / SE switches from the options. There is no
/// audio device here, so a sound effect counts as playing only during the frame it was started.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	/// <summary>
	/// BGM のフェードの種類（フェードにかける秒数が違う）
	/// </summary>
	public enum SoundVolumeType
	{
		TeamOrganization,	// 試合前の編成から試合へ
		ClutchTime,			// クラッチタイムの演出
	}

	/// <summary>
	/// フェード秒数（SoundVolumeType の順）
	/// </summary>
	private static readonly float[] FADE_SECONDS = new float[] { 1.0f, 0.5f };

	private bool m_enableBgm = true;
	private bool m_enableSe = true;

	private string m_bgmName = null;
	private bool m_bgmLoop = false;
	private float m_bgmVolume = 1f;
	private float m_fadeFrom = 1f;
	private float m_fadeTo = 1f;
	private float m_fadeTime = 0f;
	private float m_fadeDuration = 0f;

	private string m_jingleName = null;
	private bool m_jingleLoop = false;
	private readonly List<string> m_playingSe = new List<string>();

	public static SoundManager instance
	{
		get { return Instance; }
	}

	public static SoundManager GetInstance()
	{
		return Instance;
	}

	/// <summary>
	/// BGM を鳴らすか（false の間は BGM を止める）
	/// </summary>
	public bool EnableBgm
	{
		get { return m_enableBgm; }
		set { m_enableBgm = value; }
	}

	/// <summary>
	/// SE・ジングルを鳴らすか
	/// </summary>
	public bool EnableSe
	{
		get { return m_enableSe; }
		set
		{
			m_enableSe = value;
			if (!value)
			{
				StopSe();
				StopJingle();
			}
		}
	}

	/// <summary>
	/// 再生中の SE があるか
	/// </summary>
	public bool IsPlaySe
	{
		get { return m_playingSe.Count > 0; }
	}

	/// <summary>
	/// 初期化：鳴っている音をすべて止め、BGM 音量を戻す
	/// </summary>
	public void Setup()
	{
		StopBgm();
		StopJingle();
		StopSe();
		m_bgmVolume = 1f;
		m_fadeDuration = 0f;
	}

	/// <summary>
	/// 番号で BGM を鳴らす（同じ BGM が鳴っていれば何もしない）
	/// </summary>
	public void PlayBgm(int number, bool loop = false)
	{
		PlayBgm(number.ToString(), loop);
	}

	public void PlayBgm(string name, bool loop = false)
	{
		if (m_bgmName == name)
		{
			return;
		}
		m_bgmName = name;
		m_bgmLoop = loop;
		m_bgmVolume = 1f;
		m_fadeDuration = 0f;
		Debug.Log("SoundManager#PlayBgm " + name + (loop ? " (loop)" : string.Empty) + (m_enableBgm ? string.Empty : " (BGM off)"));
	}

	public void StopBgm()
	{
		m_bgmName = null;
		m_bgmLoop = false;
	}

	public void PlaySe(string name)
	{
		if (!m_enableSe)
		{
			return;
		}
		m_playingSe.Add(name);
	}

	public void StopSe()
	{
		m_playingSe.Clear();
	}

	public void PlayJingle(string name, bool loop = false)
	{
		if (!m_enableSe)
		{
			return;
		}
		m_jingleName = name;
		m_jingleLoop = loop;
	}

	public void StopJingle()
	{
		m_jingleName = null;
		m_jingleLoop = false;
	}

	/// <summary>
	/// BGM 音量を 0 から 1 へ上げる
	/// </summary>
	public void SoundFadeIn(SoundVolumeType type)
	{
		StartFade(0f, 1f, FADE_SECONDS[(int)type]);
	}

	/// <summary>
	/// BGM 音量を今の値から 0 へ下げる
	/// </summary>
	public void SoundFadeOut(SoundVolumeType type)
	{
		StartFade(m_bgmVolume, 0f, FADE_SECONDS[(int)type]);
	}

	private void StartFade(float from, float to, float duration)
	{
		m_fadeFrom = from;
		m_fadeTo = to;
		m_fadeTime = 0f;
		m_fadeDuration = duration;
		m_bgmVolume = from;
	}

	void Update()
	{
		if (m_fadeDuration > 0f)
		{
			m_fadeTime += Time.deltaTime;
			float rate = Mathf.Clamp01(m_fadeTime / m_fadeDuration);
			m_bgmVolume = Mathf.Lerp(m_fadeFrom, m_fadeTo, rate);
			if (rate >= 1f)
			{
				m_fadeDuration = 0f;
			}
		}
	}

	void LateUpdate()
	{
		// 効果音はこのフレームで鳴り終わる
		m_playingSe.Clear();
	}
}
