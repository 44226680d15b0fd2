using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 지역화 텍스트 시트를 읽어 키별로 들고 있는다. (DataIOManager.LoadBaseAll 이 채운다.)
/// 시트 한 줄 = 키 열(baseLocalTextFirstKey) + 언어 열("ko_KR", "en_US").
/// </summary>
public class LocalTextDataIOManager
{
	public const string baseLocalTextFirstKey = "KEY";

	private const string SHEET_NAME = "LocalText";

	public static Dictionary<string, Hashtable> localTextTable = new Dictionary<string, Hashtable>();

	private LocalTextDataIOManager()
	{
	}

	//모든 언어가 한 시트에 열로 들어 있다.
	public static string GetSheetNameByLanguage()
	{
		return SHEET_NAME;
	}

	public static bool LoadBaseLocalTextFromTable( List<Hashtable> tableList )
	{
		if( tableList == null )
		{
			return false;
		}

		localTextTable.Clear();
		foreach( Hashtable table in tableList )
		{
			string key = table[baseLocalTextFirstKey] as string;
			if( !string.IsNullOrEmpty( key ) )
			{
				localTextTable[key] = table;
			}
		}
		return true;
	}
}
