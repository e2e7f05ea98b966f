/*
 * Holds one keyed table of TData records per concrete manager, filled either from CSV text or from
 * a binary cache file under the cache path. Each subclass is a singleton MonoBehaviour:
 * GetInstance creates a GameObject, and Awake registers the component, clears the table and, when
 * DataDefine.IsUseLocal is set, parses the CSV under Resources through LocalSetup. Setup turns
 * rows into records through the overridable MakeData and keys them by an id field or a running
 * index. It replaces the table only after every row passes. Save and Load write and read that
 * table behind a magic string and version header. The static accessors all go through GetInstance,
 * so the first read creates the manager.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;
using UnityEngine;

namespace DataBase
{
	/// <summary>
	/// パラメータデータベースの原型となるクラス
	/// </summary>
	public abstract class ManagerBase < TManager , TData > : MonoBehaviour,
	       IManagerBase, IDataAfterSetup 
	       where TManager : ManagerBase < TManager, TData > , new ()
	       where TData : DataBasis
	{

		#region STATIC_VARIABLE

		/// <summary>
		/// デフォルトコメント
		/// </summary>
		protected static readonly string[] DEFAULT_COMMENTS = new string[]{  };

		/// <summary>
		/// デフォルトヘッダーライン
		/// </summary>
		protected static readonly int DEFAULT_HEADER_LINE = 0;

		/// <summary>
		/// コメント行マーク
		/// </summary>
		protected static readonly string COMMENT_ROW_MARK = "0";

		/// <summary>
		/// データ行マーク
		/// </summary>
		protected static readonly string DATA_ROW_MARK = "1";

		/// <summary>
		/// Iphoneのデータ行マーク
		/// </summary>
		protected static readonly string IPHONE_DATA_ROW_MARK = "2";

		/// <summary>
		/// Androidのデータ行マーク
		/// </summary>
		protected static readonly string ANDROID_DATA_ROW_MARK = "3";

		/// <summary>
		/// Type name of the concrete manager; used as the GameObject name and as the prefix of
		/// every log line.
		/// </summary>
		public static readonly string managerName = typeof(TManager).Name;

		/// <summary>
		/// インデックス行マーク
		/// </summary>
		protected static readonly string INDEX_ROW_MARK = "9";

		/// <summary>
		/// デフォルト識別子フィールド
		/// </summary>
		protected static readonly string DEFAULT_IDNT_FIELD = "id";

		/// <summary>
		/// セーブマジック
		/// </summary>
		protected static readonly string SAVE_MAGIC = "ManagerBase";

		/// <summary>
		/// 管理用ベースバージョン
		/// </summary>
		protected static readonly int MANAGER_BASE_VERSION = 1;

		/// <summary>
		/// LOCALデータベースのバージョン
		/// </summary>
		protected static readonly int LOCAL_MASTER_VERASION = 0;

		#endregion //STATIC_VARIABLE

		#region VARIABLE

		/// <summary>
		/// 固有のインスタンス
		/// </summary>
		protected static TManager instance = null;

		/// <summary>
		/// 管理用バージョン ( データから派生したマネージャー事の管理バージョン)
		/// </summary>
		protected readonly int managerVersion;

		/// <summary>
		/// オートインデクスカラム名( 空値の場合は自動生成 中身がある場合はTdataのメンバ名)
		/// </summary>
		protected readonly string autoIdnt;

		/// <summary>
		/// オートコメント 特定のコメント文字で始まったカラムをコメントカラムとみなし、対象外にする
		/// </summary>
		protected readonly bool autoComment;

		#endregion //VALIABLE

		#region CONSTRUCTOR

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ManagerBase (string databaseName,
		                    int managerVersion,
		                    string autoIdnt,
		                    bool autoComment)
		{
			DatabaseName = databaseName;
			this.managerVersion = managerVersion;
			this.autoIdnt = autoIdnt;
			this.autoComment = autoComment;
			// Starts with an empty table and MasterVersion 0 so the table is never null before a
			// setup.
			Clear ();
		}

		/// <summary>
		/// コンストラクタ ( オートコメント有効 )
		/// </summary>
		public ManagerBase (string databaseName,
		                    int managerVersion,
		                    string autoIdnt)
			: this (databaseName,
			        managerVersion,
			        autoIdnt,
			        true)
		{
		}

		/// <summary>
		/// コンストラクタ ( デフォルト識別子フィールドを使用 )
		/// </summary>
		public ManagerBase (string databaseName,
		                    int managerVersion)
			: this (databaseName,
			        managerVersion,
			        DEFAULT_IDNT_FIELD)
		{
		}

		#endregion //CONSTRUCTOR

		#region PROPARTY

		/// <summary>
		/// 固有のインスタンスを取得する
		/// </summary>
		public static TManager Instance {
			get {
				return GetInstance();
			}
		}

		/// <summary>
		/// インスタンスの有無
		/// </summary>
		public static bool IsExistInstance{ get{  return instance != null; } }

		/// <summary>
		/// データベース名称
		/// </summary>
		public string DatabaseName{ get; protected set; }
	
		/// <summary>
		/// バージョン
		/// </summary>
		public int MasterVersion{ get; protected set; }

		/// <summary>
		/// データディクショナリ
		/// </summary>
		protected Dictionary < string, TData > Dictionary{ get; set; }

		/// <summary>
		/// チェック用ハッシュ辞書
		/// </summary> 
		protected Dictionary < string, string > Hash{ get; set; }

		/// <summary>
		/// ハッシュチェック機構の有効化フラグ
		/// </summary>
		protected static bool CheckHash{ get; set; }

		#endregion //PROPARTY

		#region FUNCTION

		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		/// 
		/// <returns>
		/// The instance.
		/// </returns>
		public static TManager GetInstance ()
		{
			// AddComponent runs Awake at once, and Awake sets instance, so the return below
			// already sees the new component.
			if (instance == null) {
				GameObject obj = new GameObject ();
				obj.AddComponent < TManager > ();
				obj.name = managerName;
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
			// A second component of the same manager type destroys its own GameObject and leaves
			// the registered instance in place.
			if (instance != null) {
				UnityEngine.Object.Destroy (gameObject);
				return;
			} 
			UnityEngine.Object.DontDestroyOnLoad (gameObject);
			// The cast yields this object when the concrete class is the one given as TManager.
			instance = this as TManager;

			Debug.Log (managerName + 
			           "#Awake");
			Clear ();

			// If local setup fails, the table stays the empty one from Clear, because Setup
			// assigns its result only on success.
			if (DataDefine.IsUseLocal) {

				try {
					// localファイルのセットアップ
					LocalSetup ();
				} catch (Exception e) {
					Debug.BreakOrThrow ("fatal error " + 
					           managerName +
					           " local-setup data fail e=" +
					           e.ToString ());	

				}
			}

		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public void OnDestroy ()
		{
			// The static slot is cleared only when the registered object is destroyed, so removing
			// a duplicate in Awake leaves it set.
			if (instance == this) {
				instance = null;
			}
		}

		#region FILE_CONTROL

		/// <summary>
		/// セーブ処理
		/// </summary>
		public void Save ()
		{
			// The file name comes from DataDefine.SAVE_NAME with DatabaseName, so each database
			// has its own cache file.
			string file = string.Format (DataDefine.SAVE_NAME, 
		                                        DatabaseName);

            bool ret = Utility.EasySave(Utility.GetCachePath(), file, true, delegate(System.IO.Stream stream)
            {

				// Stream layout, which Load reads back in the same order: the magic string, base
				// version, manager version, master version and count, all as strings, then a key
				// and a serialized TData for each entry.
				var bf = new BinaryFormatter ();
				bf.Serialize (stream,
				              SAVE_MAGIC);
				bf.Serialize (stream,
				              MANAGER_BASE_VERSION.ToString ());
				bf.Serialize (stream,
				              managerVersion.ToString ());
				bf.Serialize (stream,
				              MasterVersion.ToString ());
				bf.Serialize (stream,
					Dictionary.Count.ToString ());
				foreach (var pair in Dictionary) {
					bf.Serialize (stream,
					              pair.Key);
					bf.Serialize (stream,
					              pair.Value);
				}
				Debug.Log(managerName + 
				          "#Save success version=" + 
				          MasterVersion + " count=" +
				          Dictionary.Count);
				return true;
			});
			// A failed save is only logged; the method returns nothing.
			if (!ret) {
				Debug.LogWarning (managerName +
				                  " save fail");	
			}
		}


		/// <summary>
		/// ロード処理
		/// </summary>
		public bool Load ()
		{
			string file = string.Format (DataDefine.SAVE_NAME, 
		                                        DatabaseName);

            bool ret = Utility.EasyLoad(Utility.GetCachePath(), file, true, delegate(System.IO.Stream stream)
            {
				var bf = new BinaryFormatter ();
				string magic = (string)bf.Deserialize (stream);
				
				// Each header check returns false from the delegate before the table is touched,
				// so a mismatched file leaves the current table and version as they were.
				if (magic != SAVE_MAGIC) {
					Debug.LogWarning (managerName +
					                  " load wrong magic " +
					                  " load=[" + 
					                  magic + 
					                  "] now=[" +
					                  SAVE_MAGIC + 
					                  "]");
					return false;
				}
				
				// Versions are stored as strings and parsed back; a value that is not an integer
				// makes int.Parse throw.
				int baseVersion = int.Parse ((string)bf.Deserialize (stream));
				if (baseVersion != MANAGER_BASE_VERSION) {
					Debug.LogWarning (managerName +
					                  " load wrong manager-base-version" +
					                  " load=" + 
					                  baseVersion + 
					                  " now=" + 
					                  MANAGER_BASE_VERSION);
					return false;
				}
				int manVersion = int.Parse ((string)bf.Deserialize (stream));
				// managerVersion comes from the subclass constructor, so raising it there makes
				// older cache files for that database fail to load.
				if (manVersion != managerVersion) {
					Debug.LogWarning (managerName +
					                  " load wrong manager-version" +
					                  " load=" + 
					                  manVersion + 
					                  " now=" + 
					                  managerVersion);
					return false;
				}
			
				// The master version is not checked; it is restored together with the records.
				int version = int.Parse ((string)bf.Deserialize (stream));
			
				// Entries go into a new dictionary that replaces the table only after all of them
				// are read; a repeated key makes Add throw.
				var dic = new Dictionary < string, TData > ();
				// Example: a file saved with 3 entries holds "3" here, and the loop then reads
				// three key/value pairs.
				long count = long.Parse ((string)bf.Deserialize (stream));
			
				for (long i = 0; i < count; i++) {
					string key = (string)bf.Deserialize (stream);
					var value = (TData)bf.Deserialize (stream);
					dic.Add (key,
					            value);
				}		
				this.Dictionary = dic; 
				this.MasterVersion = version;
				Debug.Log (managerName +
				           "#Load success version=" + 
				          	 version + " count=" +
				           Dictionary.Count);	
			
				// 読み込み完了処理  
				AfterSetup ();
			
				return true;
			});

			// ダンプログ
			if (ret && 
		    	DataDefine.IsDumpAfterSetup) {
				// The dump runs only after a successful load and only when
				// DataDefine.IsDumpAfterSetup is set.
				this.DumpLog ();
			}

			if (!ret) {
				Debug.LogWarning (managerName +
				                  " load fail");		
			}
			return ret;
		}

		/// <summary>
		/// ディクショナリをクリアする
		/// </summary>
		public void Clear ()
		{
			// Clear leaves an empty table with version 0. Reset below leaves the table null, after
			// which Count returns 0 while the other static accessors need a Clear or setup first.
			Dictionary = new Dictionary < string, TData > (); 
			MasterVersion = 0;	
		}

		/// <summary>
		/// ディクショナリをリセットする
		/// </summary>
		public void Reset ()
		{
			if (Dictionary != null) {
				Dictionary.Clear ();
				Dictionary = null;
			}	
		}

		/// <summary>
		/// ローカルマスターデータをセットアップする
		/// </summary> 
		public virtual void LocalSetup ()
		{
			// Resource path from DataDefine.RESOURCE_NAME with DatabaseName; the BOM is removed
			// before parsing, and the data gets LOCAL_MASTER_VERASION as its master version.
			string path = string.Format (DataDefine.RESOURCE_NAME, DatabaseName);
			var csvtext = Resources.Load (path) as TextAsset;
			string setupText = Utility.EraseUtfBom (csvtext.text);
			bool ret = Setup (setupText,
			                  LOCAL_MASTER_VERASION);
			// Setup reports failure by returning false, so it is turned into an exception here for
			// Awake to catch and report.
			if (!ret) {
				throw new Exception (managerName +
				                     " local-setup data fail path=" +
				                     path);
			}
		}

		#endregion //LILE_CONTROL

		/// <summary>
		/// CSVデータを解析して、マネージャーのセットアップを行う
		/// </summary>
		/// 
		/// <returns>
		/// セットアップの成否
		/// </returns>
		/// 
		/// <param name='text'>
		/// テキスト
		/// </param>
		public bool Setup (string text,
		                   int version)
		{
			bool success = false;
			// Starts at -1 so that a failure before the row loop is logged as line=-1.
			int line = -1;
			try {
				// コメント文字列をセットする。
				CsvReader.CommentTokens = DEFAULT_COMMENTS;
				// The result is indexed [row, column]: GetLength(0) counts rows and column 0 holds
				// each row's mark.
				var data = CsvReader.Analyze (text);
				var dic = new Dictionary < string, TData > ();   
				var hash = new Dictionary < string, string > ();
				// CheckHash is static, and a static in a generic class is separate for each closed
				// type, so this choice applies to this manager type only.
				SetCheckingHash ();
				IDictionary columnDic = null;
				// Running key used only when autoIdnt is null.
				int index = 0;
		
				// ParseしたCSVデータを一行ずつ解析する
				for (line = DEFAULT_HEADER_LINE; line < data.GetLength (0); line++) {
					
					// コメントオートの場合
					if (autoComment) {
		
						// Row marks: "9" names the columns, "1" is data on every platform, "2" is
						// iPhone-only data, "3" is Android-only data, and "0" is a comment.
						string header = data [line, 0];
						// IndexLineはカラム解析に使用する 他のコメント行は無視する
						if (INDEX_ROW_MARK == header &&
						    null == columnDic) {
							columnDic = new Dictionary < string, int > ();
							// Maps each non-blank column name to its column number, starting after
							// the mark column; a repeated name makes Add throw and fails the whole
							// setup.
							for (int column = 1; column < data.GetLength (1); column++) {
								string columnName = data [line, column].Trim ();
								if (!string.IsNullOrEmpty (columnName)) {
									columnDic.Add (columnName,
							             		column);
								}
								
							}
							continue;
						} else if (ANDROID_DATA_ROW_MARK == header ||
						           IPHONE_DATA_ROW_MARK == header) {
							// 実行中のプラットフォーム向けでないデータ行はスキップする
							bool isIphone = Application.platform == RuntimePlatform.IPhonePlayer;
							// Example: on an iPhone a "2" row gives true == true and is kept,
							// while a "3" row is skipped; on any other platform the reverse holds.
							if ((IPHONE_DATA_ROW_MARK == header) != isIphone) {
								continue;
							}
						} else if (DATA_ROW_MARK == header) {
							// 特別なデータ行マークの場合は何もしない
							;	
						} else {
							// 記載ミスを防ぐため、コメント行以外でデータを2項目以上に入力している場合は、ログを出す
							
							if ((COMMENT_ROW_MARK != header) && 
				    			(!CsvReader.IsEmptyLine (data, line))) {
								Debug.LogWarning (managerName +
								                  "#Setup wrong comment mark=[" + 
						            				header +
							            			"] line=" + 
							            			line);	
								// 警告にとどめておく
							}
							continue;
						}	
		
					}
					string idnt;
					TData record;
					//各データに分類して変数へ格納
					MakeData (data,
					          line, 
					          columnDic, 
					          out idnt,
					          out record);
					// Without an id field the record must report no id, and accepted rows get keys
					// "0", "1", "2" and so on in row order.
					if (autoIdnt == null) {
						if (!string.IsNullOrEmpty (idnt)) {
							throw new Exception ("not empty idnt=[" + 
						                    		idnt +
							                     "]");
						}
						idnt = index.ToString ();
						index++;
					} else {
						// With an id field, both the id and the record are required.
						if (string.IsNullOrEmpty (idnt)) {
							throw new Exception ("empty idnt");
						}
						if (null == record) {
							throw new Exception ("empty data");
						}
					}
		            
					// A repeated id throws and abandons the whole setup.
					if (dic.ContainsKey (idnt)) {
						throw new Exception ("exist idnt=[" + 
					            				 idnt + "] data=" +
					                             record);
					}
		            
					dic.Add (idnt,
					         record);   
					// Stores the MD5 of each record at setup time; Get compares the record against
					// it later.
					if (CheckHash) {
						hash.Add (idnt, 
			                 	  Encoders.MD5Encoder.Encrypt (record));
					}
		        }
		
				// The table, hashes and version are assigned together only after every row passes;
				// any exception before this keeps the previous ones.
				this.Dictionary = dic;
				this.Hash = hash;
				this.MasterVersion = version;
				Debug.Log (managerName +
				                  "#Setup success version=" +
				                  version + " count=" +
				                  dic.Count);	

				// セットアップ済みの通知  
				AfterSetup ();
			
				// AfterSetup runs inside the try, so an exception from an override makes Setup
				// return false even though the new table is already in place.
				success = true;	
			} catch (Exception e) {
				// The log names the row index being parsed when the exception was thrown.
				Debug.LogWarning (managerName +
				                  "#Setup fail line=" + 
				                  line + 
				                  " e=" + 
				                  e);
			}
			// ダンプログ
			if (success && 
		    	DataDefine.IsDumpAfterSetup) {
				this.DumpLog ();
			}
				
			return success;
		}

		/// <summary>
		/// ファイルを削除する
		/// </summary>
		public void DeleteFile ()
		{
			string file = string.Format (DataDefine.SAVE_NAME, 
		                                        DatabaseName);
			// The cache path is followed directly by the same file name that Save uses.
			string path = string.Format ("{0}{1}", 
			                             Utility.GetCachePath (),
			                             file);
			Debug.LogWarning ("path=" + path);
			if (System.IO.File.Exists (path)) {
				System.IO.File.Delete (path);
			}
		}

		#region VIRTUAL_FUNCTION

		/// <summary>
		/// Setups the data.
		/// </summary>
		/// 
		/// <returns>
		/// The data.
		/// </returns>
		/// 
		/// <param name='csv'>
		/// Csv.
		/// </param>
		protected virtual void MakeData (string[,] csv,
		                                int line,
		                                IDictionary columnDic,
		                                out string idnt,
		                                out TData data)
		{
			Type type = typeof(TData); 
			// The true argument lets Activator use a non-public parameterless constructor;
			// SetupData then fills the record from this row using the column map.
			data = (TData)Activator.CreateInstance (type,
		               							    true);
			data.SetupData (csv, 
			            	line,
			                columnDic);

			if (autoIdnt == null) {
				idnt = null;
			} else {
				// Reads the field named by autoIdnt by reflection and converts it to text; a null
				// field value throws here, which fails the setup.
				idnt = type.InvokeMember (autoIdnt, 
			                          	  BindingFlags.GetField,
			                          	  null, 
			                          	  data,
			                          	  null).ToString ();
			}
		}

		/// <summary>
		/// セットアップ済み通知
		/// </summary>
		public virtual void AfterSetup ()
		{
		}

		#endregion VIRTUAL_FUNCTION


		#region STATIC_FUNCTION

		/// <summary>
		/// デバッグ用ダンプログ
		/// </summary>
		public void DumpLog ()
		{
			Debug.Log ("===== START =========================");
			Debug.Log ("Manager = " + this);
			Debug.Log ("ManagerVersion = " + managerVersion);
			Debug.Log ("MastartVersion = " + MasterVersion);
			// Count is static and reads the registered instance's table.
			Debug.Log ("Count = " + Count);
			var dic = Dictionary;
			foreach (var item in dic) {
				Debug.Log ("[" + 
				           item.Key + 
				           "] = " +
				           item.Value);
			}
			Debug.Log ("====== END ========================");
		}

		/// <summary>
		/// すべての識別子を取得する
		/// </summary> 
		/// 
		/// <returns>
		/// すべての識別子
		/// </returns>
		public static Dictionary < string, TData>.KeyCollection AllIdnt { 
			get {
				// Returns the dictionary's live key view; a later Setup, Load or Clear replaces
				// the dictionary, and a view taken earlier keeps showing the old one.
				var dic = GetInstance ().Dictionary;
				return dic.Keys;
			}
		}

		/// <summary>
		/// すべてのデータを取得する
		/// </summary> 
		/// 
		/// <returns>
		/// すべてのデータ
		/// </returns>
		public static Dictionary < string, TData>.ValueCollection AllData { 
			get {
				var dic = GetInstance ().Dictionary;
				return dic.Values;
			}
		}

		/// <summary>
		/// すべてのデータを取得する
		/// </summary> 
		/// 
		/// <returns>
		/// すべてのデータ
		/// </returns>
		public static TData[] AllDataToArray {
			get {
				var dic = GetInstance ().Dictionary;
				// Unlike AllData, this copies the values into a new array, giving a snapshot.
				TData[] ret = new TData[dic.Values.Count];
				dic.Values.CopyTo (ret, 
			                   0);
				return ret;
			}
		}

		/// <summary>
		/// 登録数を取得する
		/// </summary> 
		/// 
		/// <returns>
		/// 登録数
		/// </returns>
		public static long Count {
			get {
				var dic = GetInstance ().Dictionary;
				// Checks for null so that Count still works after Reset.
				if (dic != null) { 
					return dic.Count;
				}
				return 0;
			}
		}

		/// <summary>
		/// 指定識別子が存在するか
		/// </summary>
		/// 
		/// <returns>
		/// The contains identifier.
		/// </returns>
		/// 
		/// <param name='idnt'>
		/// Idnt.
		/// </param>
		public static bool ContainsId (string idnt)
		{
			var dic = GetInstance().Dictionary;
			return dic.ContainsKey (idnt);	
		}

		/// <summary>
		/// 識別文字を元にデータを取得する
		/// </summary> 
		/// 
		/// <returns>
		/// 指定インデックスのデータ
		/// </returns>
		public static TData Get (string idnt)
		{
			var dic = GetInstance ().Dictionary;
			TData record;
			// An unknown id returns null rather than throwing.
			if (!dic.TryGetValue (idnt, out record)) {
				return null;
			}

			// The check runs only when this database enabled hashing and
			// Network.NetworkDefine.CheckCheatCSV is set. A record with no stored hash logs an
			// error and returns null. A record whose MD5 differs from the one stored at setup is
			// reported to UserCheat but still returned.
			if (CheckHash &&
			    Network.NetworkDefine.CheckCheatCSV) {
				var hash = GetInstance ().Hash;
				string hashedRecord;

				if (!hash.TryGetValue (idnt, out hashedRecord)) {
					Debug.LogError ("Checking CSV of Cheat Error");
					return null;
				}
		
				if (hashedRecord != Encoders.MD5Encoder.Encrypt (record)) {
					GameStateManager.Instance.UserCheat.RecordCheatCSV (managerName,
				                                                        idnt,
				                                                        hashedRecord,
				                                                        record);
				}
			}
			return record;

		}

		/// <summary>
		/// 識別文字を元にデータを取得する
		/// </summary> 
		/// 
		/// <returns>
		/// 指定インデックスのデータ
		/// </returns>
		public static TData Get (int idnt)
		{
			// Numeric ids are looked up as text, so Get(5) finds the key "5".
			return Get (idnt.ToString ());
		}

		/// <summary>
		/// CSVデータ改竄チェックフラグを、有効にする。
		/// </summary>
		protected void SetCheckingHash ()
		{
			// Only these four database names turn hash checking on; every other name turns it off.
			switch (DatabaseName) {
			case "game_constants":
			case "players":
			case "skills":
			case "player_types":
				Debug.Log ("SetCheckingHash()->" + DatabaseName);
				CheckHash = true;
				break;
			default:
				CheckHash = false;
				break;
			}
		}
		#endregion //STATIC_FUNCTION

		#endregion //FUNCTION
	}

}
