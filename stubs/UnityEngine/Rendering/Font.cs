// Stand-in for UnityEngine's Font (a font asset whose material holds its glyph texture); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Material material { get; set; } = new Material { mainTexture = new Texture2D() };
	}
}
