using System.Collections;
using UnityEngine;

/// <summary>
/// 지역화 텍스트 조회. LocalTextDataIOManager 가 읽은 시트에서 키와 언어("ko_KR", "en_US")로 찾는다.
/// </summary>
public static class LocalTextData
{
	public static LC_LANGUAGE CheckLanguage()
	{
		if( Application.systemLanguage == SystemLanguage.Korean )
		{
			return LC_LANGUAGE.KOREAN;
		}
		return LC_LANGUAGE.ENGLISH;
	}

	//없는 키는 키 그대로 돌려준다.
	public static string GetLocalText( string key, string languageKey )
	{
		Hashtable table;
		if( key == null || !LocalTextDataIOManager.localTextTable.TryGetValue( key, out table ) )
		{
			return key;
		}

		string text = table[languageKey] as string;
		if( string.IsNullOrEmpty( text ) )
		{
			return key;
		}
		return text;
	}
}
