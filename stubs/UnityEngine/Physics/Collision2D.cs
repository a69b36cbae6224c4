// Stand-in for UnityEngine's Collision2D (what a collision message tells about the other side); the real engine is not available here.
namespace UnityEngine
{
	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
		public bool enabled { get; internal set; } = true;
	}
}
