/*
 * Lets any enum value fetch its UrlAttribute label by calling LabelAttributeBase.Get through
 * GetUrl.
 */
using System;
using UnityEngine;

namespace Network
{
	public static class UrlAttributeExtensions
	{
		public static string GetUrl(this Enum value)
		{
			return LabelAttributeBase.Get<UrlAttribute>(value);
		}
	}
}
