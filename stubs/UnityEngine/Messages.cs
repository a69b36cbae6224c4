// Stand-in for Unity's message dispatch: finds Awake, Update, OnTriggerEnter2D, SendMessage targets and the like by name
// on a script's class chain (private methods of base classes included, the most-derived declaration winning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds and calls methods by name. Find caches, per type and name, the non-generic instance
	/// methods of the first class below MonoBehaviour that declares that name. Call prefers a
	/// one-argument overload that fits the argument, else a parameterless one. Invoke starts any
	/// returned IEnumerator as a coroutine and logs what the method throws.
	/// </summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethod).ToArray();
				if (ms.Length > 0) { found = ms; break; }
			}
			cache[(type, name)] = found;
			return found;
		}

		// Calls the message on one script; false when the script has no method of that name.
		internal static bool Call(MonoBehaviour target, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo[] ms = Find(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = null;
			object[] args = null;
			if (hasArg)
			{
				m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
				if (m != null) args = new[] { arg };
			}
			if (m == null) m = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires " + ms[0].GetParameters().Length + ".");
				return true;
			}
			Invoke(target, m, args);
			return true;
		}

		internal static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine) target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) received |= Call(mb, name, arg, arg != null);
			return received;
		}
	}
}
