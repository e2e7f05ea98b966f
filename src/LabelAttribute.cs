using System;

/// <summary>
/// Tags an enum member with a name (a scene name, a sound clip name, a text resource key) that
/// GetLabel reads back.
/// </summary>
public class LabelAttribute : LabelAttributeBase
{
	public LabelAttribute( string label ) : base( label )
	{
	}
}

public static class LabelAttributeExtensions
{
	/// <summary>
	/// Reads the LabelAttribute text on an enum value; null when the member has none.
	/// </summary>
	public static string GetLabel( this Enum value )
	{
		return LabelAttributeBase.Get<LabelAttribute>( value );
	}
}
