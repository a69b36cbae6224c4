// Stand-in for InControl's one- and two-axis controls (a value per frame with the previous frame's, giving pressed/changed edges); the real package is not available here.
using System;
using UnityEngine;

namespace InControl
{
	public class OneAxisInputControl
	{
		const float PressThreshold = 0.5f;
		float current, previous;

		public float Value { get { return current; } }
		public bool State { get { return current > PressThreshold; } }
		public bool IsPressed { get { return State; } }
		public bool WasPressed { get { return State && !(previous > PressThreshold); } }
		public bool WasReleased { get { return !State && previous > PressThreshold; } }
		public bool HasChanged { get { return current != previous; } }

		internal void Commit(float value) { previous = current; current = value; }
	}

	public class InputControl : OneAxisInputControl
	{
		internal InputControl() { }
	}

	public class TwoAxisInputControl
	{
		readonly OneAxisInputControl left = new OneAxisInputControl(), right = new OneAxisInputControl(), up = new OneAxisInputControl(), down = new OneAxisInputControl();
		Vector2 current, previous;

		internal TwoAxisInputControl() { }

		public OneAxisInputControl Left { get { return left; } }
		public OneAxisInputControl Right { get { return right; } }
		public OneAxisInputControl Up { get { return up; } }
		public OneAxisInputControl Down { get { return down; } }
		public Vector2 Value { get { return current; } }
		public bool State { get { return left.State || right.State || up.State || down.State; } }
		public bool HasChanged { get { return current != previous; } }

		internal void Commit(Vector2 value)
		{
			previous = current;
			current = value;
			left.Commit(Math.Max(0f, -value.x));
			right.Commit(Math.Max(0f, value.x));
			down.Commit(Math.Max(0f, -value.y));
			up.Commit(Math.Max(0f, value.y));
		}
	}
}
