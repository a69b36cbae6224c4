// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts, with coroutines run by the frame loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Script base whose coroutines are handed to Engine with their owner. A coroutine started by
	/// name records that name so StopCoroutine(string) can match it, and Coroutine holds the
	/// enumerator stack and resume conditions.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			foreach (MethodInfo m in Messages.Find(GetType(), methodName))
			{
				int n = m.GetParameters().Length;
				if (n == (value == null ? 0 : 1) || (value == null && n == 1))
					return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, n == 0 ? null : new[] { value }), methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine, null); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, null, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal bool done, atEndOfFrame;
		internal float resumeTime;
		internal int resumeFrame;
		internal Coroutine waitingFor;
	}
}
