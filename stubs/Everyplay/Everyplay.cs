// Stands in for the Everyplay SDK's Everyplay class (gameplay video recording): recording is supported.
public static class Everyplay
{
	/// <summary>
	/// Fixed true here; Everyplay answers per device and can return false.
	/// </summary>
	public static bool IsRecordingSupported()
	{
		return true;
	}
}
