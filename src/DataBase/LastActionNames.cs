/*
 * Text manager for "last_action_names"; each csv row goes to TextData.MakeData with the
 * "shoot_type_id" column name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class LastActionNames : TextDataManagerBase<LastActionNames>
	{
		public LastActionNames() : base("last_action_names", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			TextData.MakeData("shoot_type_id", csv, line, columnDic, out idnt, out data);
		}
	}
}
