// Stand-in for the attributes of the JsonFx JSON library (namespace JsonFx.Json) used by the game's data classes.
using System;

namespace JsonFx.Json
{
	/// <summary>
	/// Marks a class or struct as one that is read and written as JSON. On a non-public field or
	/// property it takes that member into the JSON too (public ones are always in).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class JsonSerializableAttribute : Attribute
	{
	}

	/// <summary>
	/// Leaves a field or property out of the JSON, both when writing and when reading.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class JsonNonSerializedAttribute : Attribute
	{
	}
}
