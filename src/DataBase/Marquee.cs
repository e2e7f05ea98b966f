/*
 * Row type and manager for "marquees"; each row is an id with start and end times kept as unparsed
 * strings.
 */
using System;
using System.Runtime.Serialization;

namespace DataBase
{
	[Serializable]
	public class MarqueeData : DataBasis
	{
		public readonly int marquee_id;
		public readonly string start_at;
		public readonly string end_at;

		private MarqueeData() { }

		protected MarqueeData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}

	//マスターで管理されているデータをアプリ立ち上げから終了まで保持しておくクラス。
	public class Marquees : ManagerBase<Marquees, MarqueeData>
	{
		/// <summary>
		/// Passes the data name, 1 and the marquee_id field name to ManagerBase.
		/// </summary>
		public Marquees() : base("marquees", 1, "marquee_id")
		{
		}
	}
}
