// Stand-in for UnityEngine.Resources and TextAsset: Resources.Load reads the output's Data/ folder.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] _bytes;
		public TextAsset() { _bytes = new byte[0]; }
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes) { _bytes = bytes; }
		public byte[] bytes { get { return _bytes; } }
		public string text
		{
			get
			{
				int start = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(_bytes, start, _bytes.Length - start);
			}
		}
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] Extensions = { ".txt", ".json", ".csv", ".bytes", ".xml", "" };

		public static string DataFolder { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

		/// <summary>
		/// Unity loads assets of any kind from Resources folders; here each extension is tried in
		/// order under DataFolder, and a hit is always a TextAsset.
		/// </summary>
		public static Object Load(string path)
		{
			foreach (string ext in Extensions)
			{
				string file = Path.Combine(DataFolder, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static Object Load(string path, Type type) { Object o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
	}
}
