/*
 * Hands out AssetBundles by name. It reads them from files kept by the AssetBundleDownloader on
 * the GameStateManager singleton and waits for a download when the file is not there yet.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class AssetBundleLoader : MonoBehaviour
{
    /// <summary>
    /// アセットバンドルダウンローダ.
    /// </summary>
    private AssetBundleDownloader downloader;
    void Awake()
    {
        // The downloader must already be attached to the GameStateManager object when Awake runs.
        downloader = Singleton<GameStateManager>.Instance.GetComponent<AssetBundleDownloader>();
    }

    private void Update()
    {
    }

    /// <summary>
    /// アセットバンドルをロードする.
    /// </summary>
    public IEnumerator Load(string name, Action<AssetBundle> callback)
    {
        // Waits one frame before the first check.
        yield return 0;

        var local_path = downloader.CheckFile(name);
        if (local_path == null)
        {
            yield return StartCoroutine(downloader.WaitDownload(name));
            local_path = downloader.CheckFile(name);
            // Still missing after waiting: the callback gets null instead of a bundle.
            if (local_path == null)
            {
                callback.Invoke(null);
                yield break;
            }
        }
        callback.Invoke(AssetBundle.CreateFromFile(local_path));
    }

    /// <summary>
    /// ローカルに存在するアセットバンドルをロードする.
    /// </summary>
    public void LocalLoad(string name, Action<AssetBundle> callback)
    {
        var local_path = downloader.CheckFile(name);

        if (local_path == null)
        {
            Debug.Log(name + "is Not Found");
        }

        callback.Invoke(AssetBundle.CreateFromFile(local_path));
    }

    /// <summary>
    /// ファイルの存在を確認
    /// </summary>
    public bool CheckFile(string _name)
    {
        // downloader.CheckFile also moves a queued bundle to the front of the download queue.
        return (downloader.CheckFile(_name) != null) ? true : false;
    }
}
