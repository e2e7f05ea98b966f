using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class GachaNames : TextDataManagerBase<GachaNames>
	{
		public GachaNames() : base("gacha_names", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			// The "text" column supplies the identifier.
			TextData.MakeData("text", csv, line, columnDic, out idnt, out data);
		}
	}
}
