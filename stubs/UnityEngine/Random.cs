// Stand-in for UnityEngine.Random: seeded once per run, from RANDOM_SEED when it is set; InitState reseeds it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random _random = Create();

		static System.Random Create()
		{
			int seed;
			string s = Environment.GetEnvironmentVariable("RANDOM_SEED");
			return s != null && int.TryParse(s, out seed) ? new System.Random(seed) : new System.Random();
		}

		public static void InitState(int seed) { _random = new System.Random(seed); }

		/// <summary>
		/// Never 1 here; Unity's Random.value can be exactly 1.
		/// </summary>
		public static float value { get { return (float)_random.NextDouble(); } }

		/// A float in [min, max], min and max in either order.
		public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }

		/// An int in [min, max); with min > max, in (max, min]; with min == max, min.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return _random.Next(min, max);
			return min - _random.Next(0, min - max);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = _random.NextDouble() * Math.PI * 2, r = Math.Sqrt(_random.NextDouble());
				return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
			}
		}
	}
}
