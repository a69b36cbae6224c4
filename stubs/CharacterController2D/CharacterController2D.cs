// Stand-in for Prime31's CharacterController2D (a box moved through Physics2D's colliders on platformMask); the real package is not available here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
	const float Skin = 0.02f, Slop = 0.001f;
	public LayerMask platformMask = 0;
	[NonSerialized] public Vector3 velocity;
	public bool isGrounded { get; private set; }

	// Moves by deltaMovement: sideways first, then up or down, each stopped by the first solid collider in the way.
	// A one-way platform only stops a fall onto its top. Standing on something (moving down or not at all) grounds.
	public void move(Vector3 deltaMovement)
	{
		var own = new HashSet<Collider2D>(GetComponentsInChildren<Collider2D>(true));
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		Vector2 c = box != null ? box.Center : (Vector2)transform.position;
		Vector2 h = box != null ? box.Half : new Vector2(0.1f, 0.1f);
		int mask = platformMask, oneway = LayerMask.NameToLayer("OnewayPlatform");
		var solids = new List<(Vector2 min, Vector2 max, bool oneway)>();
		foreach (Collider2D col in Engine.Live<Collider2D>())
		{
			if (!col.enabled || col.isTrigger || own.Contains(col) || (mask & (1 << col.gameObject.layer)) == 0) continue;
			Vector2 cc = col.Center, ch = col.Half;
			solids.Add((cc - ch, cc + ch, col.gameObject.layer == oneway));
		}

		float dx = deltaMovement.x, dy = deltaMovement.y;
		if (dx != 0f)
		{
			foreach (var s in solids)
			{
				if (s.oneway || s.min.y >= c.y + h.y - Slop || s.max.y <= c.y - h.y + Slop) continue;
				if (dx > 0f && s.min.x >= c.x + h.x - Skin) dx = Math.Min(dx, Math.Max(0f, s.min.x - (c.x + h.x)));
				if (dx < 0f && s.max.x <= c.x - h.x + Skin) dx = Math.Max(dx, Math.Min(0f, s.max.x - (c.x - h.x)));
			}
			c.x += dx;
		}

		bool grounded = false;
		foreach (var s in solids)
		{
			if (s.min.x >= c.x + h.x - Slop || s.max.x <= c.x - h.x + Slop) continue;
			float bottom = c.y - h.y, top = c.y + h.y;
			if (dy <= 0f && s.max.y <= bottom + Skin)
			{
				float stop = Math.Min(0f, s.max.y - bottom);
				if (stop >= dy) dy = stop;
				if (s.max.y >= bottom + dy - Skin) grounded = true;
			}
			else if (dy > 0f && !s.oneway && s.min.y >= top - Skin) dy = Math.Min(dy, Math.Max(0f, s.min.y - top));
		}
		isGrounded = grounded;

		Vector3 p = transform.position;
		transform.position = new Vector3(p.x + dx, p.y + dy, p.z);
		if (Time.deltaTime > 0f) velocity = new Vector3(dx, dy, 0f) * (1f / Time.deltaTime);
	}
}
