// Stand-in for UnityEngine's Canvas (a UI root; draws nothing); the real engine is not available here.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}
