/*
 * Row type and manager for "android_assetbundles", where each row is a path and a hash; the
 * serialization constructor fills the readonly fields through SerializeHelper.Constructor.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class AssetBundleData : DataBasis
	{
		public readonly string path;
		public readonly string hash;
		
		private AssetBundleData(){}
	
		protected AssetBundleData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}
	
	public class AssetBundles : ManagerBase<AssetBundles, AssetBundleData>
	{
		/// <summary>
		/// Here the key field is path, a string, and not a numeric id.
		/// </summary>
		public AssetBundles() : base("android_assetbundles", 1, "path")
		{
		}
	}
}
