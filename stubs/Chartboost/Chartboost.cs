// Stands in for the Chartboost SDK's Chartboost class (namespace ChartboostSDK): interstitials, rewarded video, more apps.
// No ad is shown. showInterstitial reports the ad as closed (watched) at once, or as failed to load when a test sets
// AdSwitcherManager.ReportFailure (the one failure switch of the ad stand-ins).
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		public static List<string> Calls = new List<string>();

		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

		public static void cacheRewardedVideo(CBLocation location)
		{
			Calls.Add($"cacheRewardedVideo({location})");
		}

		public static void showRewardedVideo(CBLocation location)
		{
			Calls.Add($"showRewardedVideo({location})");
		}

		/// <summary>
		/// The close or fail event fires inside this call, before it returns; the real SDK raises
		/// it later, after the ad is closed or fails to load.
		/// </summary>
		public static void showInterstitial(CBLocation location)
		{
			Calls.Add($"showInterstitial({location})");
			if (AdSwitcherManager.ReportFailure)
			{
				if (didFailToLoadInterstitial != null)
					didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
			}
			else if (didCloseInterstitial != null)
			{
				didCloseInterstitial(location);
			}
		}

		public static void showMoreApps(CBLocation location)
		{
			Calls.Add($"showMoreApps({location})");
		}
	}
}
