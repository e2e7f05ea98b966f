using UnityEngine;

/// <summary>
/// Exposes the TeamLogoCache found on this same GameObject in Awake.
/// </summary>
public class CacheManager : Singleton<CacheManager>
{
	TeamLogoCache m_teamLogoCache;

	void Awake()
	{
		m_teamLogoCache = GetComponent<TeamLogoCache>();
	}

	public TeamLogoCache TeamLogo { get { return m_teamLogoCache; } }

	// ロゴ画像のサイズ (TeamLogoCache.LoadLogo の logoSize、logo_{size}.png)
	public static class LogoSize
	{
		public const int eMedium = 128;
	}
}
