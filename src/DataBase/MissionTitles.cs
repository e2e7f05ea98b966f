/*
 * Text manager for "mission_titles", whose rows go to TextData.MakeData with the "mission_id"
 * column name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class MissionTitles : TextDataManagerBase<MissionTitles>
	{
		public MissionTitles() : base("mission_titles", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			TextData.MakeData("mission_id", csv, line, columnDic, out idnt, out data);
		}
	}
}
