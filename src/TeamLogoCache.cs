/*
 * Loads team logo textures from asset bundles and keeps up to 20 of them in memory, keyed by team
 * and size. LoadLogo and Clear wait on a shared busy flag, so only one load or clear runs at a
 * time. A hit refreshes the entry's access counter. A miss loads the bundle, stores the texture
 * and evicts the least recently used entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamLogoCache : MonoBehaviour
{
	class CacheData
	{
		internal int referenceTime;		// 参照時間
		internal Texture2D texture;		// キャッシュテクスチャ
	}

	private static readonly int CACHE_MAX_NUM = 20; 	// キャッシュ最大数
	private static readonly string ASSET_PATH_FORMAT = "2DAssets/LogoTexture/Logo_{0:D3}";	// アセットパスフォーマット
	private static readonly string IMAGE_FILE_FORMAT = "logo_{0}.png";	// 画像ファイルフォーマット

	private AssetBundleLoader m_loader; // ロゴのロード
	private Dictionary<string, CacheData> m_cacheLogo = new Dictionary<string, CacheData>(); // ロゴサムネイル
	private int m_currentReferenceTime;
	private bool m_block;
	public int m_debugCacheCount;

	void Awake()
	{
		m_loader = GetComponent<AssetBundleLoader>();
	}

	public IEnumerator LoadLogo(int teamId, int logoSize, System.Action<Texture2D> callback)
	{
		// Polls once per frame until the running load or clear releases the flag, then claims it.
		// LoadLogoCore releases the flag when it is done.
		while (m_block)
		{
			yield return null;
		}

		m_block = true;

		yield return StartCoroutine(LoadLogoCore(teamId, logoSize, callback));
	}

	private IEnumerator LoadLogoCore(int teamId, int logoSize, System.Action<Texture2D> callback)
	{
		// Team 5 at size 128 gives key "5_128", bundle path "2DAssets/LogoTexture/Logo_005" and
		// file "logo_128.png".
		string key = MakeKey(teamId, logoSize);
		CacheData cacheData = null;
		if (m_cacheLogo.TryGetValue(key, out cacheData))
		{
			cacheData.referenceTime = m_currentReferenceTime++;
			callback(cacheData.texture);
		}
		else
		{
			string path = string.Format(ASSET_PATH_FORMAT, teamId);
			string fileName = string.Format(IMAGE_FILE_FORMAT, logoSize);

			if (!m_loader.CheckFile(path))
			{
				// 通信
				yield return StartCoroutine(m_loader.Load(path, bundle =>
				{
					LoadImage(bundle, fileName, key);
				}));
			}
			else
			{
				// ローカルから
				m_loader.LocalLoad(path, bundle =>
				{
					LoadImage(bundle, fileName, key);
				});
			}

			// ロードできたはず
			if (m_cacheLogo.TryGetValue(key, out cacheData))
			{
				callback(cacheData.texture);
			}
			else
			{
				// Reached when no cache entry exists after loading, for example because the image
				// file was missing from the bundle. The callback is then not called.
				Debug.LogError(key + " : load error occurred");
			}
		}

		m_block = false;
	}

	public IEnumerator Clear()
	{
		while (m_block)
		{
			yield return null;
		}

		m_block = true;

		m_cacheLogo.Clear();
		Resources.UnloadUnusedAssets();

		m_block = false;
	}

	private void LoadImage(AssetBundle bundle, string fileName, string key)
	{
		Texture2D texture = bundle.Load(fileName) as Texture2D;
		
		if (texture != null)
		{
			if (!m_cacheLogo.ContainsKey(key))
			{
				// キャッシュ
				CacheData cacheData = new CacheData();
				cacheData.referenceTime = m_currentReferenceTime++;
				cacheData.texture = texture;

				m_cacheLogo[key] = cacheData;

				DeleteOldCache();
			}
		}
		else
		{
			Debug.LogError("TeamLogoCache - ImageFile Not found : " + fileName);
		}

		bundle.Unload(false);
	}

	private void DeleteOldCache()
	{
		// Entries are sorted from oldest access and removed until the count is back to 20. Adding
		// a 21st logo removes exactly the one used longest ago.
		if (m_cacheLogo.Count > CACHE_MAX_NUM)
		{
			List<KeyValuePair<string, CacheData>> list = new List<KeyValuePair<string, CacheData>>(m_cacheLogo);

			// ソート
			list.Sort((a, b) => { return a.Value.referenceTime - b.Value.referenceTime; });

			// キャッシュ最大数以上の分削除
			foreach (var pair in list)
			{
				m_cacheLogo.Remove(pair.Key);

				if (m_cacheLogo.Count <= CACHE_MAX_NUM)
				{
					break;
				}
			}
		}
	}

	private string MakeKey(int teamId, int logoSize)
	{
		return teamId + "_" + logoSize;
	}

}
