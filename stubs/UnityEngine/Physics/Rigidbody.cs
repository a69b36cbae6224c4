// Stand-in for UnityEngine's 3-D Rigidbody (state only: nothing simulates it); the real engine is not available here.
using System;

namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		[NonSerialized] internal Vector3 force, torque;
		public bool isKinematic { get; set; }

		public void AddForce(Vector3 force) { this.force = this.force + force; }
		public void AddTorque(Vector3 torque) { this.torque = this.torque + torque; }
	}
}
