// Stand-in for InControl's InputDevice: a gamepad whose buttons and left stick the host sets; states are taken once a frame. The real package is not available here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public class InputDevice
	{
		internal static readonly InputDevice Null = new InputDevice("None") { Meta = "No device attached." };

		readonly Dictionary<InputControlType, float> raw = new Dictionary<InputControlType, float>();
		Vector2 rawStick;

		public string Name { get; private set; }
		public string Meta { get; private set; }
		public bool IsAttached { get; internal set; }
		public bool IsKnown { get { return this != Null; } }
		public bool IsSupportedOnThisPlatform { get { return this != Null; } }

		public InputControl Action1 { get; } = new InputControl();
		public InputControl Action2 { get; } = new InputControl();
		public InputControl Action3 { get; } = new InputControl();
		public InputControl Action4 { get; } = new InputControl();
		public InputControl Command { get; } = new InputControl();
		public InputControl LeftBumper { get; } = new InputControl();
		public InputControl RightBumper { get; } = new InputControl();
		public InputControl LeftTrigger { get; } = new InputControl();
		public InputControl RightTrigger { get; } = new InputControl();
		public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
		public TwoAxisInputControl DPad { get; } = new TwoAxisInputControl();
		public TwoAxisInputControl Direction { get; } = new TwoAxisInputControl();

		internal float Vibration { get; private set; }
		/// <summary>
		/// Vibration is only recorded here, for Host to print; InControl's Vibrate drives the
		/// device's motors.
		/// </summary>
		public void Vibrate(float intensity) { Vibration = intensity; }
		public void StopVibration() { Vibration = 0f; }

		// Host side: a gamepad with this name; attach it with InputManager.AttachDevice.
		internal InputDevice(string name)
		{
			Name = name;
			Meta = "Stand-in gamepad \"" + name + "\"";
		}

		// Host side: hold a control down or let it go (stick directions push the left stick fully that way).
		internal void Press(InputControlType control) { Set(control, 1f); }
		internal void Release(InputControlType control) { Set(control, 0f); }
		internal void SetLeftStick(float x, float y) { rawStick = new Vector2(Mathf.Clamp(x, -1f, 1f), Mathf.Clamp(y, -1f, 1f)); }

		void Set(InputControlType control, float value)
		{
			switch (control)
			{
				case InputControlType.LeftStickLeft: if (value > 0f || rawStick.x < 0f) rawStick.x = -value; break;
				case InputControlType.LeftStickRight: if (value > 0f || rawStick.x > 0f) rawStick.x = value; break;
				case InputControlType.LeftStickDown: if (value > 0f || rawStick.y < 0f) rawStick.y = -value; break;
				case InputControlType.LeftStickUp: if (value > 0f || rawStick.y > 0f) rawStick.y = value; break;
				default: raw[control] = value; break;
			}
		}

		float Raw(InputControlType control) { return raw.TryGetValue(control, out float v) ? v : 0f; }

		internal void ReleaseAll() { raw.Clear(); rawStick = Vector2.zero; }

		// Once a frame: the held values become this frame's states, last frame's become the previous ones.
		// Answers whether any control changed.
		internal bool Advance()
		{
			Action1.Commit(Raw(InputControlType.Action1));
			Action2.Commit(Raw(InputControlType.Action2));
			Action3.Commit(Raw(InputControlType.Action3));
			Action4.Commit(Raw(InputControlType.Action4));
			Command.Commit(Math.Max(Raw(InputControlType.Command), Math.Max(Raw(InputControlType.Start), Raw(InputControlType.Back))));
			LeftBumper.Commit(Raw(InputControlType.LeftBumper));
			RightBumper.Commit(Raw(InputControlType.RightBumper));
			LeftTrigger.Commit(Raw(InputControlType.LeftTrigger));
			RightTrigger.Commit(Raw(InputControlType.RightTrigger));
			LeftStick.Commit(rawStick);
			Vector2 pad = new Vector2(Raw(InputControlType.DPadRight) - Raw(InputControlType.DPadLeft), Raw(InputControlType.DPadUp) - Raw(InputControlType.DPadDown));
			DPad.Commit(pad);
			Direction.Commit(new Vector2(Math.Abs(pad.x) >= Math.Abs(rawStick.x) ? pad.x : rawStick.x, Math.Abs(pad.y) >= Math.Abs(rawStick.y) ? pad.y : rawStick.y));
			return Action1.HasChanged || Action2.HasChanged || Action3.HasChanged || Action4.HasChanged || Command.HasChanged
				|| LeftBumper.HasChanged || RightBumper.HasChanged || LeftTrigger.HasChanged || RightTrigger.HasChanged
				|| LeftStick.HasChanged || DPad.HasChanged;
		}

		// This frame's value of a control, as an action binding reads it.
		internal float Read(InputControlType control)
		{
			switch (control)
			{
				case InputControlType.LeftStickLeft: return LeftStick.Left.Value;
				case InputControlType.LeftStickRight: return LeftStick.Right.Value;
				case InputControlType.LeftStickUp: return LeftStick.Up.Value;
				case InputControlType.LeftStickDown: return LeftStick.Down.Value;
				case InputControlType.DPadLeft: return DPad.Left.Value;
				case InputControlType.DPadRight: return DPad.Right.Value;
				case InputControlType.DPadUp: return DPad.Up.Value;
				case InputControlType.DPadDown: return DPad.Down.Value;
				case InputControlType.Action1: return Action1.Value;
				case InputControlType.Action2: return Action2.Value;
				case InputControlType.Action3: return Action3.Value;
				case InputControlType.Action4: return Action4.Value;
				case InputControlType.LeftBumper: return LeftBumper.Value;
				case InputControlType.RightBumper: return RightBumper.Value;
				case InputControlType.LeftTrigger: return LeftTrigger.Value;
				case InputControlType.RightTrigger: return RightTrigger.Value;
				// Any control not listed, a right-stick direction for instance, reads as Command
				// here; InControl gives each control its own value.
				default: return Command.Value;
			}
		}
	}
}
