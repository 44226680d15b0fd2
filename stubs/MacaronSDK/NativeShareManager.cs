// Stands in for MacaronSDK's NativeShareManager (the platform share sheet). Records what was shared in Calls.
using System.Collections.Generic;

namespace MacaronSDK
{
	public class NativeShareManager
	{
		public static readonly NativeShareManager Instance = new NativeShareManager();
		public static List<string> Calls = new List<string>();

		public void ShareMedia(string title, string text)
		{
			Calls.Add($"ShareMedia({title}, {text})");
		}
	}
}
