/*
 * Keeps local copies of the asset bundles listed in the AssetBundles master data in step with the
 * server. Setup fills a queue of name and hash tasks and starts the CheckAll coroutine. CheckAll
 * downloads each missing or hash-mismatched bundle, unzips it into the document folder and updates
 * a slider and label. CheckFile lets loaders ask for a bundle: a bundle still in the queue is
 * moved to the front and null is returned, otherwise its local path is returned. The www field
 * holds the request in flight; Abort clears it, and WaitDownload treats an empty queue with no
 * request as finished.
 */
using DataBase;
using Zip = Ionic.Zip;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public sealed class AssetBundleDownloader : MonoBehaviour
{
    /// <summary>
    /// ダウンロードタスク.
    /// </summary>
    private class AssetBundleDownloadTask
    {
        /// <summary>
        /// Bundle name without the .unity3d extension; GetLocalPath adds the extension back.
        /// </summary>
        public string name;
        /// <summary>
        /// Expected file hash, compared with Utility.GetFileHash and also appended to the server
        /// URL as the download key.
        /// </summary>
        public string hash;
        public AssetBundleDownloadTask(string _name, string _hash) { name = _name; hash = _hash; }
    }
    /// <summary>
    /// ダウンロードスタータ.
    /// </summary>
    [SerializeField] private UISlider indicator;
    [SerializeField] private UILabel progressLabel;
    /// <summary>
    /// ダウンロード進行度.
    /// </summary>
    public static float Progress { get; private set; }
    /// <summary>
    /// 通信オブジェクト.
    /// </summary>
    private WWW www;
    /// <summary>
    /// ダウンロードタスクリスト.
    /// </summary>
    private LinkedList<AssetBundleDownloadTask> tasks = new LinkedList<AssetBundleDownloadTask>();

    /// <summary>
    /// Set by Pause; CheckAll then idles after each task until Resume is called or request is set.
    /// </summary>
    private bool pause = false;
    /// <summary>
    /// Set by CheckFile when it moves a requested task to the front, so a paused CheckAll still
    /// handles that one task.
    /// </summary>
    private bool request = false;
    /// <summary>
    /// Task count at Setup; it stays the fixed denominator for progress while the queue shrinks.
    /// </summary>
    private int maxTask = 0;
    /// <summary>
    /// True once a Download has run since Setup; SetIndicator shows the slider and label only while
    /// it is set, so they stay hidden when every bundle is already current.
    /// </summary>
    private bool m_isNewDownLoad = false;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
        // Disposes any request in flight when the component is destroyed.
        Abort();
    }

    private void Update()
    {
    }

    /// <summary>
    /// ダウンロードを中止する.
    /// </summary>
    public void Abort()
    {
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    /// <summary>
    /// ダウンロードタスクを生成する.
    /// </summary>
    public void Setup()
    {
        m_isNewDownLoad = false;
        tasks.Clear();
        foreach (var it in ManagerBase<AssetBundles, AssetBundleData>.AllIdnt)
        {
            // Example: an entry "a.unity3d" becomes task "a" and is stored at the document path
            // plus "a.unity3d".
            string name = it.Replace(".unity3d", string.Empty);
            string hash = ManagerBase<AssetBundles, AssetBundleData>.Get(it).hash;
            tasks.AddLast(new AssetBundleDownloadTask(name, hash));
        }
        maxTask = tasks.Count;
        if (maxTask > 0)
        {
            // The counts are equal at this point, so this gives 100; with no bundles it is set to
            // 100 directly.
            Progress = tasks.Count * 100f / maxTask;
        }
        else
        {
            Progress = 100;
        }
        SetIndicator(maxTask - tasks.Count, maxTask);
        // The loading screen is hidden while the download UI is shown; CheckAll restores it when
        // it ends.
        if (LoadingManager.IsDrawing)
        {
            LoadingManager.Instance.gameObject.SetActive(false);
        }

        // Stops any earlier CheckAll and its request first, so only one loop works on the freshly
        // cleared queue.
        StopAllCoroutines();
        Abort();
        pause = false;
        request = false;
        StartCoroutine(CheckAll());
    }
    public void Pause()
    {
        pause = true;
    }

    public void Resume()
    {
        pause = false;
    }

    /// <summary>
    /// ローカル格納パスを取得する.
    /// </summary>
    public string GetLocalPath(string name)
    {
        return Utility.GetDocumentPath() + name + ".unity3d";
    }

    /// <summary>
    /// タスクリトライのコルーチン.
    /// </summary>
    public IEnumerator CheckAll()
    {
        while (tasks.Count > 0)
        {
            // The task is taken off the front before the check; if its file is still missing
            // afterwards it goes back to the front, so a failed download is retried next instead
            // of being skipped.
            var node = tasks.First;
            var t = node.Value;
            tasks.Remove(node);
            var name = t.name;
            var local_path = GetLocalPath(name);

            if(!File.Exists(local_path))
            {
                yield return StartCoroutine(Download(name, t.hash));
            }
            else if (Utility.GetFileHash(local_path) != t.hash)
            {
                // A file whose hash differs from the master data is downloaded again and
                // overwritten.
                yield return StartCoroutine(Download(name, t.hash));
            }
            if (!File.Exists(local_path))
            {
                tasks.AddFirst(node);
            }
            // While paused, waits frame by frame; a request from CheckFile lets one iteration
            // through.
            while (pause)
            {
                yield return 0;
                if (request)
                {
                    request = false;
                    break;
                }
            }
            if (maxTask > 0)
            {
                // Percentage of tasks still in the queue: with 10 tasks and 3 left this is 30.
                Progress = (tasks.Count * 100f) / maxTask;
            }
            else
            {
                Progress = 100;
            }
            SetIndicator(maxTask - tasks.Count, maxTask);
            yield return 0;
        }
        // Queue empty: progress is forced to 100 and the download UI is hidden.
        Progress = 100;
        SetIndicator(maxTask - tasks.Count, maxTask);

        m_isNewDownLoad = false;

        indicator.gameObject.SetActive(false);
        progressLabel.gameObject.SetActive(false);

        if (LoadingManager.IsDrawing)
        {
            LoadingManager.Instance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// ダウンロードのコルーチン.
    /// </summary>
    private IEnumerator Download(string name, string hash)
    {
        m_isNewDownLoad = true;
        // Starts a request only when none is active; the yield waits for the WWW to finish.
        while (this.www == null)
        {
            var url = Network.NetworkDefine.UrlAssetBundleServer;
            this.www = new WWW(url + hash);
            yield return this.www;
        }
        if (this.www != null)
        {
            // On error nothing is written, so CheckAll finds the file missing and puts the task
            // back in the queue.
            if (this.www.error != null)
            {
                Debug.LogWarning(this.www.error);
            }
            else
            {
                using (var stream = new Zip.ZipInputStream(new MemoryStream(this.www.bytes)))
                {
                    //バッファサイズ大きすぎると解凍に時間かかってしまう.
                    var buffer = new byte[512 * 1024];
                    // Each zip entry is streamed in 512 KiB chunks into the single local path for
                    // this bundle; FileMode.Create truncates the file first.
                    while (true)
                    {
                        var e = stream.GetNextEntry();
                        if (e == null)
                        {
                            break;
                        }
                        var path = GetLocalPath(name);
                        // Creates the target folder, which is needed for names containing slashes,
                        // such as region variants.
                        if (!Directory.Exists(System.IO.Path.GetDirectoryName(path)))
                        {
                            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                        }
                        using (var writer = System.IO.File.Open(path, System.IO.FileMode.Create))
                        {
                            while (true)
                            {
                                var len = stream.Read(buffer, 0, buffer.Length);
                                if (len <= 0)
                                {
                                    break;
                                }
                                writer.Write(buffer, 0, len);
                            }
                        }
                    }
                }
            }
        }
        // Clearing www ends the request, so the next Download can start one and WaitDownload can
        // detect when downloading is idle.
        this.Abort();
    }

    /// <summary>
    /// ファイル有無.
    /// </summary>
    public string CheckFile(string name)
    {
        // The region variant, the name plus "/" plus the region string, is preferred over the
        // plain name.
        var variation_path = name + "/" + MasterDataManager.RegionString;
        var no_variation_path = name;
        for (var node = tasks.First; node != null; node = node.Next)
        {
            var t = node.Value;
            // A bundle still in the queue is moved to the front and flagged so CheckAll fetches it
            // next; null here means not ready yet.
            if (t.name == no_variation_path || t.name == variation_path)
            {
                tasks.Remove(node);
                tasks.AddFirst(node);
                request = true;
                return null;
            }
        }
        var local_path = GetLocalPath(variation_path);
        if (File.Exists(local_path))
        {
            return local_path;
        }
        local_path = GetLocalPath(no_variation_path);
        if (File.Exists(local_path))
        {
            return local_path;
        }
        return null;
    }

    public IEnumerator WaitDownload(string name)
    {
        // Polls once per frame; each poll also keeps the task at the front of the queue.
        while (CheckFile(name) == null)
        {
            yield return 0;
            // Gives up when nothing is queued or downloading, so callers must call CheckFile again
            // to learn whether the file arrived.
            if (tasks.Count == 0 && www == null)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Shows now over max as a fraction on the slider and as text on the label: 3 of 10 gives 0.3
    /// and "3/10". Visibility follows m_isNewDownLoad.
    /// </summary>
    private void SetIndicator(int in_nowCnt, int in_maxCnt = 50)
    {
        if (indicator != null)
        {
            indicator.gameObject.SetActive(m_isNewDownLoad);
            indicator.value = (float)in_nowCnt / (float)in_maxCnt;

        }
        if (progressLabel != null)
        {
            progressLabel.gameObject.SetActive(m_isNewDownLoad);
            progressLabel.text = in_nowCnt.ToString() + "/" + in_maxCnt.ToString();
        }
    }
}
