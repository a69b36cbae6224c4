// Stand-in for UnityEngine.EventSystems' UIBehaviour (base of the UI components); the real engine is not available here.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}
}
