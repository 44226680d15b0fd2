// Stands in for MacaronSDK's PopupMessage (a native message box). Records each popup in Calls.
using System.Collections.Generic;

namespace MacaronSDK
{
	public static class PopupMessage
	{
		public static List<string> Calls = new List<string>();

		public static void ShowPopup(string title, string message, string button)
		{
			Calls.Add($"ShowPopup({title}, {message}, {button})");
		}
	}
}
