// Stands in for MacaronSDK's IAPManager (in-app billing: purchase and restore).
// Nothing is ever paid: Purchase answers with Response, which stays USER_CANCELED unless a test sets it;
// Restore reports nothing purchased (the Android inventory holds what a test added).
using System;
using System.Collections.Generic;

namespace MacaronSDK
{
	public static class IAPManager
	{
		public static int Response = IAPResponse.USER_CANCELED;
		public static List<string> Calls = new List<string>();

		public class BillingResult
		{
			public int response;
		}

		public class PurchaseResult
		{
			public BillingResult result;
		}

		public class RestoreResult
		{
		}

		public static void Purchase(string sku, Action<PurchaseResult> callback)
		{
			Calls.Add($"Purchase({sku})");
			PurchaseResult purchase = new PurchaseResult();
			purchase.result = new BillingResult();
			purchase.result.response = Response;
			callback(purchase);
		}

		public static void Restore(Action<RestoreResult> callback, string arg1, string arg2)
		{
			Calls.Add("Restore");
			callback(new RestoreResult());
		}
	}
}
