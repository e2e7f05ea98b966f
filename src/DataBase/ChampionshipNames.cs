/*
 * Text manager for "championship_names"; MakeData passes the "open_number" column name to
 * TextData.MakeData for each csv row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class ChampionshipNames : TextDataManagerBase<ChampionshipNames>
	{
		public ChampionshipNames() : base("championship_names", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			TextData.MakeData("open_number", csv, line, columnDic, out idnt, out data);
		}
	}
}
