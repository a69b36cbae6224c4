// Stand-in for UnityEngine.UI's Graphic (holds a colour; draws nothing); the real engine is not available here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}
}
