// Stand-in for UnityEngine's Quaternion (rotation value type); the real engine is not available here.
using System;

namespace UnityEngine {
	public struct Quaternion {
		internal float x, y, z, w;

		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f) return identity;
			double h = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		// Unity order: about z, then x, then y (world axes).
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public Vector3 eulerAngles {
			get {
				float r02 = 2f * (x * z + w * y), r12 = 2f * (y * z - w * x), r22 = 1f - 2f * (x * x + y * y);
				float r10 = 2f * (x * y + w * z), r11 = 1f - 2f * (x * x + z * z);
				float r00 = 1f - 2f * (y * y + z * z), r20 = 2f * (x * z - w * y);
				double ex, ey, ez;
				if (Math.Abs(r12) < 0.99999f) {
					ex = Math.Asin(-r12); ey = Math.Atan2(r02, r22); ez = Math.Atan2(r10, r11);
				} else {
					ex = r12 < 0f ? Math.PI / 2 : -Math.PI / 2; ey = Math.Atan2(-r20, r00); ez = 0;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}
		static float Wrap(double rad) {
			float d = (float)(rad * 180.0 / Math.PI) % 360f;
			if (d <= 0f) d += 360f;
			return d >= 360f ? 0f : d;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			float qx = rotation.x, qy = rotation.y, qz = rotation.z, qw = rotation.w;
			float tx = 2f * (qy * point.z - qz * point.y);
			float ty = 2f * (qz * point.x - qx * point.z);
			float tz = 2f * (qx * point.y - qy * point.x);
			return new Vector3(
				point.x + qw * tx + (qy * tz - qz * ty),
				point.y + qw * ty + (qz * tx - qx * tz),
				point.z + qw * tz + (qx * ty - qy * tx));
		}
	}
}
