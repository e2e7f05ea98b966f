/*
 * Starts the game through GameStateManager, then waits until it reports being in game. It then
 * builds ten player models in turn, and before each one it loads any head, body, uniform texture
 * or shadow asset bundle that the loader's CheckFile does not report as present. Each loaded
 * bundle is unloaded right after the load finishes. Each model is stored in mPlayers and placed at
 * a random spot on the ground plane.
 */
using System.Collections;
using UnityEngine;

public class ModelTestScene : MonoBehaviour
{
	/// <summary>
	/// Static index into playerId; reset at the start of each load so it stays within
	/// the ten entries on a second load.
	/// </summary>
	private static int mNum;
	/// <summary>
	/// Passed as the third argument of Generate and incremented once per model; unlike mNum it is
	/// not reset in Start.
	/// </summary>
	private static int mUniNum;

	public GameObject[] mPlayers = new GameObject[10];
    /// <summary>
    /// All ten entries hold the same id, so every model is built from the same head name.
    /// </summary>
    private int[] playerId = new int[] { 63, 63, 63, 63, 63, 63, 63, 63, 63, 63 };
	private static int mUniId = 13;

    private void Awake()
    {
        Singleton<GameStateManager>.Instance.StartGame();
    }

    private IEnumerator Start()
	{
		// The loader lives on its own new GameObject, so the coroutines it starts belong to that
		// object and not to this one.
		GameObject asset = new GameObject();
		asset.AddComponent<AssetBundleLoader>();
		var loader = asset.GetComponent<AssetBundleLoader>();

        DebugManager.GetInstance();

		// The loop does not begin until WaitingForData has seen IsInGame turn true.
		yield return StartCoroutine(WaitingForData());

		mNum = 0;
		
		for (int i = 0; i < 10; i++)
		{
			if (!loader.CheckFile("3DAssets/Head/" + CT_ModelManager.GetHeadName(playerId[mNum])))
			{
				yield return StartCoroutine(loader.Load("3DAssets/Head/" + CT_ModelManager.GetHeadName(playerId[mNum]), 
					(bundle) =>
					{
						Debug.Log("Head is DownLoad");
						// Unload(false) frees the bundle but keeps any assets already loaded from
						// it.
						bundle.Unload(false);
					}));
			}

			if (!loader.CheckFile("3DAssets/Body"))
			{
				yield return StartCoroutine(loader.Load("3DAssets/Body",
					(bundle) =>
					{
						Debug.Log("Body is DownLoad");
						bundle.Unload(false);
					}));
			}

            if (!loader.CheckFile("3DAssets/UniformTexture/" + CT_ModelManager.GetUniFileName(mUniId, true)))
            {
                yield return StartCoroutine(loader.Load("3DAssets/UniformTexture/" + CT_ModelManager.GetUniTextureFileName(mUniId, true),
                    (bundle) =>
                    {
                        Debug.Log("Uniform is DownLoad");
                        bundle.Unload(false);
                    }));
            }

			if (!loader.CheckFile("3DAssets/Shadow"))
			{
				yield return StartCoroutine(loader.Load("3DAssets/Shadow",
					(bundle) =>
					{
						Debug.Log("Shadow is DownLoad");
						bundle.Unload(false);
					}));
			}
		
			mPlayers[i] = CT_ModelManager.Generate(playerId[mNum], mUniId, mUniNum, true);

			// The integer overload of Random.Range excludes its upper bound, so x is one of -4 to
			// 3 and z is one of -5 to -1.
			mPlayers[i].transform.localPosition = new Vector3(Random.Range(-4, 4), 0, Random.Range(-5,0));

			mNum++;
			mUniNum++;
		}
        Debug.Log("Start is End");
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary> データが取れてくるまで待機 </summary>
    private IEnumerator WaitingForData()
    {
        while (!Singleton<GameStateManager>.Instance.IsInGame)
        {
            yield return null;
        }
        yield return true;
    }
}
