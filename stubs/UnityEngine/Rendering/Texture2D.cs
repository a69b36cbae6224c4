// Stand-in for UnityEngine's Texture2D (an image asset; holds only its size); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
