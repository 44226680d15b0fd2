using System.Collections.Generic;
using System.Text;

/// <summary>
/// CSV 텍스트를 [열, 줄] 격자로 나눈다. 격자 크기는 [최대 열 수 + 1, 줄 수 + 1] 이고 빈 칸은 null.
/// 따옴표로 감싼 셀 안의 쉼표와 "" 를 읽는다. (줄은 먼저 '\n' 으로 나눈다.)
/// </summary>
public class CSVReader
{
	public static string[,] SplitCsvGrid( string csvText )
	{
		string[] lines = csvText.Split( '\n' );

		int width = 0;
		List<string[]> rowList = new List<string[]>();
		for( int i = 0; i < lines.Length; i++ )
		{
			string[] row = SplitCsvLine( lines[i] );
			rowList.Add( row );
			if( row.Length > width )
			{
				width = row.Length;
			}
		}

		string[,] outputGrid = new string[width + 1, lines.Length + 1];
		for( int y = 0; y < rowList.Count; y++ )
		{
			string[] row = rowList[y];
			for( int x = 0; x < row.Length; x++ )
			{
				outputGrid[x, y] = row[x];
			}
		}
		return outputGrid;
	}

	//한 줄을 셀로 나눈다. 빈 줄은 셀이 없다.
	public static string[] SplitCsvLine( string line )
	{
		line = line.TrimEnd( '\r' );
		List<string> cellList = new List<string>();
		if( line.Length == 0 )
		{
			return cellList.ToArray();
		}

		StringBuilder cell = new StringBuilder();
		bool isQuoted = false;
		for( int i = 0; i < line.Length; i++ )
		{
			char c = line[i];
			if( isQuoted )
			{
				if( c == '"' && i + 1 < line.Length && line[i + 1] == '"' )
				{
					cell.Append( '"' );
					i++;
				}
				else if( c == '"' )
				{
					isQuoted = false;
				}
				else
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
				cellList.Add( cell.ToString() );
				cell.Length = 0;
			}
			else
			{
				cell.Append( c );
			}
		}
		cellList.Add( cell.ToString() );
		return cellList.ToArray();
	}
}
