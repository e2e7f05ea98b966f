using UnityEngine;
using System;
using System.Reflection;                                           

//=================================================================
// enumの属性メッセージを取得する
//	※説明
//	Enum_Type.Mesage.GetCustomAttribute<EnumMessageAttribute>().Message
//	・拡張メソッドは静的クラスで定義する
// 	・第１引数にthis修飾子で、拡張するクラス/インスタンスを指定
//=================================================================
public static class AttributeExtension
{
    /// <summary>Enumの名前を指定して、SpriteAttributeを返す.</summary>
    /// <param name="value">
    /// 取得するメンバキー名.setType.Enum値の名前
    /// </param>
    /// <returns>
    /// 見つからないときは、nullです.
    /// 本体が見つからない場合は、ArgumentNullExceptionが返されます.
    /// </returns>
    public static SpriteAttribute GetSpriteAttribute( this Enum value )
	{
		SpriteAttribute[] objs = value.GetCustomAttributes<SpriteAttribute>();   // 指定カテゴリ一覧取得(SpriteAttributeのリスト取得)
		// Null both when the value names no member and when the member carries no SpriteAttribute.
		return ( null != objs && 0<objs.Length ) ? objs[0] : null;               // 先頭のみ返す.
	}

	/// <summary>指定した要素の属性を検索する.</summary>
	/// <typeparam name="TAttr">検索する属性</typeparam>
	/// <param name="element">属性を返す要素</param>
	/// <param name="inherit">
	/// 継承階層の上位にある祖先を検索する場合は true。
	/// 現在のメンバのみを確認する場合は false
	/// </param>
	/// <returns>
	/// <typeparamref name="TAttr"/> にキャスト可能な要素が含まれている配列
	/// </returns>
	/// <exception cref="ArgumentNullException">
	/// 「<paramref name="element"/>」 パラメータは null です。
	/// </exception>
	/// <exception cref="InvalidCastException">
	/// <typeparamref name="TAttr"/> が配列に格納された型の基本型のとき
	/// </exception>
	public static TAttr[] GetCustomAttributes<TAttr>( this MemberInfo element, bool inherit = default(bool) )
		where TAttr : Attribute
	{
		// Checked explicitly because an extension method can be invoked on a null reference.
		if( element == null ){ throw new ArgumentNullException( "element" ); }

		return element.GetCustomAttributes( typeof(TAttr), inherit ) as TAttr[];
	}

	/// <summary>指定した要素の属性を検索する.</summary>
	/// <typeparam name="TAttr">検索する属性</typeparam>
	/// <param name="value">属性を返す要素</param>
	/// <param name="inherit">
	/// 継承階層の上位にある祖先を検索する場合は true。
	/// 現在のメンバのみを確認する場合は false
	/// </param>
	/// <returns>
	/// <typeparamref name="TAttr"/> にキャスト可能な要素が含まれている配列。
	/// 
	/// <paramref name="value"/> と同一の参照先が含まれていない場合を含む。
	/// 属性が見つからないときは、nullです。
	/// </returns>
	/// <exception cref="ArgumentNullException">
	/// 「<paramref name="value"/>」 パラメータは null です。
	/// </exception>
	/// <exception cref="InvalidCastException">
	/// <typeparamref name="TAttr"/> が配列に格納された型の基本型のとき
	/// </exception>
	public static TAttr[] GetCustomAttributes<TAttr>( this Enum value, bool inherit = default(bool) )
		where TAttr : Attribute
	{
		if( value == null ){ throw new ArgumentNullException( "value" ); }

		// ToString gives a member name only for a single defined value. An undefined value such as
		// (MyEnum)99 gives "99", and combined flags give "A, B". No field matches either, so null
		// is returned.
		FieldInfo info = value.GetType().GetField( value.ToString() );
		if( info == null ) return null;

		// A member without the attribute gives an empty array, not null.
		return info.GetCustomAttributes( typeof(TAttr), inherit ) as TAttr[]; // MemberInfoを呼び出す
	}
	
	/// <summary>指定した要素の属性を検索する(先頭のみ).</summary>
	/// <typeparam name="TAttr">検索する属性</typeparam>
	/// <param name="value">属性を返す要素</param>
	/// <returns>
	/// <typeparamref name="TAttr"/> にキャスト可能な要素が含まれている配列。
	/// 
	/// <paramref name="value"/> と同一の参照先が含まれていない場合を含む。
	/// 属性が見つからないときは、nullです。
	/// </returns>
	/// <exception cref="ArgumentNullException">
	/// 「<paramref name="value"/>」 パラメータは null です。
	/// </exception>
	/// <exception cref="InvalidCastException">
	/// <typeparamref name="TAttr"/> が配列に格納された型の基本型のとき
	/// </exception>
	public static TAttr GetCustomAttribute<TAttr>( this Enum value )
		where TAttr : Attribute
	{
		TAttr[] objs = value.GetCustomAttributes< TAttr >();          		// 指定カテゴリ一覧取得(SpriteAttributeのリスト取得)
		// Only the first match is returned.
		return ( null == objs || 0 >= objs.Length ) ? (TAttr)null : objs[ 0 ];
	}
}
