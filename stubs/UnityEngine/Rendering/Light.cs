// Stand-in for UnityEngine's Light (holds colour, intensity and range; lights nothing); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		float level = 1f;
		public float intensity { get => level; set => level = Mathf.Clamp(value, 0f, 8f); }	// Unity keeps it within 0..8
		public float range { get; set; } = 10f;
	}
}
