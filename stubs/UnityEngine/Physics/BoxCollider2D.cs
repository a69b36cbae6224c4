// Stand-in for UnityEngine's BoxCollider2D (an axis-aligned box scaled by the transform); the real engine is not available here.
namespace UnityEngine
{
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		internal override Vector2 LocalSize { get { return size; } }
	}
}
