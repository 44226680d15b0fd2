/*
 * Turns GLManager's four save tables into a bundle of (saveValue, saveState) pairs per row, and
 * back. ToBytes writes the bundle to bytes and FromBytes reads it in the same table order.
 * SaveDataToGLManager writes a loaded bundle back into the live tables and then saves each table.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

// 클라우드 저장 묶음: GLManager 저장 테이블 네 개(SaveData, CostumeData, ItemData, AchieveData)의 줄마다 saveValue, saveState.
public class DataClass
{
	/// <summary>
	/// Slot t matches GLTables()[t]; the slots stay null until FromGLManager or FromBytes fills
	/// them.
	/// </summary>
	public List<string[]>[] _tables = new List<string[]>[4];

	private static List<Hashtable>[] GLTables()
	{
		return new List<Hashtable>[] { GLManager.saveDataTableList, GLManager.costumeDataTableList, GLManager.itemDataTableList, GLManager.achievemantTableList };
	}

	//지금 GLManager 테이블로 묶음을 만든다.
	public static DataClass FromGLManager()
	{
		DataClass bundle = new DataClass();
		List<Hashtable>[] tables = GLTables();
		for (int t = 0; t < tables.Length; t++)
		{
			bundle._tables[t] = new List<string[]>();
			for (int i = 0; i < tables[t].Count; i++)
			{
				bundle._tables[t].Add(new string[] { (string)tables[t][i]["saveValue"], (string)tables[t][i]["saveState"] });
			}
		}
		return bundle;
	}

	public byte[] ToBytes()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			BinaryWriter writer = new BinaryWriter(stream);
			for (int t = 0; t < _tables.Length; t++)
			{
				// Layout for each table: an Int32 row count, then two length-prefixed strings per
				// row.
				writer.Write(_tables[t].Count);
				for (int i = 0; i < _tables[t].Count; i++)
				{
					writer.Write(_tables[t][i][0]);
					writer.Write(_tables[t][i][1]);
				}
			}
			writer.Flush();
			return stream.ToArray();
		}
	}

	public static DataClass FromBytes(byte[] bytes)
	{
		DataClass bundle = new DataClass();
		BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
		for (int t = 0; t < bundle._tables.Length; t++)
		{
			// Reads the count written at the same spot by ToBytes; bytes that end early throw
			// EndOfStreamException.
			int count = reader.ReadInt32();
			bundle._tables[t] = new List<string[]>();
			for (int i = 0; i < count; i++)
			{
				bundle._tables[t].Add(new string[] { reader.ReadString(), reader.ReadString() });
			}
		}
		return bundle;
	}

	//불러온 묶음을 GLManager 테이블에 넣고 저장한다.
	public void SaveDataToGLManager()
	{
		List<Hashtable>[] tables = GLTables();
		for (int t = 0; t < tables.Length; t++)
		{
			// Copies only the rows both sides have: a 5-row bundle over a 3-row table fills 3 rows
			// and drops 2.
			for (int i = 0; i < _tables[t].Count && i < tables[t].Count; i++)
			{
				tables[t][i]["saveValue"] = _tables[t][i][0];
				tables[t][i]["saveState"] = _tables[t][i][1];
			}
		}

		GLManager.SaveData();
		GLManager.SaveCostumeData();
		GLManager.SaveItemData();
		GLManager.SaveAchieveData();
	}
}
