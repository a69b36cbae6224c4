// Stand-in for UnityEngine's LineRenderer (holds its points; draws nothing); the real engine is not available here.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		internal readonly List<Vector3> positions = new List<Vector3>();
		public void SetPosition(int index, Vector3 position)
		{
			while (positions.Count <= index) positions.Add(Vector3.zero);
			positions[index] = position;
		}
	}
}
