// Stand-in for UnityEngine's Rigidbody2D (a body moved by the plain 2-D physics in Physics2D); the real engine is not available here.
using System;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		bool kinematic;
		[NonSerialized] internal Vector2 force, contactVelocity, lastPosition;
		[NonSerialized] internal float torque, angularVelocity;

		[field: NonSerialized] public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float drag { get; set; }
		public float mass { get; set; } = 1f;

		// Made kinematic, a body stops where it is (the scripts rely on that to park grenades and pickups).
		public bool isKinematic
		{
			get { return kinematic; }
			set
			{
				if (value && !kinematic) { velocity = Vector2.zero; angularVelocity = 0f; force = Vector2.zero; torque = 0f; }
				kinematic = value;
			}
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (kinematic) return;
			if (mode == ForceMode2D.Impulse) velocity = velocity + force * (1f / Mass);
			else this.force = this.force + force;
		}

		public void AddTorque(float torque)
		{
			if (!kinematic) this.torque += torque;
		}

		internal float Mass { get { return mass > 0f ? mass : 1f; } }
		internal void Stop() { velocity = force = contactVelocity = Vector2.zero; torque = angularVelocity = 0f; }

		// One fixed step: gravity, forces and drag change the velocity of a dynamic body; any body moves by its velocity.
		internal void Integrate(float dt)
		{
			Vector3 pos = transform.position;
			lastPosition = pos;
			if (!kinematic)
			{
				Vector2 g = Physics2D.gravity;
				Vector2 v = velocity + (g * gravityScale + force * (1f / Mass)) * dt;
				velocity = v * (1f / (1f + dt * drag));
				if (torque != 0f)
				{
					Collider2D c = GetComponentInChildren<Collider2D>();
					Vector2 size = c != null ? c.Half * 2f : new Vector2(1f, 1f);
					float inertia = Math.Max(Mass * (size.x * size.x + size.y * size.y) / 12f, 1e-4f);
					angularVelocity += torque / inertia * dt * 57.29578f;
				}
				angularVelocity *= 1f / (1f + dt * 0.05f);
			}
			force = Vector2.zero;
			torque = 0f;
			contactVelocity = velocity;
			if (velocity != Vector2.zero) transform.position = new Vector3(pos.x + velocity.x * dt, pos.y + velocity.y * dt, pos.z);
			if (angularVelocity != 0f)
			{
				Vector3 e = transform.eulerAngles;
				transform.eulerAngles = new Vector3(e.x, e.y, e.z + angularVelocity * dt);
			}
		}
	}
}
