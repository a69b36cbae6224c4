// Stand-in for UnityEngine's 3-D Physics (the gravity setting, and each fixed step the 3-D bodies move); the real engine is not available here.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		[ModuleInitializer]
		internal static void Hook()
		{
			Engine.Resetting += () => gravity = new Vector3(0f, -9.81f, 0f);
			Engine.FixedStep += () => { foreach (Rigidbody rb in Engine.Live<Rigidbody>()) rb.Integrate(Time.fixedDeltaTime); };
		}
	}
}
