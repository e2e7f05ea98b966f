/*
 * Text manager for "original_team_names"; each row goes to TextData.MakeData with the
 * "original_team_id" column name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class OriginalTeamNames : TextDataManagerBase<OriginalTeamNames>
	{
		public OriginalTeamNames() : base("original_team_names", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			TextData.MakeData("original_team_id", csv, line, columnDic, out idnt, out data);
		}
	}
}
