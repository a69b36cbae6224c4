// Stand-in for UnityEngine.Input: key and mouse state that the host sets (axes read 0); edges are taken at each frame's start.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly HashSet<string> heldNow = new HashSet<string>();
		public static Vector3 mousePosition { get; internal set; }

		static string Key(string name) { return name.Replace(" ", "").ToLowerInvariant(); }
		static string Key(KeyCode key) { return Key(key.ToString()); }
		static string Mouse(int button) { return "mouse" + button; }

		public static void SetKey(KeyCode key, bool pressed) { Set(Key(key), pressed); }
		public static void SetMouseButton(int button, bool pressed) { Set(Mouse(button), pressed); }
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		static void Set(string key, bool pressed) { if (pressed) heldNow.Add(key); else heldNow.Remove(key); }

		internal static void BeginFrame()
		{
			previous.Clear(); previous.UnionWith(held);
			held.Clear(); held.UnionWith(heldNow);
			down.Clear(); down.UnionWith(held); down.ExceptWith(previous);
			up.Clear(); up.UnionWith(previous); up.ExceptWith(held);
		}
		internal static void Reset()
		{
			held.Clear(); previous.Clear(); down.Clear(); up.Clear(); heldNow.Clear();
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(Key(key)); }
		/// <summary>
		/// An unknown key name just gives false here, whereas Unity throws an ArgumentException for
		/// it.
		/// </summary>
		public static bool GetKey(string name) { return held.Contains(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(Key(key)); }
		public static bool GetKeyDown(string name) { return down.Contains(Key(name)); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(Key(key)); }
		public static bool GetKeyUp(string name) { return up.Contains(Key(name)); }
		public static bool GetMouseButton(int button) { return held.Contains(Mouse(button)); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(Mouse(button)); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(Mouse(button)); }
		/// <summary>
		/// Only "Jump" is known here and any other name gives false, where Unity throws an
		/// ArgumentException for a button not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Jump" && GetKeyDown(KeyCode.Space); }
		public static float GetAxisRaw(string axisName) { return 0f; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0, Mouse1, Mouse2
	}
}
