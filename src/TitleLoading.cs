/*
 * Cycles title loading images, showing up to four textures from the Loading bundle in turn every
 * TextureChangeTime seconds while a local sprite covers the time until they are ready. LoadBundle
 * must be called first, since it adds the loader and sets m_isRun, without which FixedUpdate does
 * nothing. When LoadingManager.IsDrawing is set and the bundle is not stored locally,
 * FirstCheckBundle downloads it; meanwhile every FixedUpdate calls CheckBundle, which loads from
 * the local copy once that exists. Either path fills the texture dictionary, destroys the loader
 * and sets m_isLoadEnd, which stops the polling. Kill drops the textures and the loader, and it
 * also runs on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleLoading : MonoBehaviour {

	[Header("アセットバンドルから読み込んだローディング画像")]
	[SerializeField]
	UITexture AssetBundleLoadTex;
	[Header("ローカルで設定したローディング画像")]
	[SerializeField]
	UISprite LocalLoadTex;

	[Header("画像の切り替え時間")]
	[SerializeField]
	float TextureChangeTime = 2f;
	float time;
	private AssetBundleLoader assetLoader;
    Dictionary<int, Texture> m_loadingTextureDictionary = new Dictionary<int, Texture>();
    
	bool m_isLoadEnd;
	bool m_isRun;
    /// <summary>
    /// Counts from 1, and the texture shown is the one under key AssetBundleCnt - 1.
    /// </summary>
    int AssetBundleCnt = 1;
    

    

    /// <summary>
    /// AssetBundleからローディング用テクスチャをロードしてくる
    /// (※109mb使用しているので少し時間がかかります)
    /// </summary>
    public void LoadBundle()
    {
        assetLoader = gameObject.AddComponent<AssetBundleLoader>();

        // The download starts only while the loading screen is marked as drawing; otherwise only
        // the local copy is polled.
        if (LoadingManager.IsDrawing)
        {
            StartCoroutine(FirstCheckBundle());
        }
        m_isRun = true;
    }

	void OnDestroy()
	{
		Kill ();	
	}

	public void Kill()
	{
        Debug.Log("Call Kill");

        AssetBundleLoadTex.mainTexture = null;
        if (m_loadingTextureDictionary != null)
        {
            var keys = m_loadingTextureDictionary.Keys;
            
            // The keys are copied into an array before values are written, so the writes do not
            // run while the live key collection is being enumerated.
            int[] tmp = new int[keys.Count];
            if (m_loadingTextureDictionary.Count != 0)
            {
                keys.CopyTo(tmp, 0);

                for (int i = 0; i < m_loadingTextureDictionary.Count; i++)
                {
                    if (m_loadingTextureDictionary.ContainsKey(tmp[i]))
                    {
                        m_loadingTextureDictionary[tmp[i]] = null;
                    }
                }
            }
          
            m_loadingTextureDictionary.Clear();
            m_loadingTextureDictionary = null;
        }
        // With the references released, unused textures can be freed here.
        Resources.UnloadUnusedAssets();
        Destroy(assetLoader);
        assetLoader = null;
	}

	void FixedUpdate()
	{
		if (!m_isRun) {
		  return;
	    }
		time += Time.deltaTime;
		if (!m_isLoadEnd) {
			CheckBundle();
		}
		if (time > TextureChangeTime) {
			time = 0;
			// ローカルのテクスチャよりAssetBundleのロードが早い場合
			if (AssetBundleLoadTex.gameObject.activeSelf && m_isLoadEnd) {

				// If the next texture is missing, the local sprite comes back and the bundle image
				// is hidden, so later switches skip this branch.
				if (!m_loadingTextureDictionary.ContainsKey (AssetBundleCnt - 1)) {
					LocalLoadTex.gameObject.SetActive (true);
					AssetBundleLoadTex.gameObject.SetActive (false);
					time = TextureChangeTime + 0.1f;
					return;
				}
				AssetBundleLoadTex.alpha = 1f;
                LocalLoadTex.gameObject.SetActive (false);
                AssetBundleLoadTex.mainTexture = m_loadingTextureDictionary[AssetBundleCnt - 1];

				AssetBundleCnt++;
                // With 4 textures, the counter runs 1 to 4, showing keys 0 to 3, and then wraps
                // from 5 back to 1.
                if (m_loadingTextureDictionary.Count < AssetBundleCnt)
                {
                    AssetBundleCnt = 1;
                }
                Debug.Log("<color=lime>AssetBundleCnt = " + AssetBundleCnt + "</color>");
			}
		}
	}

    private IEnumerator FirstCheckBundle()
    {
        string path = "2DAssets/Loading";

        if (!assetLoader.CheckFile(path))
        {
            // 初めて使用するバンドルの場合

            yield return StartCoroutine(assetLoader.Load(path, bundle =>
            {
                // A null bundle leaves m_isLoadEnd false, so FixedUpdate keeps polling
                // CheckBundle.
                if (bundle == null)
                {
                    return;
                }
                AssetBundleLoadTex.gameObject.SetActive(true);
                AssetBundleLoadTex.mainTexture = null;
                for (int i = 0; i < 4; i++)
                {
                    // Tries loading_01.png to loading_04.png; a missing image is skipped and a key
                    // already present is not replaced.
                    Texture loadingTex = bundle.Load("loading_" + (i + 1).ToString("00") + ".png") as Texture;
                    if (loadingTex != null && !m_loadingTextureDictionary.ContainsKey(i))
                    {
                            m_loadingTextureDictionary.Add(i, loadingTex);
                    }
                }
                if (m_loadingTextureDictionary == null)
                {
                    return;
                }
                AssetBundleLoadTex.mainTexture = m_loadingTextureDictionary[0];
                bundle.Unload(false);
                Destroy(assetLoader);
                assetLoader = null;
                // Set in the same callback that destroys the loader, so FixedUpdate stops calling
                // CheckBundle.
                m_isLoadEnd = true;
            }));
        }
    }

	private void CheckBundle()
	{
        string path = "2DAssets/Loading";

        if (assetLoader.CheckFile(path))
        {
            assetLoader.LocalLoad(path, bundle => 
            {
                AssetBundleLoadTex.gameObject.SetActive(true);
                AssetBundleLoadTex.mainTexture = null;
                for (int i = 0; i < 4; i++)
                {
                    Texture loadingTex = bundle.Load("loading_" + (i + 1).ToString("00") + ".png") as Texture;
                    if (loadingTex != null && !m_loadingTextureDictionary.ContainsKey(i))
                    {
                        m_loadingTextureDictionary.Add(i, loadingTex);
                    }
                }
                if (m_loadingTextureDictionary == null)
                {
                    return;
                }
                AssetBundleLoadTex.mainTexture = m_loadingTextureDictionary[0];
                // Unlike the download path, this path starts the first image at alpha 0, and it
                // stays hidden until the first switch sets alpha back to 1.
                AssetBundleLoadTex.alpha = 0;
                bundle.Unload(false);
                Destroy(assetLoader);
                assetLoader = null;
                m_isLoadEnd = true;
            });
        }
	}
}
