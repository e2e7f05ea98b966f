/*
 * Same singleton pattern as the master-data owner, applied to the managers in
 * DataDefine.AllOperationDataManager. Awake obtains each manager through reflection and parents it
 * here. SetupAll replaces their tables from a dictionary of CSV texts keyed by database name, one
 * manager per frame in a coroutine guarded by IsSetting. There is no local-load batch and no
 * region handling.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using DataBase;
using JsonFx.Json;

/// <summary>
/// オペレーションデータベースマネージャー.
/// </summary>
public class OperationDataManager : MonoBehaviour
{

	#region VARIABLE

	/// <summary>
	/// シングルトンのためのインスタンス
	/// </summary>
	protected static OperationDataManager instance = null;
	
	#endregion //VARIABLE

	/// <summary>
	/// コンパイルタイムに追加したマネージャー
	/// </summary>
	private List< IManagerBase > totalList = new List< IManagerBase > (); 
	
	#region PROPARTY
	
	/// <summary>
	/// シングルトンのためのインスタンスを取得する
	/// </summary>
	public static OperationDataManager Instance{
		get {
			return GetInstance ();
		}
		
	}

	/// <summary>
	/// DB未セットアップ
	/// </summary>
	public bool IsSetting {	get; private set; }
	
	#endregion //PROPARTY
	
	#region FUNCTION

	/// <summary>
	/// シングルトンのためのインスタンスを取得する
	/// </summary>
	/// 
	/// <returns>
	/// シングルトンのためのインスタンス
	/// </returns>
	public static OperationDataManager GetInstance ()
	{
		if (instance == null) {
			GameObject obj = new GameObject ();
			obj.AddComponent < OperationDataManager > ();
			obj.name = "OperationDataManager";
		}
		return instance;
	}
	
	/// <summary>
	/// オブジェクト破壊時
	/// </summary>
	public void OnApplicationQuit ()
	{
		if (instance != null) {
			UnityEngine.Object.Destroy (instance);
		} 
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake ()
	{
		if (instance != null) {
			UnityEngine.Object.Destroy (gameObject);
			return;
		} 
		UnityEngine.Object.DontDestroyOnLoad (gameObject);
		instance = this;
		Debug.Log ("OperationDataManager#Awake");
		IsSetting = false;
		
		// コンパイル時にリストアップしたマネージャーをセットアップする
		foreach (Type type in DataDefine.AllOperationDataManager) {
			try {
				// FlattenHierarchy finds the inherited public static GetInstance, whose call
				// creates the manager and runs its Awake.
				IManagerBase manager = type.InvokeMember ("GetInstance", 
			                                          BindingFlags.InvokeMethod | BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static,
			                                          null,
			                                          null,
			                                          null) as IManagerBase;
				if (null == manager) {
					throw new Exception ("OperationDataManager generate fail null type=" + type);
				}
				
				totalList.Add (manager);
				// 管理データベースをぶら下げる
				((MonoBehaviour)manager).transform.parent = this.transform;
			} catch (Exception e) {
				// Any failure is rethrown with the type name, which ends Awake.
				throw new Exception  ("OperationDataManager generate fail type=" + type + " e=" + e);
			}
		}
	}
	
	/// <summary>
	/// インスタンスの破棄
	/// </summary>
	public void OnDestroy ()
	{
		if (instance == this) {
			instance = null;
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
	/// 事前チェックを行い、例外時はエラーを吐く
	/// </summary>
	private void PreCheckAll ()
	{
		// Only one SetupAll can run at a time.
		if (IsSetting) {
			throw new Exception ("PreProcessAll fail is already in progress");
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
			// Yields once before each manager, spreading the parsing across frames.
			yield return 0;
			string databaseName = manager.DatabaseName;
			if (!datas.Contains (databaseName)) {
				Debug.LogWarning ("Database Setup not found database=" + 
				                  databaseName);
				success = false;
				continue;
			} 
			// Clearing first means a manager whose Setup fails ends up empty; the new data gets
			// master version 1.
			manager.Clear ();
			string data = (string)datas [databaseName];
			if (!manager.Setup (data,
			                    1)) {
				success = false;
			}
		}
		yield return 0;
		// Cleared one frame after the last manager, which lets a new SetupAll start.
		IsSetting = false;
	}
	#endregion //FUNCTION
	
}
