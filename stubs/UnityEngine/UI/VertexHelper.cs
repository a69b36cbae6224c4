// Stand-in for UnityEngine.UI's VertexHelper (a list of UI vertices a mesh effect reads and rewrites); the real engine is not available here.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		readonly List<UIVertex> verts = new List<UIVertex>();
		public int currentVertCount => verts.Count;
		public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(verts); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
		public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;
	}
}
