using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using WELROFEN;

/// <summary>
/// Static-only loader and saver for data tables. Storage files are named prefix + path + extension,
/// and bundled copies are read from Resources under PATH_RESOURCE.
/// </summary>
public class DataIOManager
{
	#region Constants (Path)

	/// <summary>
	/// Prepended to every Resources.Load path, so a sheet named "Item" is loaded from the Resources
	/// path "DataStorage/Item".
	/// </summary>
	private const string PATH_RESOURCE = "DataStorage/";

	#endregion

	#region Constructors

	/// <summary>
	/// Private so the class is reached only through its static members.
	/// </summary>
	private DataIOManager ()
	{
	}

	#endregion

	#region Functions(Global Custom)

	/// <summary>
	/// Read on every save, so changing it affects only later writes and leaves existing files as
	/// they are. Loads check for the header rather than this flag, so files in either form still
	/// load.
	/// </summary>
	public static bool isEncryptWhenSave = false;

	/// <summary>
	/// Loads the localized text sheet picked by the current language and reports once through
	/// successCallback.
	/// </summary>
	static void LoadBaseLocalText ( LCCallbackOnFinish successCallback )
	{
		Debug.Log ( LocalTextDataIOManager.GetSheetNameByLanguage() );
		Debug.Log ( LocalTextDataIOManager.baseLocalTextFirstKey );

		// The sheet name serves as both the storage path and the Resources path inside
		// LoadForBaseMulti.
		DataIOManager.LoadForBaseMulti
		(
			successCallback,
			new DataIOManager.LoadForBaseParameters( 
			                                        LocalTextDataIOManager.GetSheetNameByLanguage(),
			                                        LocalTextDataIOManager.LoadBaseLocalTextFromTable,
			                                        LocalTextDataIOManager.baseLocalTextFirstKey
				)
		);
	}

	/// <summary>
	/// Same as the callback overload, but nobody is notified.
	/// </summary>
	public static void LoadBaseAll ( )
	{
		DataIOManager.LoadBaseAll ( null );
	}
	
	/// <summary>
	/// Every request listed here is joined by JoinRequest. The callback gets true only after each
	/// request reports success, or false at the first failure, so a new loader must be added to
	/// this list.
	/// </summary>
	public static void LoadBaseAll ( LCCallbackOnFinish successCallback )
	{
		WELROFEN.LCCallback.JoinRequest
		(
			successCallback,
			DataIOManager.LoadBaseLocalText
		);
	}
	#region Private Functions

	/// <summary>
	/// Loads for base.
	/// </summary>
	/// <returns><c>true</c>, if for base was loaded, <c>false</c> otherwise.</returns>
	/// <param name="storagePath">Storage path.</param>
	/// <param name="resourcePath">Resource path.</param>
	/// <param name="csvTableList">Csv table list.</param>
	private static bool LoadForBase( string storagePath, string resourcePath, out List<Hashtable> csvTableList )
	{
		return DataIOManager.LoadForBase ( storagePath, resourcePath, out csvTableList, null );
	}

	/// <summary>
	/// Describes one table to load. sheetname names both the storage file and the Resources asset,
	/// loadForBase consumes the parsed rows, and firstColumnName is passed to the CSV parser. If
	/// firstColumnName is not given, it stays string.Empty rather than null.
	/// </summary>
	private class LoadForBaseParameters
	{
		public delegate bool LoadForBaseCallback ( List<Hashtable> tableList );
		
		public string sheetname = string.Empty;
		
		public string firstColumnName = string.Empty;
		
		public LoadForBaseCallback loadForBase;
		
		private LoadForBaseParameters()
		{
		}
		
		public LoadForBaseParameters( string sheetname, LoadForBaseCallback loadForBase )
		{
			this.sheetname = sheetname;
			this.loadForBase = loadForBase;
		}
		
		public LoadForBaseParameters( string sheetname, LoadForBaseCallback loadForBase, string firstColumnName )
		{
			this.sheetname = sheetname;
			this.loadForBase = loadForBase;
			this.firstColumnName = firstColumnName;
		}
	}

	/// <summary>
	/// Returns false only when neither storage nor Resources yields text, and csvTableList is null
	/// in that case. Otherwise the parser's result decides.
	/// </summary>
	private static bool LoadForBase( string storagePath, string resourcePath, out List<Hashtable> csvTableList, string firstColumnName )
	{
		Debug.Log ("LoadforBase Called");
		string	csvString = string.Empty;
		csvTableList = null;
		//로컬에 읽을 수 있는 데이터 파일이 있는 경우.
		csvString = LoadCSVFromStorage( storagePath );
		// When storage has nothing, the bundled copy is read and written back so that later loads
		// find it in storage.
		if( string.IsNullOrEmpty( csvString ) )
		{
			//리소스에서 데이터를 갖고 온다.
			csvString = LoadFileFromResources( resourcePath );
			//CSV 파일을 읽지 못하는 경우라면...
			if( string.IsNullOrEmpty( csvString ) )
			{
				//실패~~~
				LCDebug.LogWarning ( "DataIOManager.LoadForBase : Can't Read Init Data( " + resourcePath + " )" );
				return false;
			}
			//로컬에 실질적으로 쓰기.
			SaveCSVToStorage( storagePath, csvString );
		}
		else
		{
			
			csvString = LoadFileFromResources( resourcePath );
			
			SaveCSVToStorage( storagePath, csvString );
		}
		Debug.Log ("Loaded CSV String : " + csvString);
		//파싱하자.
		return LCStringParser.ParseCSVToTableList( csvString, out csvTableList, firstColumnName );
	}
	
	/// <summary>
	/// Loads for base multi.
	/// </summary>
	/// <param name="successCallback">Success callback.</param>
	/// <param name="loadForBaseParameters">Load for base parameters.</param>
	private static void LoadForBaseMulti ( LCCallbackOnFinish successCallback, params LoadForBaseParameters[] loadForBaseParameters )
	{
		Debug.Log ("LoadForBaseMulti");
		// A new lock per call, so it only serializes the loaders of this call.
		object thisLock = new object ();
		
		int loadSuccess = 0;
		// With no parameters, 0 >= 0 holds and the callback receives true.
		int loadTargetCount = loadForBaseParameters.Length;
		
		LCCallbackBoolFromT<LoadForBaseParameters> loadForBaseCallback = new LCCallbackBoolFromT<LoadForBaseParameters> ( (loadForBaseParameter) =>
		{
			lock( thisLock )
			{
				bool result = false;
				
				LCDebug.CoreLog ( "DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Try !!!" );
				
				List<Hashtable> loadedTableList;
				bool isSuccessLoad = DataIOManager.LoadForBase( loadForBaseParameter.sheetname, loadForBaseParameter.sheetname, out loadedTableList, loadForBaseParameter.firstColumnName );
				if( !isSuccessLoad )
				{
					LCDebug.CoreLog ( "DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Fail Load Table." );
					result = false;
				}
				else
				{
					// A false from the table consumer counts as a failure, the same as a failed
					// read.
					bool isSuccessBaseInfoToIN = loadForBaseParameter.loadForBase( loadedTableList );
					if( !isSuccessBaseInfoToIN )
					{
						LCDebug.CoreLog ( "DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Fail Parse Info" );
						result = false;
					}
					else
					{
						result = true;
					}
				}

				return result;
			}
		});
		
		// Every loader runs even after one fails, and the result is all-or-nothing: with 3 sheets
		// and 2 successes, the callback receives false.
		foreach( LoadForBaseParameters loadForBaseParameter in loadForBaseParameters )
		{
			if( loadForBaseCallback( loadForBaseParameter ) )
			{
				loadSuccess++;
			}
		}
		
		if( loadSuccess >= loadTargetCount )
		{
			if( successCallback != null )
			{
				successCallback( true );
				successCallback = null;
			}
		}
		else
		{
			if( successCallback != null )
			{
				successCallback( false );
				successCallback = null;
			}
		}
	}
	
	//로컬에다가 데이터 파일을 쓴다.
	private static bool SaveForBase( string filename, string csvString )
	{
		return SaveCSVToStorage( filename, csvString );
	}
	
	//로컬에다가 데이터 파일을 쓴다.
	private static bool SaveForBase( string filename, byte[] csvBytes )
	{
		// The byte overload uses the same "PZ" + name + ".pzd" naming as the CSV saves.
		return SaveFileToStorage( filename, csvBytes, "PZ", ".pzd" );
	}
	
	private static void SyncForBase( string sheetname, LCCallbackOnFinish onFinish )
	{
		DataIOManager.SyncForBase ( sheetname, onFinish, null );
	}
	
	private static void SyncForBase( string sheetname, LCCallbackOnFinish onFinish, LCCallbackVoidFromVoid onWriteFailCallback )
	{
	}
	
	private static void SyncForBaseMulti( LCCallbackOnFinish successCallback, params string[] filenames )
	{
		object thisLock = new object ();
		bool isFinishSyncing = false;
		int syncCount = 0;
		int syncTargetCount = filenames.Length;
		
		// Reports false at the first failure, or true once every file has reported success.
		// isFinishSyncing keeps the callback from firing a second time.
		LCCallbackOnFinish syncCallback = (bool isSuccess) =>
		{
			lock( thisLock )
			{
				syncCount ++;
				LCDebug.CoreLog ( "DataIOManager.SyncForBaseMulti : " + string.Join(",", filenames) + " >> " + syncCount + " / " + syncTargetCount + " : " + isSuccess.ToString() );
				if( isSuccess )
				{
					if( !isFinishSyncing && syncCount >= syncTargetCount )
					{
						successCallback( true );
						successCallback = null;
						isFinishSyncing = true;
					}
				}
				else
				{
					if( !isFinishSyncing )
					{
						successCallback( false );
						successCallback = null;
						isFinishSyncing = true;
					}
				}
			}
		};
		
		foreach( string filename in filenames )
		{
			DataIOManager.SyncForBase( filename, syncCallback );
		}	
	}
	
	/// <summary>
	/// Loads for user.
	/// </summary>
	/// <returns><c>true</c>, if for user was loaded, <c>false</c> otherwise.</returns>
	/// <param name="storagePath">Storage path.</param>
	/// <param name="csvTableList">Csv table list.</param>
	private static bool LoadForUser( string storagePath, out List<Hashtable> csvTableList )
	{
		string	csvString = string.Empty;

		csvTableList = null;
		
		csvString = LoadCSVFromStorage( storagePath );
		if( string.IsNullOrEmpty( csvString ) )
		{
			LCDebug.Log ( "DataIOManager.LoadForUser : No User Data( " + storagePath + " )" );
			return false;
		}

		//파싱하자.
		return LCStringParser.ParseCSVToTableList( csvString, out csvTableList );
	}
	
	/// <summary>
	/// Saves for user.
	/// </summary>
	/// <returns><c>true</c>, if for user was saved, <c>false</c> otherwise.</returns>
	/// <param name="storagePath">Storage path.</param>
	/// <param name="csvTableList">Csv table list.</param>
	/// <param name="sortOrderList">Sort order list.</param>
	private static bool SaveForUser( string storagePath, List<Hashtable> csvTableList, List<string> sortOrderList )
	{
		string csvString = string.Empty;
		bool result = LCStringParser.ParseTableListToCSV( csvTableList, out csvString, sortOrderList );
		if( !result || string.IsNullOrEmpty( csvString ) )
		{
			LCDebug.LogWarning ( "DataIOManager.SaveForUser : Fail Parse Table to CSV " );
			return false;
		}
		
		result = SaveCSVToStorage( storagePath, csvString );
		
		return result;
	}
	
	/// <summary>
	/// Loads from resources.
	/// </summary>
	/// <returns>The file from resources.</returns>
	/// <param name="resourcePath">Path.</param>
	private static string LoadFileFromResources( string resourcePath )
	{
		byte[] csvBytes = null;
		return LoadFileFromResources ( resourcePath, out csvBytes );
	}
	
	/// <summary>
	/// Returns null, with csvBytes left null, when the asset is missing or has no bytes. Bytes that
	/// start with the header are decrypted before UTF-8 decoding.
	/// </summary>
	private static string LoadFileFromResources( string resourcePath, out byte[] csvBytes )
	{
		csvBytes = null;
		
		TextAsset textAsset = (Resources.Load(PATH_RESOURCE + resourcePath) as TextAsset);
		if(textAsset == null)
		{
			return null;
		}
		
		if(textAsset.bytes == null || textAsset.bytes.Length <= 0)
		{
			return null;
		}
		
		csvBytes = textAsset.bytes;
		
		if( LCSecurity.IsEncryptedByLCAES ( csvBytes ) )
		{
			csvBytes = LCSecurity.DecryptBytesByLCAES ( csvBytes );
		}
		
		return Encoding.UTF8.GetString( csvBytes );
	}
	
	/// <summary>
	/// Loads the CSV from storage.
	/// </summary>
	/// <returns>The CSV from storage.</returns>
	/// <param name="storagePath">Storage file name.</param>
	public static string LoadCSVFromStorage( string storagePath )
	{
		byte[] csvBytes = null;
		return LoadFileFromStorage( storagePath, out csvBytes, "PZ", ".pzd" );
	}
	
	/// <summary>
	/// XML uses ".pzx". When storage has nothing, it falls back to Resources with the same path and
	/// copies the result into storage. Returns null when neither source has the file.
	/// </summary>
	public static string LoadXMLFromStorage( string storagePath )
	{
		byte[] xmlBytes = null;
		string xmlStringResult = LoadFileFromStorage( storagePath, out xmlBytes, "PZ", ".pzx" );
		
		if( string.IsNullOrEmpty( xmlStringResult ) )
		{
			//리소스에서 데이터를 갖고 온다.
			xmlStringResult = LoadFileFromResources( storagePath );
			//XML 파일을 읽지 못하는 경우라면...
			if( string.IsNullOrEmpty( xmlStringResult ) )
			{
				//실패~~~
				LCDebug.LogWarning ( "DataIOManager.LoadXMLFromStorage : Can't Read Init Data( " + storagePath + " )" );
				return null;
			}
			//로컬에 실질적으로 쓰기.
			SaveXmlToStorage( storagePath, xmlStringResult );
		}
		
		Debug.Log ("Loaded XML String : " + xmlStringResult);

		return xmlStringResult;
	}

	/// <summary>
	/// Loads the file from storage.
	/// </summary>
	/// <returns>The file from storage.</returns>
	/// <param name="storagePath">Storage path.</param>
	/// <param name="fileBytes">File bytes.</param>
	/// <param name="extension">Extension.</param>
	private static string LoadFileFromStorage( string storagePath, out byte[] fileBytes, string prefix, string extension )
	{
		fileBytes = LCStorage.LoadToBytes ( prefix + storagePath + extension );
		if( fileBytes != null && fileBytes.Length > 0 )
		{
			if(LCSecurity.IsEncryptedByLCAES(fileBytes))
			{
				fileBytes = LCSecurity.DecryptBytesByLCAES(fileBytes);
			}
			
			string csvString = Encoding.UTF8.GetString( fileBytes );
			return csvString;
		}
		return null;
	}
	
	/// <summary>
	/// Saves the CSV to storage.
	/// </summary>
	/// <param name="storagePath">Storage file name.</param>
	/// <param name="csvString">Csv string.</param>
	public static bool SaveCSVToStorage (string storagePath, string csvString)
	{
		return SaveFileToStorage( storagePath, Encoding.UTF8.GetBytes(csvString), "PZ", ".pzd" );
	}
	
	/// <summary>
	/// The FullName variants add no prefix or extension, so storagePath must already be the whole
	/// file name.
	/// </summary>
	public static bool SaveCSVToStorageForFullName( string storagePath, string csvString )
	{
		return SaveFileToStorage ( storagePath, Encoding.UTF8.GetBytes(csvString), string.Empty, string.Empty );
	}
	
	public static bool SaveXmlToStorage( string storagePath, string xmlString )
	{
		return SaveFileToStorage( storagePath, Encoding.UTF8.GetBytes(xmlString), "PZ", ".pzx" );
	}
	
	public static bool SaveXmlToStorageForFullName( string storagePath, string xmlString )
	{
		return SaveFileToStorage( storagePath, Encoding.UTF8.GetBytes(xmlString), string.Empty, string.Empty );
	}
	
	/// <summary>
	/// Saves the file to storage.
	/// </summary>
	/// <param name="storagePath">Storage path.</param>
	/// <param name="csvBytes">Csv bytes.</param>
	/// <param name="extension">Extension.</param>
	public static bool SaveFileToStorage ( string storagePath, byte[] csvBytes, string prefix, string extension )
	{
		if( isEncryptWhenSave )
		{
			//로컬에 보안처리를 하여 저장 합니다.
			if( LCSecurity.IsEncryptedByLCAES(csvBytes) )
			{
				return LCStorage.SaveFromBytes( csvBytes, prefix + storagePath + extension );
			}
			else
			{
				return LCStorage.SaveFromBytes( LCSecurity.EncryptBytesByLCAES(csvBytes), prefix + storagePath + extension );
			}
		}
		else
		{
			//로컬에 보안처리를 풀어서 저장 합니다.
			if( LCSecurity.IsEncryptedByLCAES(csvBytes) )
			{
				return LCStorage.SaveFromBytes( LCSecurity.DecryptBytesByLCAES(csvBytes), prefix + storagePath + extension );
			}
			else
			{
				return LCStorage.SaveFromBytes( csvBytes, prefix + storagePath + extension );
			}
		}
	}
	
	/// <summary>
	/// Determines whether this instance is exist csv from storage the specified storagePath.
	/// </summary>
	/// <returns><c>true</c> if this instance is exist csv from storage the specified storagePath; otherwise, <c>false</c>.</returns>
	/// <param name="storagePath">Storage path.</param>
	private static bool IsExistCSVFromStorage( string storagePath )
	{
		// These must match the prefix and extension used by SaveCSVToStorage, or existing files
		// would be reported as missing.
		string prefix = "PZ";
		string extension = ".pzd";
		return LCStorage.IsExist( prefix + storagePath + extension );
	}

	/// <summary>
	/// Determines whether this instance is exist xml from storage the specified storagePath.
	/// </summary>
	/// <returns><c>true</c> if this instance is exist xml from storage the specified storagePath; otherwise, <c>false</c>.</returns>
	/// <param name="storagePath">Storage path.</param>
	private static bool IsExistXMLFromStorage( string storagePath )
	{
		string prefix = "PZ";
		string extension = ".pzx";
		return LCStorage.IsExist ( prefix + storagePath + extension );
	}
	#endregion
	#endregion
}
