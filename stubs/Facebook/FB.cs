// Stands in for the Facebook SDK's FB.AppEvents (app event and purchase logging). Nothing is sent;
// each event is recorded in Calls with its parameters.
using System.Collections.Generic;

public static class FB
{
	public static class AppEvents
	{
		public static List<string> Calls = new List<string>();

		public static void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			Calls.Add($"LogEvent({logEvent}, {valueToSum}, {Join(parameters)})");
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
			Calls.Add($"LogPurchase({logPurchase}, {currency}, {Join(parameters)})");
		}

		private static string Join(Dictionary<string, object> parameters)
		{
			if (parameters == null)
				return "";
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, object> pair in parameters)
				pairs.Add(pair.Key + "=" + pair.Value);
			return string.Join(" ", pairs);
		}
	}
}
