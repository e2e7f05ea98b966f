/*
 * Splits CSV-style text into records, where each ReadFields call returns the fields of the next
 * record. The text is loaded from a Resources path, a TextReader or a TextAsset and split into
 * lines. AnalyzeFields skips blank and comment lines and joins lines while a quoted field stays
 * open. AnalyzeRow and AnalyzeColumn cut each line at the Delimiters. After each real read,
 * AnalyzeFields runs again in test mode to look ahead without moving and set EndOfData. All parse
 * failures surface as MalformedLineException, and ErrorLine and ErrorLineNumber keep the line
 * being parsed at that moment.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using StringBuilder = System.Text.StringBuilder;
using UnityEngine;

//###############################################################
// クラス.
//###############################################################
/// <summary>csvライプラリ.資料.</summary>
/// <see cref="https://msdn.microsoft.com/ja-jp/library/6hd41b4h(v=vs.100).aspx"/>
public class TextFieldParser
{
	/// <summary>.</summary>
	public class MalformedLineException : Exception
	{
        /// <summary>.</summary>
        public MalformedLineException( string message )
            : base( message )
        {
        }
	}

	/// <summary>
	/// .
	/// </summary>
	public bool EndOfData { get; private set; }

	/// <summary>コメント扱いにするトークン.</summary>
	public string[] CommentTokens { get; set; }

	/// <summary>区切り文字列.</summary>
	public string[] Delimiters { get; set; }

	/// <summary>クオーテーションで囲むかどうか.</summary>
	public bool HasFieldsEnclosedInQuotes { get; set; }

	/// <summary>前後にスペースするかどうか.</summary>
	public bool TrimWhiteSpace { get; set; }

	/// <summary>.エラー調査用行番号.</summary>
	public long LineNumber { get; private set; }

	/// <summary>エラー決着の行.</summary>
	public string ErrorLine { get; private set; }

	/// <summary>エラー決着の行番号.</summary>
	public long ErrorLineNumber { get; private set; }

	//-----------------------------------------------
	// プライベートパーツ.

	/// <summary>クオーテーション記号.</summary>
	private static readonly char MARK_QUOTATION = '\"';

	/// <summary>解析元.</summary>
	private string[] source;

	//-----------------------------------------------
	// メソッド.
	//-----------------------------------------------
	/// <summary>.</summary>
	private TextFieldParser()
	{
		EndOfData = false;
		// With no delimiters set, every line comes back as one field, so callers set Delimiters
		// before reading.
		CommentTokens = new string[ 0 ];
		Delimiters = new string[ 0 ];
		HasFieldsEnclosedInQuotes = false;
		TrimWhiteSpace = true;

		LineNumber = -1;

		source = null;
		ClearError();
	}

	/// <summary>.</summary>
	/// <param name="path">.</param>
	public TextFieldParser( string path )
		: this()
	{
		// Resources.Load returns null for a missing asset, so the next line then throws
		// NullReferenceException.
		TextAsset txt = Resources.Load( path ) as TextAsset;
		string source = Utility.EraseUtfBom( txt.text );
		SetSource( source );
	}

	/// <summary>コンストラクタ.</summary>
	/// <param name="reader">.</param>
	public TextFieldParser( TextReader reader )
		: this()
	{
		string source = reader.ReadToEnd();
		// The reader is closed here, so it cannot be reused after construction.
		reader.Close();
		SetSource( source );
	}

	/// <summary>コンストラクタ.</summary>
	/// <param name="asset">.</param>
	public TextFieldParser( TextAsset asset )
		: this()
	{
		string source = Utility.EraseUtfBom( asset.text );
		SetSource( source );
	}

	/// <summary>解析元を設定する.</summary>
	/// <param name="text">CSVのString.</param>
	private void SetSource( string text )
	{
		// CRLF becomes LF before the split, so "a,b\r\nc" gives the lines "a,b" and "c". A
		// trailing newline leaves a final empty line, which is skipped as blank.
		source = text.Replace( "\r\n", "\n" ).Split( '\n' );
		LineNumber = 0;
		// This first end check runs before callers can set CommentTokens, so at this point comment
		// lines still count as data.
		UpdateEndFlag();
	}

	/// <summary>.</summary>
	private void ClearError()
	{
		ErrorLine = string.Empty;
		ErrorLineNumber = -1;
	}

	/// <summary>.</summary>
	/// <remarks>
	/// EndOfDataの値を見て dataがない時は
	/// 例外スローしないようにすること.
	/// </remarks>
	/// <returns>.</returns>
	public string[] ReadFields()
	{
		// Returns null at the end instead of throwing.
		if( EndOfData ) return null;

		return AnalyzeFields( false );
	}

	/// <summary>.</summary>
	private void UpdateEndFlag()
	{
		// エンドフラグ更新.
		EndOfData = ( AnalyzeFields( true ) == null );

		// A LineNumber of -1 marks an exhausted parser.
		if( EndOfData ){ LineNumber = -1; }
	}

	/// <summary>.</summary>
	/// <param name="test">.</param>
	private string[] AnalyzeFields( bool test )
	{
		string[] result = null;

		try
		{
			List<string> line = null;

			bool continueLine = false;

			// 正常にデータ1行を検出できるまでループ.
			long index = LineNumber;
			// Lines are consumed from LineNumber until one complete record is built. Rows that
			// return null (blank or comment lines outside quotes) are passed over.
			for( ; index < source.Length; )
			{
				string text = source[ index ];

				ErrorLineNumber = index;
				ErrorLine       = text;

				// 1行チェック
				List<string> rowColumns = AnalyzeRow( text, ref continueLine, test );
				index ++;
				if( null == rowColumns )
				{
					continue;
				}

				// 前提がなければ、当該をそのままセット.
				if( null == line )
				{
					line = rowColumns;
				}
				// 前提があるなら、区切りを挟んで結合
				else
				{
					// The first piece of a continuation line extends the last field, which is the
					// open quoted one, and the remaining pieces become new fields. For example,
					// the lines a,"x and y",b give a, xy and b with the default trimming, or a,
					// x\ny and b without it.
					line[ line.Count - 1 ] += rowColumns[ 0 ];
					rowColumns.RemoveAt( 0 );

					line.AddRange( rowColumns );
				}

				// クオーテーションが閉じていれば1行完了.
				if( !continueLine )
				{
					break;
				}
			}

			// どこまで行っても閉じられていない.
			if( continueLine )
			{
				// The input ran out while a quoted field was still open.
				throw new MalformedLineException( "not found end quoation." );
			}

			if( !test && null == line )
			{
				// A real read found only blank or comment lines, for example when comment tokens
				// were set after the end flag was first computed.
				throw new MalformedLineException( "nothing data." );
			}

			if( null != line )
			{
				result = line.ToArray();
			}

			ClearError();

			if( !test )
			{
				// Only real reads advance the position, so the look-ahead in test mode never
				// consumes a line.
				LineNumber = index;

				// The nested call uses test mode and never reaches this block, so the recursion
				// stops after one level.
				UpdateEndFlag();
			}
		}
		catch( MalformedLineException e )
		{
			throw e;
		}
		catch( Exception e )
		{
			// Any other error, such as a bad index, is wrapped so that callers only need to catch
			// MalformedLineException.
			throw new MalformedLineException( "fail e=" + e );
		}

		return result;
	}

	/// <summary>.</summary>
	/// <param name="text">.</param>
	/// <param name="continueLine">.</param>
	/// <param name="test">.</param>
	private List<string> AnalyzeRow( string text, ref bool continueLine, bool test )
	{
		int index = 0;
		if( !continueLine )
		{
			// Blank and comment checks apply only outside quotes. Inside a quoted field an empty
			// line adds a newline to the field.
			if( 1 > text.Length )
			{
				return null;
			}

			// コメント行ならスキップ.
			if( CheckStartsWithArray( text, ref index, CommentTokens ) )
			{
				return null;
			}
		}

		List<string> list = new List<string>();
		// In test mode the row is not split, and the empty list only signals that a data line
		// exists.
		if( !test )
		{
			for( ; ; )
			{
				bool newLine;
				// Columns are cut until one reports the end of the line. "a," gives "a" and then
				// "", because the empty remainder still yields one field.
				string one = AnalyzeColumn( text, ref index, out newLine, ref continueLine );
				list.Add( one );

				if( newLine ){ break; }
			}
		}

		return list;
	}

	/// <summary>.</summary>
	/// <param name="text">.</param>
	/// <param name="index">.</param>
	/// <param name="newLine">.</param>
	/// <param name="continueLine">.</param>
	private string AnalyzeColumn( string text, ref int index, out bool newLine, ref bool continueLine )
	{
		StringBuilder sb = new StringBuilder();

		int initial = index;
		newLine = false;
		bool delimited = false;
		while( index < text.Length )
		{
			// 直前データで改行されているなら、クオーテーション終了か継続チェック.
			if( continueLine )
			{
				// Inside quotes, a quote at the end of the line closes the field, a doubled quote
				// adds one literal quote, and a quote followed by a delimiter closes the field. A
				// quote followed by anything else throws.
				char c = text[ index ++ ];
				if( MARK_QUOTATION == c )
				{
					// クオーテーションが直で閉じているなら問題なし
					if( index >= text.Length )
					{
						// 継続解除.
						continueLine = false;
						break;
					}
					// 2連続なら、エスケープと見なしクオーテーションを追加.
					else if( MARK_QUOTATION == ( c = text[ index ++ ] ) )
					{
						sb.Append( MARK_QUOTATION );
					}
					// 単一なら終了扱い.
					else
					{
						// 良く判らないが、継続解除扱い.
						continueLine = false;

						// 一文字後退.
						-- index;
						if( CheckStartsWithArray( text, ref index, Delimiters ) )
						{
							delimited = true;
							break;
						}
						else
						{
							throw new MalformedLineException( "wrong end quoation. index=" + index + " line-text=[" + text + "]" );
						}
					}
				}
				else
				{
					// クオーテーション内のデータ.
					sb.Append( c );
				}

				// ここまで来たら、改行の継続確認.
				continue;
			}
			else
			{
				// 区切り文字チェック.
				if( CheckStartsWithArray( text, ref index, Delimiters ) )
				{
					delimited = true;
					break;
				}

				char c = text[ index ++ ];

				// クオーテーションのチェック.
				// ※本当にこっちが先でいいのか良く判らない。区切り文字のチェック中にクオーテーションで挟むのはどういう時なんだろう.
				if( HasFieldsEnclosedInQuotes && MARK_QUOTATION == c )
				{
					// クオーテーションの開始は1文字目限定.
					if( ( index - 1 ) != initial )
					{
						// A quote counts as an opening quote only at the first character of a
						// field. When HasFieldsEnclosedInQuotes is false, quotes are ordinary
						// characters.
						throw new MalformedLineException( "wrong start quoation. index=" + ( index - 1 ) + " line-text=[" + text + "]" );
					}

					// 継続.
					continueLine = true;
				}
				else
				{
					// 通常データ.
					sb.Append( c );
				}

				// ここまで来たら、改行のチェック.
				continue;
			}
		}

		// 改行チェック.
		newLine = ( !delimited && index >= text.Length );

		// クオーテーション記号で囲んでいる時の改行は\nに直しておく.
		if( newLine )
		{
			if( continueLine )
			{
				// Marks the line break inside a quoted field that continues on the next line.
				sb.Append( '\n' );
			}
		}

		string result = sb.ToString();

		// スペースの前後をトリム.
		if( TrimWhiteSpace )
		{
			// Trimming also removes the newline added above and any spaces at the edges of quoted
			// text.
			result = result.Trim();
		}
		return result;
	}

	/// <summary>.</summary>
	/// <param name="text">.</param>
	/// <param name="index">.</param>
	/// <param name="array">.</param>
	private static bool CheckStartsWithArray( string text, ref int index, string[] array )
	{
		bool step = false;
		string test = text.Substring( index );
		// Tokens are tried in array order and the first match wins. For example, with [",", ",,"]
		// the single comma always wins, so longer tokens must come first.
		foreach( string one in array )
		{
			step = test.StartsWith( one, StringComparison.Ordinal );
			if( step )
			{
				string str = test.Substring( 0, one.Length );
				step = ( str == one );
				if( !step )
				{
					// 先頭が↓の文字だった場合は警告抑制.
					if( test[ 0 ] != '\u30FC' )
					{
						Debug.LogWarning( "Follow up with failed String#StartsWith. test=[" + str + "] check=[" + one + "]" );
					}
				}
				// 一致
				else
				{
					// 入力位置をすすめる.
					index += one.Length;
					break;
				}
			}
		}

		return step;
	}
}
