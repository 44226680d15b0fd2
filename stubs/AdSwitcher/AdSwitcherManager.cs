// Stands in for the ad mediator AdSwitcherManager (picks an ad network and shows a rewarded ad).
// No ad is shown: Show reports it watched to the end (onSuccess), or failed (onFail) when a test sets ReportFailure.
using System;
using System.Collections.Generic;

public static class AdSwitcherManager
{
	public static bool ReportFailure;
	public static List<int> Shown = new List<int>();

	public static void Show(Action onSuccess, Action onFail, int placement = -1)
	{
		Shown.Add(placement);
		if (ReportFailure)
			onFail();
		else
			onSuccess();
	}
}
