// Stand-in for UnityEngine's Collider2D (an axis-aligned box or a circle for the plain 2-D physics); the real engine is not available here.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		internal virtual bool IsCircle { get { return false; } }
		internal virtual Vector2 LocalSize { get { return new Vector2(1f, 1f); } }

		internal Vector2 Center
		{
			get
			{
				// Offset is scaled here but not rotated, so a rotated object's collider centre
				// stays where it would be unrotated; Unity rotates the offset with the transform.
				Vector3 p = transform.position, s = transform.lossyScale;
				return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
			}
		}
		internal virtual Vector2 Half
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 z = LocalSize;
				return new Vector2(Math.Abs(z.x * s.x) * 0.5f, Math.Abs(z.y * s.y) * 0.5f);
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			// In this stub a box stays axis-aligned whatever the object's rotation, unlike Unity,
			// whose BoxCollider2D turns with its transform, so points near a rotated box's corners
			// can test differently.
			Vector2 c = Center, h = Half;
			if (IsCircle) return (point - c).sqrMagnitude <= h.x * h.x;
			return Math.Abs(point.x - c.x) <= h.x && Math.Abs(point.y - c.y) <= h.y;
		}

		// The body that moves this collider: a Rigidbody2D on its own object or the nearest parent.
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb) return rb;
				}
				return null;
			}
		}

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		// Ray against this shape (dir is a unit vector); a ray that starts inside hits at distance 0.
		internal bool Ray(Vector2 origin, Vector2 dir, float max, out float dist, out Vector2 normal)
		{
			dist = 0f;
			normal = -dir;
			if (OverlapPoint(origin)) return true;
			Vector2 c = Center, h = Half;
			if (IsCircle)
			{
				Vector2 m = origin - c;
				float b = Vector2.Dot(m, dir), cc = m.sqrMagnitude - h.x * h.x;
				if (cc > 0f && b > 0f) return false;
				float disc = b * b - cc;
				if (disc < 0f) return false;
				dist = -b - (float)Math.Sqrt(disc);
				if (dist < 0f || dist > max) return false;
				normal = (origin + dir * dist - c).normalized;
				return true;
			}
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			if (!Slab(origin.x, dir.x, c.x, h.x, ref near, ref far, out bool nx)) return false;
			if (!Slab(origin.y, dir.y, c.y, h.y, ref near, ref far, out bool ny)) return false;
			if (near > far || near < 0f || near > max) return false;
			dist = near;
			normal = ny ? new Vector2(0f, dir.y > 0f ? -1f : 1f) : new Vector2(dir.x > 0f ? -1f : 1f, 0f);
			return true;
		}

		static bool Slab(float o, float d, float c, float h, ref float near, ref float far, out bool entered)
		{
			entered = false;
			if (Math.Abs(d) < 1e-9f) return o >= c - h && o <= c + h;
			float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			if (t1 > near) { near = t1; entered = true; }
			if (t2 < far) far = t2;
			return true;
		}

		// How deep a overlaps b (negative: the gap between them), and the direction that moves a out of b.
		internal static float Penetration(Collider2D a, Collider2D b, out Vector2 normal)
		{
			Vector2 ca = a.Center, ha = a.Half, cb = b.Center, hb = b.Half;
			if (a.IsCircle && b.IsCircle)
			{
				Vector2 d = ca - cb;
				float dist = d.magnitude;
				normal = dist > 1e-6f ? d * (1f / dist) : Vector2.up;
				return ha.x + hb.x - dist;
			}
			if (a.IsCircle != b.IsCircle)
			{
				bool aCircle = a.IsCircle;
				Vector2 cc = aCircle ? ca : cb, bc = aCircle ? cb : ca, bh = aCircle ? hb : ha;
				float r = aCircle ? ha.x : hb.x;
				var q = new Vector2(Math.Clamp(cc.x, bc.x - bh.x, bc.x + bh.x), Math.Clamp(cc.y, bc.y - bh.y, bc.y + bh.y));
				Vector2 d = cc - q;
				float dist = d.magnitude;
				if (dist > 1e-6f)
				{
					normal = d * (aCircle ? 1f / dist : -1f / dist);
					return r - dist;
				}
			}
			float dx = ha.x + hb.x - Math.Abs(ca.x - cb.x), dy = ha.y + hb.y - Math.Abs(ca.y - cb.y);
			if (dx < dy) { normal = new Vector2(ca.x >= cb.x ? 1f : -1f, 0f); return dx; }
			normal = new Vector2(0f, ca.y >= cb.y ? 1f : -1f);
			return dy;
		}
	}
}
