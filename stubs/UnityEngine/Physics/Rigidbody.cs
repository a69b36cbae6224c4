// Stand-in for UnityEngine's 3-D Rigidbody (a plain body: each fixed step a non-kinematic one moves under its forces and gravity, with no collisions); the real engine is not available here.
using System;

namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		[NonSerialized] internal Vector3 force, torque, velocity, angularVelocity;
		public bool isKinematic { get; set; }

		public void AddForce(Vector3 force) { this.force = this.force + force; }
		public void AddTorque(Vector3 torque) { this.torque = this.torque + torque; }

		// One fixed step of a body of mass 1 and unit inertia; forces last the step, as ForceMode.Force does.
		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity = velocity + (Physics.gravity + force) * dt;
				angularVelocity = angularVelocity + torque * dt;
				transform.position = transform.position + velocity * dt;
				transform.Rotate(angularVelocity * (dt * 57.29578f));
			}
			force = torque = Vector3.zero;
		}
	}
}
