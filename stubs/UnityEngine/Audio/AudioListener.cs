// Stand-in for UnityEngine's AudioListener (holds the global pause flag); the real engine is not available here.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		[ModuleInitializer]
		internal static void Init() => Engine.Resetting += () => pause = false;
	}
}
