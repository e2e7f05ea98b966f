using System.Collections.Generic;
using System.IO;

namespace DataBase
{
	/// <summary>
	/// Turns master-data CSV text into a table of cells through TextFieldParser: comma separated,
	/// fields may be quoted, cells are not trimmed.
	/// </summary>
	public static class CsvReader
	{
		/// <summary>
		/// 行頭がこのいずれかで始まる行はコメントとして読み飛ばす
		/// </summary>
		public static string[] CommentTokens = new string[0];

		/// <summary>
		/// [行, 列] の表を返す。列数は一番長い行に合わせ、足りないセルは空文字になる。
		/// Blank lines and comment lines are left out.
		/// </summary>
		public static string[,] Analyze(string text)
		{
			var rows = new List<string[]>();
			int columns = 0;
			var parser = new TextFieldParser(new StringReader(text ?? string.Empty));
			parser.Delimiters = new string[] { "," };
			parser.HasFieldsEnclosedInQuotes = true;
			parser.TrimWhiteSpace = false;
			parser.CommentTokens = CommentTokens ?? new string[0];
			while (!parser.EndOfData)
			{
				string[] fields = parser.ReadFields();
				if (fields == null)
				{
					break;
				}
				rows.Add(fields);
				if (fields.Length > columns)
				{
					columns = fields.Length;
				}
			}

			var table = new string[rows.Count, columns];
			for (int row = 0; row < rows.Count; row++)
			{
				for (int column = 0; column < columns; column++)
				{
					table[row, column] = column < rows[row].Length ? rows[row][column] : string.Empty;
				}
			}
			return table;
		}

		/// <summary>
		/// True when the line holds data in fewer than two cells, so it carries no record (the
		/// row mark alone, or nothing). ManagerBase warns about unmarked lines that are not empty.
		/// </summary>
		public static bool IsEmptyLine(string[,] data, int line)
		{
			int filled = 0;
			for (int column = 0; column < data.GetLength(1); column++)
			{
				if (!string.IsNullOrEmpty(data[line, column]) && data[line, column].Trim().Length > 0)
				{
					filled++;
				}
			}
			return filled < 2;
		}
	}
}
