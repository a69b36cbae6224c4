// Stand-in for UnityEngine's Color32 (RGBA byte colour); the real engine is not available here.
using System;

namespace UnityEngine {
	public struct Color32 {
		internal byte r, g, b, a;

		internal Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

		public static Color32 Lerp(Color32 a, Color32 b, float t) {
			t = Mathf.Clamp01(t);
			return new Color32(Mix(a.r, b.r, t), Mix(a.g, b.g, t), Mix(a.b, b.b, t), Mix(a.a, b.a, t));
		}
		static byte Mix(byte a, byte b, float t) => (byte)(a + (b - a) * t);
	}
}
