// Stands in for the cloud saved-games service (Google Play Games saved games). A small working replacement:
// each save is a file "<name>.sav" in the "CloudSave" folder under Application.persistentDataPath.
// Save/Load answer through their callback at once; ShowSavedGamesUI only records that it was asked.
using System;
using System.IO;

public static class CloudSaveService
{
	public static int ShowUICount;

	public static void Save(string name, byte[] data, Action onSaved)
	{
		Directory.CreateDirectory(Folder());
		File.WriteAllBytes(PathOf(name), data);
		onSaved();
	}

	// Calls back with the saved bytes, or null when nothing was saved under that name.
	public static void Load(string name, Action<byte[]> onLoaded)
	{
		string path = PathOf(name);
		onLoaded(File.Exists(path) ? File.ReadAllBytes(path) : null);
	}

	public static void ShowSavedGamesUI()
	{
		ShowUICount++;
	}

	private static string Folder()
	{
		return Path.Combine(UnityEngine.Application.persistentDataPath, "CloudSave");
	}

	private static string PathOf(string name)
	{
		return Path.Combine(Folder(), name + ".sav");
	}
}
