/*
 * Text manager for "marquee_texts", whose rows go to TextData.MakeData with the "marquee_id"
 * column name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class MarqueeTexts : TextDataManagerBase<MarqueeTexts>
	{
		public MarqueeTexts() : base("marquee_texts", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			TextData.MakeData("marquee_id", csv, line, columnDic, out idnt, out data);
		}
	}
}
