// Stand-in for UnityEngine's immediate-mode GUI (holds the background colour; draws nothing); the real engine is not available here.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class GUI
	{
		public static Color backgroundColor { get; set; } = Color.white;
		public static void BeginGroup(Rect position) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void EndGroup() { }
		[ModuleInitializer]
		internal static void Init() => Engine.Resetting += () => backgroundColor = Color.white;
	}
}
