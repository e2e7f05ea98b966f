using System;

/// <summary>
/// Tags an enum member with the key of its text in the TextResources table; GetTextResourceKey
/// reads it back. A member may carry several keys told apart by an index (an int or an enum value
/// such as Shop.HistorySelectType); the one-argument form has index 0.
/// </summary>
[AttributeUsage( AttributeTargets.Field, AllowMultiple = true, Inherited = true )]
public class TextResourceKeyAttribute : LabelAttributeBase
{
	/// <summary>同じメンバに付いた複数のキーを区別する番号</summary>
	public int Index { get; private set; }

	public TextResourceKeyAttribute( string key ) : base( key )
	{
		Index = 0;
	}

	public TextResourceKeyAttribute( object index, string key ) : base( key )
	{
		Index = Convert.ToInt32( index );
	}
}

public static class TextResourceKeyAttributeExtensions
{
	/// <summary>
	/// Reads the TextResourceKeyAttribute key with the given index on an enum value; null when the
	/// member has none.
	/// </summary>
	public static string GetTextResourceKey( this Enum value, int index = 0 )
	{
		TextResourceKeyAttribute[] attrs = value.GetCustomAttributes<TextResourceKeyAttribute>();
		if( attrs == null ) return null;

		foreach( TextResourceKeyAttribute attr in attrs )
		{
			if( attr.Index == index ) return attr.Label;
		}
		return null;
	}
}
