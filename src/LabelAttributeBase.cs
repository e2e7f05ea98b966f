using System;
using System.Reflection;

/// <summary>
/// Base of the attributes that tag an enum member with one string (LabelAttribute,
/// TextResourceKeyAttribute, Network.UrlAttribute); Get reads that string back.
/// </summary>
[AttributeUsage( AttributeTargets.Field, AllowMultiple = false, Inherited = true )]
public abstract class LabelAttributeBase : Attribute
{
	/// <summary>属性に指定した文字列</summary>
	public string Label { get; private set; }

	protected LabelAttributeBase( string str )
	{
		Label = str;
	}

	/// <summary>
	/// Returns the string of the TAttr attribute on the enum member of value, or null when value
	/// names no single member or the member carries no TAttr.
	/// </summary>
	public static string Get<TAttr>( Enum value )
		where TAttr : LabelAttributeBase
	{
		if( value == null ){ throw new ArgumentNullException( "value" ); }

		FieldInfo info = value.GetType().GetField( value.ToString() );
		if( info == null ) return null;

		TAttr attr = Attribute.GetCustomAttribute( info, typeof(TAttr), false ) as TAttr;
		return ( attr != null ) ? attr.Label : null;
	}
}
