// Stand-in for UnityEngine's Cursor (holds the cursor texture and visibility; shows nothing); the real engine is not available here.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Cursor
	{
		internal static Texture2D texture;
		public static bool visible { get; set; } = true;
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
		[ModuleInitializer]
		internal static void Init() => Engine.Resetting += () => { texture = null; visible = true; };
	}
}
