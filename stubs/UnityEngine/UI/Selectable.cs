// Stand-in for UnityEngine.UI's Selectable (interactable, and blocked by a parent CanvasGroup that is not or a parent Canvas that is disabled); the real engine is not available here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && !g.interactable) return false;
				if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return false;
			}
			return true;
		}
	}
}
