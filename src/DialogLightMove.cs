/*
 * Pulses the sprite's alpha up and down between about 80 and 200 at 100 units per second. It
 * reverses direction at each bound and writes the value each frame as the alpha of a white
 * Color32.
 */
using UnityEngine;

public class DialogLightMove : MonoBehaviour
{
	public UISprite m_Light;

	[SerializeField, Header("--- 点滅タイプ ---")]
	private LightMode m_Mode;
	public enum LightMode
	{
		Bright,		// 明るくしていく
		Dark,		// 暗くしていく
	}

	[Header("--- アルファ値 ---")]
	[SerializeField]
	private float m_Alpha = 100.0f;


	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (m_Mode)
		{
			case LightMode.Bright:
				CalcBrightMode();
				break;
			case LightMode.Dark:
				CalcDarkMode();
				break;	
		}

		// The cast to byte drops the fraction. A value just past 200, such as 201.3, still fits
		// because the bounds keep alpha well inside 0–255.
		m_Light.color = new Color32(255, 255, 255, (byte)m_Alpha);
	}

	private void CalcDarkMode()
	{
		m_Alpha -= 100.0f * Time.deltaTime;
		if(m_Alpha <= 80.0f)
			m_Mode = LightMode.Bright;
	}


	private void CalcBrightMode()
	{
		m_Alpha += 100.0f * Time.deltaTime;
		if(m_Alpha >= 200.0f)
			m_Mode = LightMode.Dark;
	}
}
