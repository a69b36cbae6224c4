// Stand-in for UnityEngine's editor Gizmos (draws nothing); the real engine is not available here.
namespace UnityEngine
{
	public class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
