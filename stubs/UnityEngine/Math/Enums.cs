// Stand-in for small UnityEngine enums (FontStyle, ScaleMode, FilterMode, CursorMode, ForceMode2D); the real engine is not available here.
namespace UnityEngine {
	public enum FontStyle { Normal = 0, Bold = 1 }
	public enum ScaleMode { StretchToFill = 0 }
	public enum FilterMode { Point = 0 }
	public enum CursorMode { Auto = 0, ForceSoftware = 1 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }
}
