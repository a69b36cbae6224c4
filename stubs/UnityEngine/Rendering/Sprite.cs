// Stand-in for UnityEngine's Sprite (an art asset with a size in world units; the host may set it); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal Vector2 size = new Vector2(1f, 1f);
	}
}
