// Stand-in for UnityEngine.Time: one fixed step of 1/60 s a frame; scaled time stops while timeScale is 0.
namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 60f;
		static float _timeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static float fixedDeltaTime { get; set; } = Step;
		public static int frameCount { get; private set; }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0 ? 0 : value; } }

		/// <summary>
		/// Every frame lasts exactly Step in this stub, while Unity's deltaTime and
		/// realtimeSinceStartup follow the real clock.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Step;
			deltaTime = Step * _timeScale;
			time += deltaTime;
			realtimeSinceStartup += Step;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void LevelLoaded() { timeSinceLevelLoad = 0; }

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
			frameCount = 0;
			_timeScale = 1f;
		}
	}
}
