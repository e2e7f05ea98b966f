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
		// Made by Singleton (not from a prefab): the cache and its loader are added here.
		if (m_teamLogoCache == null)
		{
			gameObject.AddComponent<AssetBundleLoader>();
			m_teamLogoCache = gameObject.AddComponent<TeamLogoCache>();
		}
	}

	public TeamLogoCache TeamLogo { get { return m_teamLogoCache; } }

	// ロゴ画像のサイズ (TeamLogoCache.LoadLogo の logoSize、logo_{size}.png)
	public static class LogoSize
	{
		public const int eMedium = 128;
	}
}
