/*
 * Text table of shop_iap_point summaries, keyed like ShopIapPointDescriptions by
 * shop_iap_point_id, so both resolve with one ID.
 */
using System.Collections;

namespace DataBase
{
	public class ShopIapPointSummaries : TextDataManagerBase<ShopIapPointSummaries>
	{
		public ShopIapPointSummaries() : base( "shop_iap_point_summaries", 1 ) {}
		
		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			TextData.MakeData( "shop_iap_point_id", csv, line, columnDic, out idnt, out data );
		}
	}
}
