// Stand-in for UnityEngine.PlayerPrefs: the values live in a file under Application.persistentDataPath, written at each change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;
		static string _file;

		static Dictionary<string, object> Values()
		{
			// Unity keeps PlayerPrefs in a platform store such as the Windows registry, not under
			// persistentDataPath; here the cache is reloaded whenever that path changes.
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (_values != null && _file == file) return _values;
			_file = file;
			_values = new Dictionary<string, object>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					string[] p = line.Split(new[] { '\t' }, 3);
					if (p.Length < 3) continue;
					string v = Unescape(p[2]);
					if (p[0] == "i") _values[Unescape(p[1])] = int.Parse(v, CultureInfo.InvariantCulture);
					else _values[Unescape(p[1])] = v;
				}
			return _values;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values())
			{
				string type = kv.Value is int ? "i" : "s";
				string v = kv.Value.ToString();
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(_file, sb.ToString());
		}

		static void Set(string key, object value) { Values()[key] = value; Save(); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values().TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values().TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void DeleteAll() { Values().Clear(); Save(); }
	}
}
