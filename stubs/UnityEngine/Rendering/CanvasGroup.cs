// Stand-in for UnityEngine's CanvasGroup (holds alpha and the interaction flags its buttons obey); the real engine is not available here.
namespace UnityEngine
{
	public sealed class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
