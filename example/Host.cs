// The host's side of the engine: starts the game fresh, and carries out the typed commands (wait, click, hover, key,
// tap, mouse, mousebutton, pad, load, show, state) that README.md lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Every assignable static field of the game's assembly, holding the value it had just after
	/// its static initializer ran. Only the first Start fills it. Every Start copies it back, so
	/// each run begins with the statics a newly started player has.
	/// </summary>
	static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();

	// A fresh engine and fresh game statics, then the first scene, as Unity starts a player.
	public static void Start(string scene)
	{
		// The engine and pads are emptied and the statics restored before any scene is built, so
		// the first scene's scripts see only starting values.
		Engine.Reset();
		Pads.Reset();
		ResetStatics();
		// The engine builds scenes through this delegate: it prints the name, then Scenes.Build
		// makes the objects.
		Engine.SceneBuilder = name => { Console.WriteLine("scene: " + name); Scenes.Build(name); };
		Engine.LoadScene(scene);
	}

	static void ResetStatics()
	{
		const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		if (initialStatics.Count == 0)
			foreach (Type t in typeof(StateManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				// Running the static constructor first makes the values read below the ones its
				// initializers set.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				// Constants and readonly fields are left out, so only fields the game can reassign
				// are kept.
				foreach (FieldInfo f in t.GetFields(flags).Where(f => !f.IsLiteral && !f.IsInitOnly)) initialStatics[f] = Copy(f.GetValue(null));
			}
		// Each restore copies the value again, so the game never gets the snapshot's own array or
		// list to change.
		foreach (var pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
	}

	static object Copy(object value)
	{
		// Arrays and generic lists are copied one level deep, as a new container holding the same
		// elements; a List<int> is rebuilt through its constructor that takes a collection. Any
		// other value, a dictionary included, is returned as it is and stays shared.
		if (value is Array a) return a.Clone();
		if (value is IList list && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), list);
		return value;
	}

	public static void Execute(string line)
	{
		// Words are split on spaces, and a run of spaces counts as one. A blank line does nothing.
		// A command missing an argument throws IndexOutOfRangeException, which nothing here
		// catches.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "wait": Engine.Run(Num(w[1])); break;
			case "click": Click(w[1], w.Length > 2 ? (int)Num(w[2]) : 1); break;
			case "hover": Hover(w[1]); break;
			// Any word but "down" releases the key. The step after each change gives the game a
			// frame in which to read it.
			case "key": Input.SetKey(Key(w[1]), w[2] == "down"); Engine.Step(); break;
			// The key is held for exactly one step, so its press and its release fall in separate
			// frames.
			case "tap": Input.SetKey(Key(w[1]), true); Engine.Step(); Input.SetKey(Key(w[1]), false); Engine.Step(); break;
			case "mouse": Input.SetMousePosition(new Vector3(Num(w[1]), Num(w[2]), 0f)); Engine.Step(); break;
			case "mousebutton": Input.SetMouseButton((int)Num(w[1]), w[2] == "down"); Engine.Step(); break;
			case "pad": Pads.Command(w); Engine.Step(); break;
			case "load": Application.LoadLevel(w[1]); Engine.Step(); break;
			case "focus": Engine.Focus(w[1] == "on"); Engine.Step(); break;
			// The rest of the line is joined back together, so a name with spaces works: "show
			// Main Camera" looks up "Main Camera".
			case "show": if (w.Length > 1) ShowObject(string.Join(" ", w.Skip(1))); else Show(); break;
			case "state": State(); break;
			default: Console.WriteLine("? unknown command: " + w[0]); break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" mean one half on any machine. A malformed number throws
	/// FormatException.
	/// </summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	/// <summary>
	/// The name is matched ignoring case, so "space" gives KeyCode.Space. An unknown name throws
	/// ArgumentException.
	/// </summary>
	static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

	// The n-th active button of that name, in the order `show` lists them.
	static Button FindButton(string name, int n = 1)
	{
		// n counts from 1. If n is 0, or larger than the number of matches, ElementAtOrDefault
		// gives null.
		Button b = UnityEngine.Object.FindObjectsOfType<Button>().Where(x => x.name == name).ElementAtOrDefault(n - 1);
		if (b == null) Console.WriteLine("? no active button " + name);
		return b;
	}

	// The pointer acts during a frame, after the scene's scripts have started.
	public static void Click(string name, int n)
	{
		Engine.Step();
		Button b = FindButton(name, n);
		if (b == null) return;
		if (!b.Click()) Console.WriteLine("? button " + name + " is not interactable");
		Engine.Step();
	}

	public static void Hover(string name)
	{
		Engine.Step();
		Button b = FindButton(name);
		if (b == null) return;
		if (!b.PointerEnter()) Console.WriteLine("? button " + name + " is not active");
		Engine.Step();
	}

	static void Show()
	{
		// Prints every object that has a Transform, with its full path and world position, then
		// every Text with its string.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
			Console.WriteLine("  " + Path(go) + " " + go.transform.position);
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			Console.WriteLine("  text " + Path(t.gameObject) + ": " + t.text);
	}

	/// <summary>
	/// Parents are prefixed by recursion: a Back button under Panel under Canvas prints as
	/// "Canvas/Panel/Back".
	/// </summary>
	static string Path(GameObject go) { return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name; }

	static void ShowObject(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Console.WriteLine("? no active object " + name); return; }
		Console.WriteLine(go.name + " " + go.transform.position + " tag " + go.tag + " layer " + go.layer);
		foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
			Console.WriteLine("  " + c.GetType().Name + Describe(c));
	}

	static void State()
	{
		StateManager s = StateManager.Instance;
		Console.WriteLine("mode " + s.GameMode + ", difficulty " + s.DifficultyLevel + ", single player " + s.IsSinglePlayer
			+ ", first " + s.FirstLevelName + ", last " + s.LastLevelName + ", next " + s.NextLevelName);
		// A null array counts as empty. Empty slots are skipped, but the numbering follows the
		// slot index, so filled slots 0 and 2 print as players 1 and 3.
		PlayerAttributes[] players = s.GetPlayerAttributes() ?? new PlayerAttributes[0];
		for (int i = 0; i < players.Length; i++)
			if (players[i] != null) Console.WriteLine("player " + (i + 1) + Describe(players[i]));
		Console.WriteLine("save" + Describe(SaveGame.data));
		Console.WriteLine("steam stats " + Value(Steamworks.SteamUserStats.Stats, 0) + ", achievements " + Value(Steamworks.SteamUserStats.Achievements, 0));
	}

	public static string Describe(object o)
	{
		// Each result begins with a space, so callers can append it straight after a label. An
		// object with nothing to show gives an empty string.
		if (o == null) return " null";
		var parts = new List<string>();
		if (o is Behaviour b) parts.Add("enabled=" + b.enabled);
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			parts.Add(f.Name + "=" + Value(f.GetValue(o), 0));
		// The stand-ins keep their state in properties: show those of the stand-in's own classes.
		for (Type t = o.GetType(); t.Assembly == typeof(Engine).Assembly && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (p.CanRead && p.GetIndexParameters().Length == 0) parts.Add(p.Name + "=" + Value(p.GetValue(o), 0));
		return parts.Count == 0 ? "" : " " + string.Join(", ", parts);
	}

	static string Value(object v, int depth)
	{
		// Unity objects are checked first, through their bool conversion rather than a reference
		// check. One that converts to false prints "null"; the others print their name.
		if (v is UnityEngine.Object uo) return uo ? uo.name : "null";
		if (v == null) return "null";
		if (v is string s) return s;
		if (v is InControl.InputDevice pad) return pad.Name + (pad.Vibration > 0f ? " (vibrating " + pad.Vibration + ")" : "");
		// Dictionaries are tested before other collections, and strings before both, because a
		// string and a dictionary also match IEnumerable.
		if (v is IDictionary d) return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Value(d[k], depth + 1))) + "}";
		if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(x => Value(x, depth + 1))) + "]";
		// At most three decimals, with no trailing zeros: 0.33333 prints as 0.333 and 2 prints as
		// 2.
		if (v is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
		Type t = v.GetType();
		// A game class (no namespace, from StateManager's assembly) is opened into its fields only
		// at depth 0. Inside a list or dictionary the depth is 1 or more, so it prints through
		// Convert.ToString.
		if (depth < 1 && t.IsClass && t.Namespace == null && t.Assembly == typeof(StateManager).Assembly) return "{" + Describe(v).Trim() + "}";
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
