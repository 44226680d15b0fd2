using System;
using UnityEngine;

/// One run of the program as the host starts it, in a fresh storage folder with a fixed random seed:
/// scene 0 boots and, unless asked not to, the run goes on until the title (scene 1) is up.
public sealed class Session : IDisposable
{
	public readonly TempStorage Storage = new TempStorage();

	/// <summary>
	/// Without toTitle the run stops right after boot, so a test can change loaded data before the
	/// title uses it.
	/// </summary>
	public Session(bool toTitle = true)
	{
		Start(toTitle);
	}

	void Start(bool toTitle)
	{
		Engine.Reset();
		// A fixed seed of 1 makes spawns and other random outcomes repeat from run to run.
		UnityEngine.Random.InitState(1);
		Program.Start();
		if (toTitle)
		{
			Until(() => Engine.LoadedScene == 1);
			// One more frame so the title's Start runs before a test touches it.
			Engine.Frame();   // the title's Start
		}
	}

	/// Ends this run and starts the program again on the same storage, as a person restarting the app.
	public void Restart(bool toTitle = true) { Start(toTitle); }

	/// Carries out a line of the host's input (a key, Class.Method [arg], wait N).
	public void Do(string line) { Program.Run(line); }

	public void Frames(int count) { Engine.RunFrames(count); }

	/// Runs frames until the condition holds; fails after the given number of frames.
	public void Until(Func<bool> condition, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (condition()) return;
			Engine.Frame();
		}
		// Checked once more after the last frame, so a condition met on that frame still passes.
		if (!condition()) throw new TimeoutException("condition not met after " + maxFrames + " frames");
	}

	/// The scene's component of that class.
	public T Find<T>() where T : Component { return (T)Engine.FindComponent(typeof(T).Name); }

	public void Dispose()
	{
		Engine.Reset();
		Storage.Dispose();
	}
}
