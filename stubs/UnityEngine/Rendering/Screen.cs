// Stand-in for UnityEngine's Screen (a fixed 1280x720 screen); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}
}
