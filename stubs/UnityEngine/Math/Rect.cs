// Stand-in for UnityEngine's Rect (2-D rectangle); the real engine is not available here.
namespace UnityEngine {
	public struct Rect {
		internal float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
