/*
 * Keeps one identifier string for the device across calls and sessions. Get reads it from a file
 * in the private path, and if nothing was loaded it creates a new GUID string and saves it there.
 * Reset deletes the file, so the next Get creates a new identifier, and GetMyUIID is the same as
 * Get.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// 端末固有.
public class UiidUtility
{
	private static readonly string UIID_SAVE_FILE = "uiid.sav";

	/// 文字列以外の型の復元を拒否する.
	private sealed class StringOnlyBinder : SerializationBinder
	{
		public override Type BindToType( string assemblyName, string typeName )
		{
			// Rejects every type name the formatter asks to bind, so saved data that needs a type
			// lookup fails instead of being rebuilt.
			throw new SerializationException( "type not allowed. type=[" + typeName + "]" );
		}
	}

	/// 端末UIID取得 有効桁数の都合上、都度生成ではなく保存ししておく.
	public static string Get()
	{
		string uiid = null;
		Utility.EasyLoad( Utility.GetPrivatePath(), UIID_SAVE_FILE, true, ( stream ) =>{
			// .NET3.5のBinaryLibはiOS実機で不具合が発生する場合がある.
			System.Runtime.Serialization.IFormatter form = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			form.Binder = new StringOnlyBinder();

			// A payload that is not a string fails this cast. If the callback never runs, uiid
			// stays null and a new one is made below.
			uiid = (string)form.Deserialize( stream );
			return true;
		});

		// GUIDを取得.
		if( string.IsNullOrEmpty( uiid ) )
		{
			var guid = System.Guid.NewGuid();
	 		// The default GUID text is 36 characters in hyphenated 8-4-4-4-12 groups.
	 		uiid = guid.ToString();

			Utility.EasySave( Utility.GetPrivatePath(), UIID_SAVE_FILE, true, ( stream ) =>{
				// .NET3.5のBinaryLibはiOS実機で不具合が発生する場合がある.
				System.Runtime.Serialization.IFormatter form = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

				form.Serialize( stream, uiid );
				return true;
			});
		}
		return uiid;
	}

	/// 端末固有の再抽選.
	public static void Reset()
	{
		Utility.EasyDeleteFile( Utility.GetPrivatePath(), UIID_SAVE_FILE );
	}

	/// 端末UIID取得.
	public static string GetMyUIID()
	{
		return Get();
	}
}
