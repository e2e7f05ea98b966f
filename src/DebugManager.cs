/*
 * Keeps one debug-menu manager: Awake registers the first instance and destroys the game object of
 * any later one, and GetInstance, in debug builds only, loads and instantiates the menu prefab
 * when no instance is registered.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{
	private static readonly string PREFAB_PATH = "Debug/DebugMenu";
	
	public static DebugManager Instance { get { return GetInstance(); } }
	private static DebugManager instance;
	
	private void Awake()
	{
		Debug.Log("DebugManager Awake");
		if(instance != null) {
			Debug.Log("破棄");
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
	}

	void Start ()
	{
	}

	void Update ()
	{
	}

	public static DebugManager GetInstance()
	{
		if (Debug.isDebugBuild && instance == null) {
			var res = Resources.Load(PREFAB_PATH);
			Instantiate(res);
			Debug.Log("生成");
			res = null;
			Resources.UnloadUnusedAssets();
		}
		return instance;
	}
}
