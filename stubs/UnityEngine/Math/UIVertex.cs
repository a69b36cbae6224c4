// Stand-in for UnityEngine's UIVertex (one vertex of a UI mesh); the real engine is not available here.
namespace UnityEngine {
	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
	}
}
