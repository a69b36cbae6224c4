// Stand-in for UnityEngine's PolygonCollider2D (taken as the box of its bounds; the host sets that box's size); the real engine is not available here.
namespace UnityEngine
{
	public sealed class PolygonCollider2D : Collider2D
	{
		internal Vector2 size = new Vector2(1f, 1f);
		internal override Vector2 LocalSize { get { return size; } }
	}
}
