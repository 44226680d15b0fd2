// Stands in for the Everyplay SDK's Everyplay class (gameplay video recording). RecordingSupported is what
// IsRecordingSupported answers; a test may set it.
public static class Everyplay
{
	public static bool RecordingSupported = true;

	public static bool IsRecordingSupported()
	{
		return RecordingSupported;
	}
}
