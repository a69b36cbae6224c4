// Stand-in for UnityEngine's Random (the engine's random number source); the real engine is not available here.
using System;

namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random();

		internal static void Reset(int seed) { rng = new System.Random(seed); }

		// Both ends included, as in Unity.
		public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next() / (double)(int.MaxValue - 1));

		// max excluded, as in Unity; min returned when the range is empty.
		public static int Range(int min, int max) {
			if (min < max) return rng.Next(min, max);
			if (min > max) return min - rng.Next(0, min - max);
			return min;
		}

		public static Vector2 insideUnitCircle {
			get {
				double angle = rng.NextDouble() * 2.0 * Math.PI, radius = Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}
	}
}
