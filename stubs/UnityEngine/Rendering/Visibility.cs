// Stand-in for the engine's culling: sends OnBecameVisible/OnBecameInvisible as renderers meet or leave Camera.main's view; the real engine is not available here.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// After each update, tests live renderers' bounds against Camera.main's view rectangle,
	/// orthographicSize high and that times aspect wide, even for a perspective camera. It sends
	/// OnBecameVisible or OnBecameInvisible on changes, and fixed steps drop hidden renderers.
	/// </summary>
	internal static class Visibility
	{
		static readonly HashSet<Renderer> visible = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);

		[ModuleInitializer]
		internal static void Init()
		{
			Engine.AfterUpdate += Update;
			Engine.FixedStep += DropHidden;
			Engine.Resetting += visible.Clear;
		}

		static bool Shown(Renderer r) => r && r.enabled && r.gameObject.activeInHierarchy;

		static void DropHidden()
		{
			if (visible.Count == 0) return;
			List<Renderer> gone = new List<Renderer>();
			foreach (Renderer r in visible) if (!Shown(r)) gone.Add(r);
			Leave(gone);
		}

		static void Leave(List<Renderer> gone)
		{
			foreach (Renderer r in gone)
			{
				visible.Remove(r);
				r.isVisible = false;
				if (r && r.gameObject) Engine.Send(r.gameObject, "OnBecameInvisible", null);
			}
		}

		static void Update()
		{
			Camera cam = Camera.main;
			Vector3 c = cam != null ? cam.transform.position : Vector3.zero;
			float h = cam != null ? cam.orthographicSize : 0f, w = cam != null ? h * cam.aspect : 0f;
			List<Renderer> seen = new List<Renderer>();
			foreach (Renderer r in Engine.Live<Renderer>())
			{
				Bounds b = r.bounds;
				Vector3 e = b.extents, p = b.center;
				bool v = cam != null && r.enabled && Math.Abs(p.x - c.x) <= w + e.x && Math.Abs(p.y - c.y) <= h + e.y;
				r.isVisible = v && visible.Contains(r);
				if (v) seen.Add(r);
			}
			HashSet<Renderer> now = new HashSet<Renderer>(seen, ReferenceEqualityComparer.Instance);
			List<Renderer> gone = new List<Renderer>();
			foreach (Renderer r in visible) if (!now.Contains(r)) gone.Add(r);
			Leave(gone);
			foreach (Renderer r in seen)
			{
				if (!Shown(r) || !visible.Add(r)) continue;
				r.isVisible = true;
				if (r && r.gameObject) Engine.Send(r.gameObject, "OnBecameVisible", null);
			}
		}
	}
}
