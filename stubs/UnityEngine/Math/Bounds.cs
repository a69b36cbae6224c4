// Stand-in for UnityEngine's Bounds (axis-aligned box); the real engine is not available here.
namespace UnityEngine {
	public struct Bounds {
		internal Vector3 center;
		internal Vector3 extents;

		internal Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size => extents * 2f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}
}
