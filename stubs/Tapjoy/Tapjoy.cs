// Stands in for the Tapjoy SDK's Tapjoy class (namespace TapjoyUnity): user level, purchase and event tracking.
// Nothing is sent; each call is recorded in Calls.
using System.Collections.Generic;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static List<string> Calls = new List<string>();

		public static void SetUserLevel(int level)
		{
			Calls.Add($"SetUserLevel({level})");
		}

		public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature, string campaignId)
		{
			Calls.Add($"TrackPurchaseInGooglePlayStore({skuDetails}, {purchaseData}, {dataSignature}, {campaignId})");
		}

		public static void TrackPurchaseInAppleAppStore(string productId, string currencyCode, double productPrice, string transactionId, string campaignId)
		{
			Calls.Add($"TrackPurchaseInAppleAppStore({productId}, {currencyCode}, {productPrice}, {transactionId}, {campaignId})");
		}

		public static void TrackEvent(string name, long value)
		{
			Calls.Add($"TrackEvent({name}, {value})");
		}

		public static void TrackEvent(string category, string name, string parameter1)
		{
			Calls.Add($"TrackEvent({category}, {name}, {parameter1})");
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2)
		{
			Calls.Add($"TrackEvent({category}, {name}, {parameter1}, {parameter2})");
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
			Calls.Add($"TrackEvent({category}, {name}, {parameter1}, {parameter2}, {value})");
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, string valueName, long value)
		{
			Calls.Add($"TrackEvent({category}, {name}, {parameter1}, {parameter2}, {valueName}, {value})");
		}
	}
}
