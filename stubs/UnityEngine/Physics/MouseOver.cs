// Stand-in for Unity's OnMouseEnter/OnMouseExit: after each frame's Update, the colliders under the mouse pointer
// (seen through the main camera) get OnMouseEnter when the pointer comes over them and OnMouseExit when it leaves.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class MouseOver
	{
		static readonly HashSet<GameObject> over = new HashSet<GameObject>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Hook()
		{
			Engine.AfterUpdate += Check;
			Engine.Resetting += over.Clear;
		}

		static void Check()
		{
			Camera cam = Camera.main;
			Vector2 point = cam != null ? (Vector2)cam.ScreenToWorldPoint(Input.mousePosition) : new Vector2(float.NaN, float.NaN);
			var now = new HashSet<GameObject>(Engine.Live<Collider2D>().Where(c => c.enabled && c.OverlapPoint(point)).Select(c => c.gameObject));
			foreach (GameObject go in over.Where(g => !now.Contains(g)).ToList()) Engine.Send(go, "OnMouseExit", null);
			foreach (GameObject go in now.Where(g => !over.Contains(g)).ToList()) Engine.Send(go, "OnMouseEnter", null);
			over.Clear();
			over.UnionWith(now);
		}
	}
}
