// Stands in for MacaronSDK's Preloader (the native "Loading..." spinner); IsShowing tells whether it is up.
namespace MacaronSDK
{
	public static class Preloader
	{
		public static bool IsShowing;

		public static void ShowPreloader(string title, string message)
		{
			IsShowing = true;
		}

		public static void HidePreloader()
		{
			IsShowing = false;
		}
	}
}
