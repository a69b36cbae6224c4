// Stand-in for UnityEngine's AnimationCurve (only the two-key ease-in-out curve); the real engine is not available here.
namespace UnityEngine {
	public class AnimationCurve {
		float t0, v0, t1, v1;

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
		}

		// Flat tangents at both keys give a smooth step; outside the keys the end values hold.
		public float Evaluate(float time) {
			if (time <= t0) return v0;
			if (time >= t1) return v1;
			float u = (time - t0) / (t1 - t0);
			return v0 + (v1 - v0) * u * u * (3f - 2f * u);
		}
	}
}
