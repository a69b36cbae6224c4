// Stand-in for UnityEngine.Resources: a blank placeholder asset of the asked type (missing art), the same one each time
// its path is asked; a GameObject path gives null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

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
