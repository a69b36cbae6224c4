// Stand-in for UnityEngine's Physics2D (ray and point queries; each fixed step plain body motion, push-out from static colliders, then trigger and collision messages); the real engine is not available here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Answers ray and point queries over enabled colliders filtered by layer mask. Each fixed step
	/// it moves bodies, pushes dynamic bodies out of static solid colliders, then compares the
	/// step's overlapping pairs with the last step's to send trigger and collision messages. The
	/// touching map and ignored layer pairs are static and cleared on reset.
	/// </summary>
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;
		const float ContactMargin = 0.01f, Friction = 0.4f;
		static readonly Vector2 defaultGravity = new Vector2(0f, -9.81f);
		public static Vector2 gravity { get; set; } = defaultGravity;

		struct Pair : IEquatable<Pair>
		{
			public Collider2D a, b;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override bool Equals(object o) { return o is Pair p && Equals(p); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}
		static Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>();
		// The project's layer collision matrix (an engine setting the host makes): layer pairs that never touch.
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
			else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
		}

		[ModuleInitializer]
		internal static void Hook()
		{
			Engine.FixedStep += Step;
			Engine.Resetting += () => { touching.Clear(); ignored.Clear(); gravity = defaultGravity; };
		}

		static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			return Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			if (dir == Vector2.zero || distance < 0f) return hits.ToArray();
			foreach (Collider2D c in Colliders(layerMask))
			{
				if (!c.Ray(origin, dir, distance, out float d, out Vector2 n)) continue;
				hits.Add(new RaycastHit2D { collider = c, point = origin + dir * d, normal = n, distance = d, fraction = float.IsInfinity(distance) || distance == 0f ? 0f : d / distance });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, (end - start).magnitude, layerMask);
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return Colliders(layerMask).FirstOrDefault(c => c.OverlapPoint(point));
		}

		static (Vector2 lo, Vector2 hi) Box(Collider2D c, float margin)
		{
			Vector2 center = c.Center, h = c.Half + new Vector2(margin, margin) * 0.5f;
			return (center - h, center + h);
		}
		static bool Meet((Vector2 lo, Vector2 hi) a, (Vector2 lo, Vector2 hi) b)
		{
			return a.lo.x < b.hi.x && b.lo.x < a.hi.x && a.lo.y < b.hi.y && b.lo.y < a.hi.y;
		}

		static bool Dynamic(Rigidbody2D rb) { return rb != null && !rb.isKinematic; }

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Rigidbody2D> bodies = Engine.Live<Rigidbody2D>().ToList();
			List<Collider2D> cols = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
			var owner = new Dictionary<Collider2D, Rigidbody2D>();
			foreach (Collider2D c in cols) owner[c] = c.attachedRigidbody;
			Dictionary<Pair, bool> start = Overlaps(cols, owner);
			foreach (Rigidbody2D rb in bodies) rb.Integrate(dt);
			// Only dynamic bodies are pushed, and only out of non-trigger colliders without a
			// body. Two bodies may overlap freely and just exchange collision messages, unlike
			// Unity's solver, which separates them.
			var solid = cols.Where(c => !c.isTrigger && owner[c] == null).Select(c => (c, box: Box(c, 0f))).ToList();
			foreach (Rigidbody2D rb in bodies.Where(b => Dynamic(b)))
			{
				List<Collider2D> own = cols.Where(c => !c.isTrigger && ReferenceEquals(owner[c], rb)).ToList();
				// At most three passes per body per step; overlap left after them stays until the
				// next step.
				for (int pass = 0; pass < 3; pass++)
				{
					bool moved = false;
					foreach (Collider2D c in own)
					{
						var box = Box(c, 0f);
						foreach (var s in solid)
							if (Meet(box, s.box) && PushOut(rb, c, s.c)) { moved = true; box = Box(c, 0f); }
					}
					if (!moved) break;
				}
			}
			Contacts(cols, owner, start);
		}

		// Moves a dynamic body out of a static collider and takes away the velocity into its surface (with friction).
		static bool PushOut(Rigidbody2D rb, Collider2D c, Collider2D s)
		{
			if (!s.Live || !c.Live) return false;
			float depth = Collider2D.Penetration(c, s, out Vector2 n);
			if (depth <= 0f) return false;
			// Unity makes one-way platforms through PlatformEffector2D. Here any static collider
			// on the OnewayPlatform layer acts as one, blocking only upward and only if the body's
			// bottom was at or above its top before this step's move.
			if (s.gameObject.layer == LayerMask.NameToLayer("OnewayPlatform"))
			{
				float top = s.Center.y + s.Half.y, bottom = c.Center.y - c.Half.y;
				float before = bottom - (rb.transform.position.y - rb.lastPosition.y);
				if (before < top - ContactMargin) return false;
				n = Vector2.up;
				depth = top - bottom;
				if (depth <= 0f) return false;
			}
			Vector3 p = rb.transform.position;
			rb.transform.position = new Vector3(p.x + n.x * depth, p.y + n.y * depth, p.z);
			Vector2 v = rb.velocity;
			float vn = Vector2.Dot(v, n);
			if (vn < 0f)
			{
				Vector2 tangent = v - n * vn;
				// Friction is the fixed 0.4 whatever physics material the colliders carry, unlike
				// Unity.
				float speed = tangent.magnitude, slow = Math.Min(speed, -vn * Friction);
				rb.velocity = speed > 1e-6f ? tangent * ((speed - slow) / speed) : Vector2.zero;
			}
			return true;
		}

		// Every overlapping pair of which one has a body, and whether it is a trigger pair.
		static Dictionary<Pair, bool> Overlaps(List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> owner)
		{
			var now = new Dictionary<Pair, bool>();
			var sorted = cols.Select(c => (c, box: Box(c, ContactMargin))).OrderBy(e => e.box.lo.x).ToArray();
			for (int i = 0; i < sorted.Length; i++)
			{
				Collider2D a = sorted[i].c;
				for (int j = i + 1; j < sorted.Length && sorted[j].box.lo.x <= sorted[i].box.hi.x; j++)
				{
					Collider2D b = sorted[j].c;
					if (!Meet(sorted[i].box, sorted[j].box) || ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
					Rigidbody2D ra = owner[a], rb = owner[b];
					if (ra == null && rb == null || ra != null && ReferenceEquals(ra, rb)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
					if (Collider2D.Penetration(a, b, out Vector2 n) <= -ContactMargin) continue;
					now[new Pair { a = a, b = b }] = trigger;
				}
			}
			return now;
		}

		// Trigger messages (Enter, Stay, Exit) or collision messages (Enter, Exit) when one of the bodies is dynamic. A pair
		// that ends for any reason gets its Exit. A new trigger pair that met at the step's start and has parted by its end
		// still gets its Enter (and its Exit on the next step), so a shot fired point-blank hits.
		static void Contacts(List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> owner, Dictionary<Pair, bool> start)
		{
			Dictionary<Pair, bool> now = Overlaps(cols, owner);
			foreach (var kv in start) if (kv.Value && !touching.ContainsKey(kv.Key)) now.TryAdd(kv.Key, true);
			Dictionary<Pair, bool> before = touching;
			touching = now;
			foreach (var kv in now)
			{
				bool stay = before.TryGetValue(kv.Key, out bool was) && was == kv.Value;
				if (kv.Value) Trigger(kv.Key, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
				else if (!stay) Collision(kv.Key, "OnCollisionEnter2D");
			}
			foreach (var kv in before)
			{
				if (now.TryGetValue(kv.Key, out bool still) && still == kv.Value) continue;
				if (kv.Value) Trigger(kv.Key, "OnTriggerExit2D");
				else Collision(kv.Key, "OnCollisionExit2D");
			}
		}

		static void Trigger(Pair p, string message)
		{
			Send(p.a, message, p.b);
			Send(p.b, message, p.a);
		}

		static void Collision(Pair p, string message)
		{
			Send(p.a, message, Describe(p.b, p.a));
			Send(p.b, message, Describe(p.a, p.b));
		}

		static Collision2D Describe(Collider2D other, Collider2D self)
		{
			Rigidbody2D ob = other.destroyed ? null : other.attachedRigidbody, sb = self.destroyed ? null : self.attachedRigidbody;
			GameObject go = ob != null ? ob.gameObject : other.gameObject;
			Vector2 v = (ob != null ? ob.contactVelocity : Vector2.zero) - (sb != null ? sb.contactVelocity : Vector2.zero);
			return new Collision2D { gameObject = go, transform = go != null ? go.transform : null, relativeVelocity = v };
		}

		// A message goes to the collider's object and, when the body is on another object, to the body's object too.
		static void Send(Collider2D c, string message, object arg)
		{
			if (c.destroyed) return;
			GameObject go = c.gameObject;
			if (go && go.activeInHierarchy) Engine.Send(go, message, arg);
			Rigidbody2D rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy) Engine.Send(rb.gameObject, message, arg);
		}
	}
}
