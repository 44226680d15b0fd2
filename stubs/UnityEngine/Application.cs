// Stand-in for UnityEngine.Application: scene loads by index (done at the end of the frame), Quit, persistentDataPath, platform.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		/// The platform the game believes it runs on: the stand-in is a Linux player.
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// The device's language; the stand-in is an English device unless a test says otherwise.
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// Every address the game asked to open.
		public static readonly List<string> OpenedURLs = new List<string>();

		public static bool isPlaying { get { return true; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".devileater");
				Directory.CreateDirectory(path);
				return path;
			}
		}


		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			op.progress = 0.9f;
			Engine.RequestLoad(index, op);
			return op;
		}

		public static void Quit() { Engine.QuitRequested = true; }

		public static void OpenURL(string url) { OpenedURLs.Add(url); }
	}
}
