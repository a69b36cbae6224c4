// The host's gamepads: `pad N attach|detach`, `pad N CONTROL down|up` (InputControlType names), `pad N stick X Y`.
using System;
using System.Collections.Generic;
using System.Globalization;
using InControl;

public static class Pads
{
	/// <summary>
	/// Pads keyed by the number the command gives. The number only names the device ("Gamepad 2")
	/// and picks it out for later commands.
	/// </summary>
	static readonly Dictionary<int, InputDevice> pads = new Dictionary<int, InputDevice>();

	public static void Command(string[] w)
	{
		int n = int.Parse(w[1]);
		if (w[2] == "attach")
		{
			pads[n] = new InputDevice("Gamepad " + n);
			InputManager.AttachDevice(pads[n]);
			return;
		}
		if (!pads.TryGetValue(n, out InputDevice pad)) { Console.WriteLine("? pad " + n + " is not attached"); return; }
		if (w[2] == "detach") { InputManager.DetachDevice(pad); pads.Remove(n); }
		else if (w[2] == "stick") pad.SetLeftStick(float.Parse(w[3], CultureInfo.InvariantCulture), float.Parse(w[4], CultureInfo.InvariantCulture));
		else
		{
			// Any other word is read as an InputControlType name, ignoring case, as in "pad 1
			// action1 down". Any word but "down" releases the control.
			var control = (InputControlType)Enum.Parse(typeof(InputControlType), w[2], true);
			if (w[3] == "down") pad.Press(control); else pad.Release(control);
		}
	}

	/// <summary>
	/// Host.Start empties this, so pad numbers from an earlier run no longer answer.
	/// </summary>
	internal static void Reset() { pads.Clear(); }
}
