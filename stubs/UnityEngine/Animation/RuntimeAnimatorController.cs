// Stand-in for UnityEngine's RuntimeAnimatorController (an animator asset; holds only its clip's events, which the Animator sends); the real engine is not available here.
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		// The clip's events as a scene's controller lists them: a method name at a time (s) in the clip; a clip that
		// loops every loopLength seconds sends them every loop, else once.
		public (float time, string method)[] events;
		public float loopLength = float.PositiveInfinity;
	}
}
