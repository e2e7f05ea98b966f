/*
 * Copies the instance fields of an object to and from a SerializationInfo by field name, for
 * ISerializable types that hand their deserializing constructor and GetObjectData to these two
 * methods. Both methods read the same field list from reflection and skip fields marked
 * NonSerialized, so a field's name is its key in both directions. Enum fields are stored as Int32
 * on the way out and read back with GetInt32. After loading, the object gets an AfterSetup call if
 * it implements IDataAfterSetup.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;          // SerializationInfo構造定義. 
using System.Reflection;                     // GetValue/SetValue系デバッグ用.

/// コンストラクタとGetObjectDataの実装処理の補助関数.
public static class SerializeHelper
{
	/// コンストラクタを記述する.ISerializable.
	public static void Constructor( object obj, SerializationInfo info, StreamingContext context )
	{
		System.Type objType = obj.GetType();                      // タイプを取得.
		FieldInfo[] fieldInfos = objType.GetFields( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance );	// フィールド分ループ

		foreach ( FieldInfo fieldInfo in fieldInfos )
		{
			System.Type type = fieldInfo.FieldType;
			string fieldName = fieldInfo.Name;
			// NonSerialized属性されているuI系は、処理しない.
			if ( fieldInfo.IsDefined( typeof(NonSerializedAttribute), false ) ) continue;

			try{
				object col;
				// Enums are read as Int32 because GetObjectData converts them with Convert.ToInt32
				// before storing.
				if ( type.IsEnum ) col = info.GetInt32( fieldName );
				else col = info.GetValue( fieldName, type );
				
				fieldInfo.SetValue( obj, col );                     // Fieldにセットする.
			}
			catch ( Exception e ){ Debug.LogWarning( "Column Null error "+fieldName+" Constructor="+e ); }	
		}
		// Runs after every field has been tried, including any that failed and kept their previous
		// value, so AfterSetup can build derived state from the loaded fields.
		if ( typeof( IDataAfterSetup ).IsAssignableFrom( objType ) ) { ( (IDataAfterSetup)obj ).AfterSetup(); }	
	}
	
	/// GetObjectDataを記述する ISerializable
	public static void GetObjectData( object obj, SerializationInfo info, StreamingContext context )
	{
		System.Type objType = obj.GetType();                   // タイプを取得.
		FieldInfo[] fieldInfos = objType.GetFields( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance );	// フィールド分ループ

		foreach ( FieldInfo fieldInfo in fieldInfos )
		{
			System.Type type = fieldInfo.FieldType;
			string fieldName = fieldInfo.Name;
			
			// NonSerialized属性されているuI系は、処理しない.
			if ( fieldInfo.IsDefined( typeof(NonSerializedAttribute), false ) ) continue;

			object col = fieldInfo.GetValue( obj );
			if ( type.IsEnum ){
				// An enum whose value does not fit in Int32 makes Convert.ToInt32 throw here.
				col = Convert.ToInt32( col );
				info.AddValue( fieldName, col );	// セパレータ付追加
			}else{
				info.AddValue( fieldName, col );	// セパレータ付追加
			}
		}
	}
}
