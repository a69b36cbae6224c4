// Stand-in for UnityEngine's AnimatorStateInfo (the state an Animator last played and its normalized time); the real engine is not available here.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly int hash;
		public float normalizedTime { get; }
		internal AnimatorStateInfo(int hash, float normalizedTime) { this.hash = hash; this.normalizedTime = normalizedTime; }
		public bool IsName(string name) => hash != 0 && Animator.StringToHash(name) == hash;
	}
}
