/*
 * Text table for quest names; TextData.MakeData keys each CSV row by its quest_id column.
 */
using System.Collections;

namespace DataBase
{
	public class QuestNames : TextDataManagerBase<QuestNames>
	{
		public QuestNames() : base( "quest_names", 1 ) {}
		
		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			TextData.MakeData( "quest_id", csv, line, columnDic, out idnt, out data );
		}
	}
}
