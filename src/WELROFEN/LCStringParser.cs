/*
 * Converts between CSV text and a list of Hashtables, one per data row, keyed by the header row's
 * cells. SplitCSV breaks the text into rows of cells, and ParseCSVToTableList maps each row onto
 * the header. ParseTableListToCSV writes a header line from the key order, then one line per table
 * through AppendCSVLine, which quotes cells where needed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN String Parser. CSV 문자열 <-> List<Hashtable> (첫 줄이 키).
	/// 쉼표, 따옴표, 줄바꿈이 들어간 셀은 따옴표로 감싼다.
	/// </summary>
	public class LCStringParser
	{
		#region Constructors
		private LCStringParser(){}
		#endregion

		#region Functions

		public static bool ParseCSVToTableList ( string csvString, out List<Hashtable> tableList )
		{
			return LCStringParser.ParseCSVToTableList ( csvString, out tableList, null );
		}

		/// <summary>
		/// CSV 를 줄마다 Hashtable 로 바꾼다. 첫 줄이 키이고, firstColumnName 이 있으면 첫 열의 키로 쓴다.
		/// </summary>
		public static bool ParseCSVToTableList ( string csvString, out List<Hashtable> tableList, string firstColumnName )
		{
			tableList = null;
			if( string.IsNullOrEmpty( csvString ) )
			{
				return false;
			}

			List<List<string>> rowList = LCStringParser.SplitCSV ( csvString );
			// Text holding only blank lines or trailing zero characters splits into no rows and
			// fails here.
			if( rowList.Count <= 0 )
			{
				LCDebug.LogWarning ( "LCStringParser.ParseCSVToTableList : No Header" );
				return false;
			}

			List<string> keyList = rowList[0];
			if( !string.IsNullOrEmpty( firstColumnName ) )
			{
				// This overwrites the first cell of the header list, so every row's first column
				// is stored under the given name.
				keyList[0] = firstColumnName;
			}

			tableList = new List<Hashtable>();
			for( int i = 1; i < rowList.Count; i++ )
			{
				List<string> row = rowList[i];
				Hashtable table = new Hashtable();
				for( int j = 0; j < keyList.Count; j++ )
				{
					// A short row gets empty strings for its missing columns, cells past the
					// header's count are dropped, and a repeated header name keeps the later
					// column.
					table[ keyList[j] ] = ( j < row.Count ) ? row[j] : string.Empty;
				}
				tableList.Add( table );
			}
			return true;
		}

		/// <summary>
		/// List<Hashtable> 을 CSV 로 바꾼다. 열 순서는 sortOrder, 없으면 나오는 키 순서.
		/// </summary>
		public static bool ParseTableListToCSV ( List<Hashtable> tableList, out string csvString, List<string> sortOrder )
		{
			csvString = null;
			if( tableList == null )
			{
				return false;
			}

			List<string> keyList = sortOrder;
			if( keyList == null )
			{
				keyList = new List<string>();
				foreach( Hashtable table in tableList )
				{
					foreach( object key in table.Keys )
					{
						if( !keyList.Contains( key.ToString() ) )
						{
							keyList.Add( key.ToString() );
						}
					}
				}
			}

			StringBuilder builder = new StringBuilder();
			LCStringParser.AppendCSVLine ( builder, keyList );
			List<string> row = new List<string>();
			foreach( Hashtable table in tableList )
			{
				row.Clear();
				foreach( string key in keyList )
				{
					// A key absent from a table gives null, which Convert.ToString turns into an
					// empty cell.
					row.Add( System.Convert.ToString( table[key] ) );
				}
				builder.Append( '\n' );
				LCStringParser.AppendCSVLine ( builder, row );
			}
			csvString = builder.ToString();
			return true;
		}

		private static void AppendCSVLine ( StringBuilder builder, List<string> cellList )
		{
			for( int i = 0; i < cellList.Count; i++ )
			{
				if( i > 0 )
				{
					builder.Append( ',' );
				}
				string cell = cellList[i] ?? string.Empty;
				// Example: the cell a"b,c is written as "a""b,c".
				if( cell.IndexOfAny( new char[]{ ',', '"', '\n', '\r' } ) >= 0 )
				{
					builder.Append( '"' ).Append( cell.Replace( "\"", "\"\"" ) ).Append( '"' );
				}
				else
				{
					builder.Append( cell );
				}
			}
		}

		/// <summary>
		/// CSV 를 줄/셀로 나눈다. 따옴표 안의 쉼표와 줄바꿈은 셀에 포함하고, "" 는 " 로 읽는다. 빈 줄은 건너뛴다.
		/// </summary>
		private static List<List<string>> SplitCSV ( string csvString )
		{
			csvString = csvString.TrimEnd( '\0' );   // 복호화한 표 끝의 0 패딩은 표가 아니다
			List<List<string>> rowList = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool isQuoted = false;

			// The loop runs one step past the end with a made-up newline, so the last cell and row
			// are flushed even without a closing line break.
			for( int i = 0; i <= csvString.Length; i++ )
			{
				char c = ( i < csvString.Length ) ? csvString[i] : '\n';
				if( isQuoted )
				{
					// Inside quotes, a doubled quote yields one quote. A lone quote only ends
					// quoting, so any text after it, up to the next comma, joins the same cell.
					if( c == '"' && i + 1 < csvString.Length && csvString[i + 1] == '"' )
					{
						cell.Append( '"' );
						i++;
					}
					else if( c == '"' )
					{
						isQuoted = false;
					}
					else if( i < csvString.Length )
					{
						cell.Append( c );
					}
				}
				else if( c == '"' )
				{
					isQuoted = true;
				}
				else if( c == ',' )
				{
					row.Add( cell.ToString() );
					cell.Length = 0;
				}
				else if( c == '\r' || c == '\n' )
				{
					if( c == '\r' && i + 1 < csvString.Length && csvString[i + 1] == '\n' )
					{
						i++;
					}
					row.Add( cell.ToString() );
					cell.Length = 0;
					// A row of one empty cell, that is a blank line, is skipped; a line of only
					// commas is kept.
					if( row.Count > 1 || row[0].Length > 0 )
					{
						rowList.Add( row );
					}
					row = new List<string>();
				}
				else
				{
					cell.Append( c );
				}
			}
			return rowList;
		}

		#endregion
	}
}
