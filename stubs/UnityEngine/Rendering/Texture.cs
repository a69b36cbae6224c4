// Stand-in for UnityEngine's Texture (an image asset with a pixel size; holds its filter mode); the real engine is not available here.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
		public FilterMode filterMode { get; set; }
	}
}
