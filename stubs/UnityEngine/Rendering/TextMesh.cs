// Stand-in for UnityEngine's TextMesh (holds its text, font and style; draws nothing); the real engine is not available here.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Font font { get; set; } = new Font();
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
	}
}
