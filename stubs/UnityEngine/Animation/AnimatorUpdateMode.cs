// Stand-in for UnityEngine's AnimatorUpdateMode (UnscaledTime lets a scene's animator run while the game is paused); the real engine is not available here.
namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal,
		UnscaledTime
	}
}
