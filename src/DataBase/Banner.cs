/*
 * Row type and manager for "banners". The readonly fields are filled by
 * SerializeHelper.Constructor during deserialization.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class BannerData : DataBasis
	{
		public readonly int banner_id;
		//JSonデータのキーに合わせて命名
		public readonly string assetbundle;
		public readonly string image;
		public readonly int jump_id;
		public readonly int draft_group_id;
		/// <summary>
		/// Validity times are kept as raw strings; nothing here parses them.
		/// </summary>
		public readonly string start_at;
		public readonly string end_at;

		private BannerData(){}

		protected BannerData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}

	//マスターで管理されているデータをアプリ立ち上げから終了まで保持しておくクラス。
	public class Banners : ManagerBase<Banners, BannerData>
	{
		/// <summary>
		/// Passes the data name, 1 and the banner_id field name to ManagerBase.
		/// </summary>
		public Banners() : base("banners", 1, "banner_id")
		{
		}
	}
}
