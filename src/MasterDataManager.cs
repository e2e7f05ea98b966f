/*
 * Singleton that owns every manager type listed in DataDefine.AllMasterDataManager: Awake creates
 * each one through its static GetInstance by reflection and parents it under this object. It also
 * holds the current Region, read from saved data in Awake, and refreshes localized text whenever
 * the region changes. LoadLocalAll and SetupAll run as coroutines that handle one manager per
 * frame in list order. IsLoading and IsSetting keep a second batch from starting while one runs.
 * ClearAll and DumpLogAll run at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using DataBase;
using JsonFx.Json;

/// <summary>
/// マスターデータマネージャー.
/// </summary>
public class MasterDataManager : MonoBehaviour
{

	#region VARIABLE

	/// <summary>
	/// シングルトンのためのインスタンス
	/// </summary>
	protected static MasterDataManager instance = null;

	/// <summary>
	/// Backing field for Region; the setter keeps RegionString in step with it.
	/// </summary>
	private static DataBase.Region region;
	
	#endregion //VARIABLE

	/// <summary>
	/// コンパイルタイムに追加したマネージャー
	/// </summary>
	private List< IManagerBase > totalList = new List< IManagerBase >(); 

	#region PROPARTY

	/// <summary>
	/// シングルトンのためのインスタンスを取得する
	/// </summary>
	public static MasterDataManager Instance{
		get {
			return GetInstance ();
		}
		
	}

	/// <summary>
	/// 初期化済みフラグ
	/// </summary>
	public bool IsLoading {	get; private set; }
	
	/// <summary>
	/// DB未セットアップ
	/// </summary>
	public bool IsSetting {	get; private set; }

	public static string RegionString { get; private set; }

	public static Region Region { 
		get {
			return region;
		}

		set {
			region = value;
			RegionString = value.ToString ();

			{
				// Only the CTLocalize objects that FindObjectsOfType returns when the region is
				// set get ChangeText.
				var objs = FindObjectsOfType(typeof(CTLocalize)) as CTLocalize[];
				foreach (var obj in objs) {
					obj.ChangeText ();
				}
			}
		}
	}

	#endregion //PROPARTY
	
	#region FUNCTION

	/// <summary>
	/// シングルトンのためのインスタンスを取得する
	/// </summary>
	/// 
	/// <returns>
	/// シングルトンのためのインスタンス
	/// </returns>
	public static MasterDataManager GetInstance ()
	{
		if (instance == null) {
			GameObject obj = new GameObject ();
			obj.AddComponent < MasterDataManager > ();
			obj.name = "MasterDataManager";
		}
		return instance;
	}

	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	public void OnApplicationQuit ()
	{
		if (instance != null) {
			UnityEngine.Object.Destroy (instance);
		} 
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake ()
	{
		if (instance != null) {
			UnityEngine.Object.Destroy (gameObject);
			return;
		} 
		UnityEngine.Object.DontDestroyOnLoad (gameObject);
		instance = this;
		Debug.Log ("MasterDataManager#Awake");
		IsLoading = false;	
		IsSetting = false;

		// A saved region value outside the enum is reset to 0 and saved before it is used.
		if (!Enum.IsDefined(typeof(Region), SaveDataManager.Data.region)){
			SaveDataManager.Data.region = 0;
			SaveDataManager.Instance.Save ();
		}

		Region = (Region)SaveDataManager.Data.region;
		Debug.Log ("setup Region=" + Region);

		// コンパイル時にリストアップしたマネージャーをセットアップする
		foreach (Type type in DataDefine.AllMasterDataManager) {
			try {
				// FlattenHierarchy lets the public static GetInstance inherited from ManagerBase
				// be found on the subclass type. Calling it creates the manager and runs its
				// Awake, including any local setup.
				IManagerBase manager = type.InvokeMember ("GetInstance", 
			                                          BindingFlags.InvokeMethod | BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static,
			                                          null,
			                                          null,
			                                          null) as IManagerBase;
				if (null == manager) {
					throw new Exception ("MasterDataManager generate fail null type=" + type);
				}

				totalList.Add (manager);
				// 管理データベースをぶら下げる
				((MonoBehaviour)manager).transform.parent = this.transform;
			} catch (Exception e) {
				// Any failure is rethrown with the type name, which stops the rest of Awake.
				throw new Exception  ("MasterDataManager generate fail type=" + type + " e=" + e);
			}
		}
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void OnDestroy ()
	{
		if (instance == this) {
			instance = null;
		}
	}


	/// <summary>
	/// 事前チェックを行い、例外時はエラーを吐く
	/// </summary>
	private void PreCheckAll ()
	{
		// Either batch flag blocks both LoadLocalAll and SetupAll until the running coroutine
		// clears it.
		if (IsLoading ||
		    IsSetting) {
			throw new Exception ("PreProcessAll fail is already in progress");
		}
	}

	/// <summary>
	/// 全てのローカルデータをロードする 
	/// <para>
	/// 読み込み完了 コールバックを呼び出す
	/// </para>
	/// </summary>
	public void LoadLocalAll (Action< bool >callback = null)
	{

		PreCheckAll ();
		// The flag is set before the coroutine starts and cleared only at its end.
		IsLoading = true;
		StartCoroutine (LoadLocalAllProcess (callback));
	}


	/// <summary>
	/// Loads the local all process.
	/// <param name="callback">コールバック関数</param>
	/// </summary>
	private IEnumerator LoadLocalAllProcess (Action < bool > callback)
	{
		bool success = true;
		foreach (var manager in totalList) {
			// Yields once before each manager. A failed Load clears success but the remaining
			// managers still load.
			yield return 0;
			if (!manager.Load ()) {
				success = false;
			}
		}
		yield return 0;
		IsLoading = false;
		if (null != callback) {
			// The callback gets true only if every manager loaded.
			callback (success);
		}
	}

	/// <summary>
	/// 全てのデータをクリアする
	/// </summary>
	public void ClearAll ()
	{
		foreach (var manager in totalList) {
			manager.Clear ();
		}
	}

	/// <summary>
	/// 全てのデータのデバッグログ
	/// </summary>
	public void DumpLogAll ()
	{
		foreach (var manager in totalList) {
			manager.DumpLog ();
		}
	} 

	/// <summary>
	/// お知らせのDB更新でのセットを想定
	/// </summary>
	/// 
	/// <param name='datas'>
	/// Datas.
	/// </param>
	public void SetupAll (IDictionary datas)
	{
		PreCheckAll ();
		IsSetting = true;
		StartCoroutine (SetupAllProcess (datas));
    }

	private IEnumerator SetupAllProcess (IDictionary datas)
    {
		bool success = true;	
		foreach (var manager in totalList) {
			yield return 0;
			string databaseName = manager.DatabaseName;
			// A manager whose DatabaseName is missing from datas keeps its current table.
			if (!datas.Contains (databaseName)) {
				Debug.LogWarning ("Database Setup not found database=" + 
				                  databaseName);
				success = false;
				continue;
			} 
			// The manager is cleared before Setup, so a failed Setup leaves it empty rather than
			// with its old data; the new data gets master version 1.
			manager.Clear ();
			string data = (string)datas [databaseName];
			if (!manager.Setup (data,
			                    1)) {
				success = false;
			}
		}
		yield return 0;
		// No callback is taken, so callers can only watch IsSetting turn false.
		IsSetting = false;
    }
	#endregion //FUNCTION

}
