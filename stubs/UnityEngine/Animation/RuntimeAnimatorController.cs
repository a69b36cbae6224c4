// Stand-in for UnityEngine's RuntimeAnimatorController (an animator asset; holds nothing); the real engine is not available here.
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}
}
