// Stands in for the Google Mobile Ads SDK (namespaces GoogleMobileAds and GoogleMobileAds.Api). TitleManager imports
// both namespaces but calls nothing; this empty class makes both `using` lines resolve.
namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
	}
}
