// Stand-in for UnityEngine's Shader (a named handle; shades nothing); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}
}
