// Stand-in for InControl's player actions: named actions bound to keys, mouse buttons and gamepad controls, read once a frame. The real package is not available here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		readonly List<PlayerAction> actions = new List<PlayerAction>();
		readonly List<PlayerTwoAxisAction> twoAxisActions = new List<PlayerTwoAxisAction>();

		// The gamepad the gamepad bindings read; null reads every attached gamepad.
		public InputDevice Device { get; set; }

		protected PlayerActionSet() { InputManager.actionSets.Add(this); }

		protected PlayerAction CreatePlayerAction(string name)
		{
			var action = new PlayerAction(name, this);
			actions.Add(action);
			return action;
		}

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			var action = new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
			twoAxisActions.Add(action);
			return action;
		}

		public void Destroy() { InputManager.actionSets.Remove(this); }

		internal void Advance()
		{
			foreach (PlayerAction action in actions) action.Commit(action.Read());
			foreach (PlayerTwoAxisAction action in twoAxisActions) action.Advance();
		}
	}

	public class PlayerAction : OneAxisInputControl
	{
		readonly PlayerActionSet owner;
		readonly List<Key> keys = new List<Key>();
		readonly List<Mouse> buttons = new List<Mouse>();
		readonly List<InputControlType> controls = new List<InputControlType>();

		public bool Raw { get; set; } = true;

		/// <summary>
		/// The name is discarded, whereas InControl's PlayerAction keeps it as its Name.
		/// </summary>
		internal PlayerAction(string name, PlayerActionSet owner) { this.owner = owner; }

		public void AddDefaultBinding(Key key) { keys.Add(key); }
		public void AddDefaultBinding(Mouse button) { buttons.Add(button); }
		public void AddDefaultBinding(InputControlType control) { controls.Add(control); }

		internal float Read()
		{
			float value = 0f;
			foreach (Key key in keys) if (Input.GetKey(ToKeyCode(key))) value = 1f;
			// Any mouse binding other than LeftButton reads button 1 here.
			foreach (Mouse button in buttons) if (Input.GetMouseButton(button == Mouse.LeftButton ? 0 : 1)) value = 1f;
			foreach (InputControlType control in controls)
			{
				if (owner.Device != null) { if (owner.Device.IsAttached) value = Math.Max(value, owner.Device.Read(control)); }
				else foreach (InputDevice device in InputManager.Devices) value = Math.Max(value, device.Read(control));
			}
			return value;
		}

		static KeyCode ToKeyCode(Key key)
		{
			switch (key)
			{
				case Key.A: return KeyCode.A;
				case Key.B: return KeyCode.B;
				case Key.D: return KeyCode.D;
				case Key.S: return KeyCode.S;
				case Key.W: return KeyCode.W;
				case Key.Space: return KeyCode.Space;
				case Key.Escape: return KeyCode.Escape;
				// Every key other than the seven listed reads Left Shift here; InControl reads the
				// bound key itself.
				default: return KeyCode.LeftShift;
			}
		}
	}

	public class PlayerTwoAxisAction : TwoAxisInputControl
	{
		readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			this.negativeX = negativeX; this.positiveX = positiveX; this.negativeY = negativeY; this.positiveY = positiveY;
		}

		internal void Advance() { Commit(new Vector2(positiveX.Value - negativeX.Value, positiveY.Value - negativeY.Value)); }

		public static implicit operator Vector2(PlayerTwoAxisAction action) { return action.Value; }
	}
}
