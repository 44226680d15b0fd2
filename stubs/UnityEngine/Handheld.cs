// Stands in for UnityEngine.Handheld (phone vibration). Counts the vibrations asked for.
namespace UnityEngine
{
	public static class Handheld
	{
		public static int VibrateCount;

		public static void Vibrate()
		{
			VibrateCount++;
		}
	}
}
