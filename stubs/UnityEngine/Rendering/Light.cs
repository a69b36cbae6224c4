// Stand-in for UnityEngine's Light (holds colour, intensity and range; lights nothing); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}
}
