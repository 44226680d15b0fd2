using System.Collections;
using System.Collections.Generic;

using WELROFEN;

/// <summary>
/// 유저 저장 데이터 테이블. 각 줄은 "saveKey", "saveValue", "saveState" 문자열 셀을 갖는다.
/// 테이블마다 DataIOManager 를 통해 저장소의 CSV 파일 하나로 읽고 쓴다.
/// </summary>
public static class GLManager
{
	private const string SAVE_KEY = "saveKey";
	private const string SAVE_VALUE = "saveValue";
	private const string SAVE_STATE = "saveState";

	private const string SAVE_DATA_NAME = "SaveData";
	private const string COSTUME_DATA_NAME = "CostumeData";
	private const string ITEM_DATA_NAME = "ItemData";
	private const string ACHIEVE_DATA_NAME = "AchieveData";

	//코스튬 잠금 상태는 costumeDataTableList[7 + ID] 부터.
	private const int COSTUME_STATE_START = 7;
	//업적 성공/보상 상태는 achievemantTableList[21 + ID] 부터.
	private const int ACHIEVE_STATE_START = 21;

	private const int ITEM_COUNT = 64;
	private const int COSTUME_COUNT = 64;
	private const int ACHIEVE_COUNT = 64;

	private static readonly List<string> sortOrder = new List<string>() { SAVE_KEY, SAVE_VALUE, SAVE_STATE };

	// 0 최고 점수, 1 코인, 2 공격 레벨, 3 속도 레벨, 4 방어 레벨, 5 장착 무기, 6 BGM 볼륨, 7 SFX 볼륨
	public static List<Hashtable> saveDataTableList = new List<Hashtable>();
	// 0 a코인, 1 장착 코스튬, 7 + ID 코스튬 잠금 ("Off" 잠김, "On" 보유)
	public static List<Hashtable> costumeDataTableList = new List<Hashtable>();
	// 무기 ID 별 잠금 ("Off" 잠김, "On" 보유)
	public static List<Hashtable> itemDataTableList = new List<Hashtable>();
	// (int)E.ACHIEVEMANT 진행도, 21 + ID 성공(saveValue)/보상(saveState), [2].saveState 축복(2배) 상태
	public static List<Hashtable> achievemantTableList = new List<Hashtable>();

	//기본값으로 테이블을 만든다.
	public static void InitializeSaveKeyList()
	{
		saveDataTableList.Clear();
		string[] saveDefaults = new string[] { "0", "0", "0", "0", "0", "0", "1", "1" };
		for( int i = 0; i < saveDefaults.Length; i++ )
		{
			saveDataTableList.Add( MakeRow( i, saveDefaults[i], "Off" ) );
		}

		costumeDataTableList.Clear();
		for( int i = 0; i < COSTUME_STATE_START + COSTUME_COUNT; i++ )
		{
			string value = "0";
			if( i >= COSTUME_STATE_START )
			{
				value = ( i == COSTUME_STATE_START ) ? "On" : "Off";
			}
			costumeDataTableList.Add( MakeRow( i, value, "Off" ) );
		}

		itemDataTableList.Clear();
		for( int i = 0; i < ITEM_COUNT; i++ )
		{
			itemDataTableList.Add( MakeRow( i, ( i == 0 ) ? "On" : "Off", "Off" ) );
		}

		achievemantTableList.Clear();
		for( int i = 0; i < ACHIEVE_STATE_START + ACHIEVE_COUNT; i++ )
		{
			achievemantTableList.Add( MakeRow( i, ( i < ACHIEVE_STATE_START ) ? "0" : "Off", "Off" ) );
		}
	}

	//저장된 값이 있으면 기본값 위에 덮어쓴다.
	public static void LoadAllData()
	{
		LoadTable( SAVE_DATA_NAME, saveDataTableList );
		LoadTable( COSTUME_DATA_NAME, costumeDataTableList );
		LoadTable( ITEM_DATA_NAME, itemDataTableList );
		LoadTable( ACHIEVE_DATA_NAME, achievemantTableList );
	}

	public static void SaveData()
	{
		SaveTable( SAVE_DATA_NAME, saveDataTableList );
	}

	public static void SaveCostumeData()
	{
		SaveTable( COSTUME_DATA_NAME, costumeDataTableList );
	}

	public static void SaveItemData()
	{
		SaveTable( ITEM_DATA_NAME, itemDataTableList );
	}

	public static void SaveAchieveData()
	{
		SaveTable( ACHIEVE_DATA_NAME, achievemantTableList );
	}

	private static Hashtable MakeRow( int index, string value, string state )
	{
		Hashtable row = new Hashtable();
		row[SAVE_KEY] = string.Empty + index;
		row[SAVE_VALUE] = value;
		row[SAVE_STATE] = state;
		return row;
	}

	private static void LoadTable( string storagePath, List<Hashtable> tableList )
	{
		string csvString = DataIOManager.LoadCSVFromStorage( storagePath );
		if( string.IsNullOrEmpty( csvString ) )
		{
			return;
		}

		List<Hashtable> loadedTableList;
		if( !LCStringParser.ParseCSVToTableList( csvString, out loadedTableList, SAVE_KEY ) )
		{
			LCDebug.LogWarning( "GLManager.LoadTable : Fail Parse( " + storagePath + " )" );
			return;
		}

		for( int i = 0; i < loadedTableList.Count && i < tableList.Count; i++ )
		{
			tableList[i][SAVE_VALUE] = loadedTableList[i][SAVE_VALUE];
			tableList[i][SAVE_STATE] = loadedTableList[i][SAVE_STATE];
		}
	}

	private static void SaveTable( string storagePath, List<Hashtable> tableList )
	{
		string csvString;
		if( LCStringParser.ParseTableListToCSV( tableList, out csvString, sortOrder ) )
		{
			DataIOManager.SaveCSVToStorage( storagePath, csvString );
		}
	}
}
