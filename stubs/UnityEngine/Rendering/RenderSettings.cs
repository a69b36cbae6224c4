// Stand-in for UnityEngine's RenderSettings (holds the ambient light colour); the real engine is not available here.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class RenderSettings : Object
	{
		static readonly Color initial = new Color(0.212f, 0.227f, 0.259f, 1f);
		public static Color ambientLight { get; set; } = initial;
		[ModuleInitializer]
		internal static void Init() => Engine.Resetting += () => ambientLight = initial;
	}
}
