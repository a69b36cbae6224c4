// Stand-in for UnityEngine's 3-D Physics (only the gravity setting, which nothing simulates); the real engine is not available here.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		[ModuleInitializer]
		internal static void Hook() { Engine.Resetting += () => gravity = new Vector3(0f, -9.81f, 0f); }
	}
}
