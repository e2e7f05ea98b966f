/*
 * Text table of shop_iap_point descriptions; TextData.MakeData takes each CSV row's identifier
 * from the shop_iap_point_id column.
 */
using System.Collections;

namespace DataBase
{
	public class ShopIapPointDescriptions : TextDataManagerBase<ShopIapPointDescriptions>
	{
		public ShopIapPointDescriptions() : base( "shop_iap_point_descriptions", 1 ) {}

		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			TextData.MakeData( "shop_iap_point_id", csv, line, columnDic, out idnt, out data );
		}
	}
}
