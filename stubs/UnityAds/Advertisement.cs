// Stands in for Unity Ads' Advertisement (namespace UnityEngine.Advertisements). No ad is ever on screen here.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isShowing;
	}
}
