/*
 * Marker with no data, repeatable on fields, base of the scene attributes.
 */
using System;

namespace RENLEZA.GrandMenu
{
	[AttributeUsage( AttributeTargets.Field, AllowMultiple = true)]
	internal class ShortcutMenuAttribute : Attribute
	{
		public ShortcutMenuAttribute() : base()
		{
		}
	}
}
