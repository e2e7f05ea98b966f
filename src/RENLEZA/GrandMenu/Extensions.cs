/*
 * Reads custom attributes from the enum field declaring a value, found by its ToString name. Null
 * is returned when no field has that name, as for an undefined number.
 */
using System;
using System.Reflection;

namespace RENLEZA.GrandMenu
{
	/// <summary>
	/// 各EnumのExtensions 
	/// </summary>
	internal static class Extensions
	{
		/// <summary>
		/// Enumの指定の属性を取得
		/// </summary>
		public static T GetAttribute<T>(this Enum value) where T : Attribute
		{
			var member = value.GetType().GetField(value.ToString());
			if (member == null)
			    return null;
			return Attribute.GetCustomAttribute(member, typeof(T)) as T;
		}

		/// <summary>
		/// Enumの指定の属性をすべて取得
		/// </summary>
		public static T[] GetAttributes<T>(this Enum value) where T : Attribute
		{
			var member = value.GetType().GetField(value.ToString());
			if (member == null)
			    return null;
			return Attribute.GetCustomAttributes(member, typeof(T)) as T[];
		}
	}
}
