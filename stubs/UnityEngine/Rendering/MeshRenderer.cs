// Stand-in for UnityEngine's MeshRenderer (draws nothing); the real engine is not available here.
namespace UnityEngine
{
	public sealed class MeshRenderer : Renderer
	{
	}
}
