/*
 * Reads and writes whole files as bytes under Application.persistentDataPath, with GetFullPath
 * joining each file name to that folder. All members are static and the constructor is private.
 */
using System.IO;
using UnityEngine;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Storage. Application.persistentDataPath 아래의 파일을 바이트로 읽고 쓴다.
	/// </summary>
	public class LCStorage
	{
		#region Constructors
		private LCStorage(){}
		#endregion

		#region Functions

		public static bool IsExist ( string filename )
		{
			return File.Exists( LCStorage.GetFullPath( filename ) );
		}

		public static byte[] LoadToBytes ( string filename )
		{
			string fullPath = LCStorage.GetFullPath( filename );
			if( !File.Exists( fullPath ) )
			{
				// A missing file gives null rather than an empty array.
				return null;
			}
			return File.ReadAllBytes( fullPath );
		}

		public static bool SaveFromBytes ( byte[] bytes, string filename )
		{
			try
			{
				Directory.CreateDirectory( Application.persistentDataPath );
				File.WriteAllBytes( LCStorage.GetFullPath( filename ), bytes );
				return true;
			}
			catch( IOException exception )
			{
				// Only an IOException becomes a warning and a false result; any other exception
				// reaches the caller.
				LCDebug.LogWarning ( "LCStorage.SaveFromBytes : Fail Save( " + filename + " ) " + exception.Message );
				return false;
			}
		}

		private static string GetFullPath ( string filename )
		{
			return Path.Combine( Application.persistentDataPath, filename );
		}

		#endregion
	}
}
