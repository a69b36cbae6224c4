// Stand-in for UnityEngine.UI's BaseMeshEffect (a component that edits a UI mesh); the real engine is not available here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}
}
