// Stand-in for the Unity engine's player loop. The host (example/ and the tests) drives it: it builds scenes through
// SceneBuilder, steps frames, marks prefabs and resets the whole engine between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every Step is taken as lasting exactly this long, so frame timing is fixed and
		/// repeatable, whereas Unity's frame time varies from frame to frame.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		public static Action<string> SceneBuilder;
		public static bool QuitRequested { get; internal set; }

		internal static event Action FrameStart, FixedStep, AfterUpdate, Resetting;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		static int suspended;
		static string pendingScene;
		static float fixedAccumulator;

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<GameObject> LiveObjects()
		{
			return objects.Where(g => !g.destroyed && !g.InPrefab && g.activeInHierarchy).ToList();
		}
		internal static IEnumerable<T> Live<T>()
		{
			var found = new List<T>();
			foreach (GameObject g in LiveObjects())
				foreach (Component c in g.components) if (c is T t && !c.destroyed) found.Add(t);
			return found;
		}
		internal static void Send(GameObject go, string message, object arg)
		{
			if (go != null && !go.destroyed) Messages.Send(go, message, arg);
		}

		public static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) { mb.onEnabled = false; }
		}

		// Sends Awake and OnEnable/OnDisable to the scripts whose state changed (nothing while a scene is being built).
		internal static void Refresh(GameObject go)
		{
			if (suspended > 0 || go.destroyed || go.InPrefab) return;
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				bool active = t.gameObject.activeInHierarchy;
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || c.destroyed) continue;
					if (active)
					{
						if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake"); }
						if (mb.enabled && !mb.onEnabled && t.gameObject.activeInHierarchy) { mb.onEnabled = true; Messages.Call(mb, "OnEnable"); }
					}
					if ((!active || !mb.enabled) && mb.onEnabled) { mb.onEnabled = false; Messages.Call(mb, "OnDisable"); }
				}
			}
			if (!go.activeInHierarchy) coroutines.RemoveAll(co => co.owner.transform.IsChildOf(go.transform));
		}

		static bool IsChildOf(this Transform t, Transform parent) { for (; t != null; t = t.parent) if (t == parent) return true; return false; }

		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			suspended++;
			var pairs = new List<(Component from, Component to)>();
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map, pairs);
				copy.name = source.name + "(Clone)";
				foreach (var (from, to) in pairs) CopyFields(from, to, map);
				copy.transform.localPosition = source.transform.position;
				copy.transform.localRotation = source.transform.rotation;
			}
			finally { suspended--; }
			Refresh(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.owner = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		// Copies what Unity serializes: the public fields of the game's scripts, every field of the stand-ins' own
		// components (but [NonSerialized] run-time state); references into the copied hierarchy point at the copies.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			Assembly stubs = typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Private fields of the game's scripts are left at their initial values even
					// when marked [SerializeField], whereas Unity's Instantiate copies such fields
					// to the clone.
					if (t.Assembly != stubs && !f.IsPublic) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Delegate d && d.Target is Object t && map.TryGetValue(t, out Object target))
				return Delegate.CreateDelegate(d.GetType(), target, d.Method);
			if (value is Array a)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// A [Serializable] class of the game's (Projectile.Modifiers) is copied by value, as Unity serializes it.
			Type type = value?.GetType();
			if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Engine).Assembly
				&& type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			// Any other reference, such as a Dictionary or an instance of a class without
			// [Serializable], ends up shared by original and clone; Unity does not serialize
			// those, so its clone keeps whatever the field's own initializer gave it.
			return value;
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			if (!destroys.Any(d => ReferenceEquals(d.obj, obj))) destroys.Add((obj, time));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c) { DestroyComponent(c); c.owner.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.onEnabled) { mb.onEnabled = false; Messages.Call(mb, "OnDisable"); }
				if (mb.awoken) Messages.Call(mb, "OnDestroy");
				coroutines.RemoveAll(co => co.owner == mb);
			}
			c.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner && (routine == null || c.root == routine) && (methodName == null || c.methodName == methodName)).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static void Advance(Coroutine co)
		{
			co.waitingFor = null;
			co.atEndOfFrame = false;
			co.resumeTime = 0f;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Messages.Report(e); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is Coroutine other) { if (other.done) continue; co.waitingFor = other; }
				else if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) co.atEndOfFrame = true;
				co.resumeFrame = Time.frameCount + (co.atEndOfFrame ? 0 : 1);
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || co.atEndOfFrame != endOfFrame || Time.frameCount < co.resumeFrame) continue;
				if (co.waitingFor != null && !co.waitingFor.done) continue;
				if (co.resumeTime > 0f && Time.time < co.resumeTime) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				Advance(co);
			}
		}

		static IEnumerable<MonoBehaviour> Scripts() { return Live<MonoBehaviour>(); }

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.started && mb.enabled && mb.awoken && !mb.destroyed) { mb.started = true; Messages.Call(mb, "Start"); }
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Messages.Call(mb, message);
		}

		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();
			FrameStart?.Invoke();
			RunStarts();
			fixedAccumulator += FrameTime * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				CallAll("FixedUpdate");
				FixedStep?.Invoke();
				Time.inFixedStep = false;
			}
			RunStarts();
			CallAll("Update");
			RunCoroutines(false);
			AfterUpdate?.Invoke();
			// OnGUI is sent once per frame here; Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			CallAll("OnGUI");
			RunCoroutines(true);
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
			if (pendingScene != null) { string scene = pendingScene; pendingScene = null; LoadScene(scene); }
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		internal static void RequestLoad(string name) { pendingScene = name; }

		// Loads a scene at once: every object not kept by DontDestroyOnLoad goes, then the host's builder fills the scene.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
			destroys.RemoveAll(d => d.obj.destroyed);
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			int first = objects.Count;
			suspended++;
			try { SceneBuilder?.Invoke(name); }
			finally { suspended--; }
			foreach (GameObject go in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Refresh(go);
		}

		public static void Focus(bool focused)
		{
			foreach (MonoBehaviour mb in Scripts()) Messages.Call(mb, "OnApplicationFocus", focused, true);
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingScene = null;
			fixedAccumulator = 0f;
			suspended = 0;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			Application.loadedLevelName = "";
			Random.Reset(0);
			Resetting?.Invoke();
		}
	}
}
