// Stands in for MacaronSDK's IAPResponse: the billing response codes the purchase callbacks switch on.
namespace MacaronSDK
{
	public static class IAPResponse
	{
		public const int SUCCESS = 0;
		public const int ALREADY_PURCHASED = 7;
		public const int USER_CANCELED = -1005;
	}
}
