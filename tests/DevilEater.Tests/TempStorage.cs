using System;
using System.IO;

/// Points the stand-in's persistentDataPath at a new empty folder for the length of a test.
public sealed class TempStorage : IDisposable
{
	public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "devileater-test-" + Guid.NewGuid().ToString("N"));

	public TempStorage()
	{
		Directory.CreateDirectory(Path);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path);
	}

	public void Dispose()
	{
		// Cleared first so a later test never writes into this deleted folder.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
		// A file still held open must not fail the test, so deletion errors are ignored.
		try { Directory.Delete(Path, true); } catch (IOException) { }
	}
}
