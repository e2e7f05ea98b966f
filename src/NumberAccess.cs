using UnityEngine;

/// <summary>
/// One digit of a stadium number board (shot clock, score, game clock). The digit is chosen from a
/// number strip texture of radix cells by moving the material's X offset; m_place tells which
/// place of the number this digit shows.
/// </summary>
public class NumberAccess : MonoBehaviour
{
	#region メンバ変数

	/// <summary>
	/// 表示する桁 (1 = 一の位, 10 = 十の位, 100 = 百の位)
	/// </summary>
	public int m_place = 1;

	private Renderer m_renderer = null;

	#endregion メンバ変数

	/// <summary>
	/// 初期化
	/// </summary>
	public void init()
	{
		m_renderer = gameObject.renderer;
	}

	/// <summary>
	/// 表示のON/OFF
	/// </summary>
	public void setActive(bool in_active)
	{
		gameObject.SetActive(in_active);
	}

	/// <summary>
	/// Shows the digit of in_number at m_place. Zeros left of the number are hidden, except the
	/// place just above the ones (m_place equal to in_radix) when in_keepTens is set, so 4 with
	/// in_keepTens shows "04" (0.4 on the shot clock, 0:04 on the game clock).
	/// </summary>
	public void changeShotClock(int in_number, int in_radix, bool in_keepTens)
	{
		if (m_renderer == null)
		{
			init();
		}

		int digit = (in_number / m_place) % in_radix;
		bool visible = (m_place <= 1) || (in_number >= m_place) || (in_keepTens && m_place == in_radix);

		if (m_renderer != null)
		{
			m_renderer.enabled = visible;
			m_renderer.material.mainTextureOffset = new Vector2((float)digit / in_radix, 0f);
		}
	}
}
