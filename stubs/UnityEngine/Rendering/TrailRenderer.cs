// Stand-in for UnityEngine's TrailRenderer (holds its trail time; draws nothing); the real engine is not available here.
namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}
}
