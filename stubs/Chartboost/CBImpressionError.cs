// Stands in for the Chartboost SDK's CBImpressionError (why an ad failed to load).
namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		NoAdFound,
	}
}
