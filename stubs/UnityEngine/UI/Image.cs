// Stand-in for UnityEngine.UI's Image (holds its sprite; draws nothing); the real engine is not available here.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}
}
