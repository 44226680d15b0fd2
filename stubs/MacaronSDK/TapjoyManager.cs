// Stands in for MacaronSDK's TapjoyManager (Tapjoy placements and the offer wall). Nothing is shown; requests are recorded in Calls.
using System.Collections.Generic;

namespace MacaronSDK
{
	public static class TapjoyManager
	{
		public static List<string> Calls = new List<string>();

		public static void ShowPlacement(string placement)
		{
			Calls.Add($"ShowPlacement({placement})");
		}

		public static void ShowOffers()
		{
			Calls.Add("ShowOffers");
		}
	}
}
