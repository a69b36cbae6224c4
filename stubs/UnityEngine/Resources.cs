// Stand-in for UnityEngine.Resources: what the host registered under a path, else a blank placeholder asset of the
// asked type (missing art); a GameObject that nothing registered gives null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { assets[path] = asset; }
		internal static void Reset() { assets.Clear(); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, path.StartsWith("Text/") ? typeof(TextAsset) : typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (assets.TryGetValue(path, out Object found) && systemTypeInstance.IsInstanceOfType(found)) return found;
			if (typeof(GameObject).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract || systemTypeInstance == typeof(Object)) return null;
			var blank = (Object)Activator.CreateInstance(systemTypeInstance);
			blank.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = blank;
			return blank;
		}
	}
}
