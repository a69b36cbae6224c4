// Stand-in for UnityEngine's Camera (a 2-D orthographic view on a 1280x720 screen; draws nothing); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public float orthographicSize { get; set; } = 5f;
		public float aspect => (float)Screen.width / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2f, w = h * aspect;
			return new Vector3(c.x + (position.x / Screen.width - 0.5f) * w, c.y + (position.y / Screen.height - 0.5f) * h, c.z + position.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2f, w = h * aspect;
			return new Vector3((position.x - c.x) / w + 0.5f, (position.y - c.y) / h + 0.5f, position.z - c.z);
		}
	}
}
