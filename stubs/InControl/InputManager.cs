// Stand-in for InControl's InputManager: the gamepads the host attached, the one last used, detach notices, and the per-frame update of devices and action sets. The real package is not available here.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();
		internal static readonly List<PlayerActionSet> actionSets = new List<PlayerActionSet>();
		static InputDevice activeDevice;

		public static IEnumerable<InputDevice> Devices { get { return devices.AsReadOnly(); } }
		public static InputDevice ActiveDevice { get { return activeDevice ?? InputDevice.Null; } }
		public static event Action<InputDevice> OnDeviceDetached;

		// Host side: plugs a gamepad in; it becomes the active device.
		internal static void AttachDevice(InputDevice device)
		{
			if (devices.Contains(device)) return;
			device.IsAttached = true;
			devices.Add(device);
			activeDevice = device;
		}

		// Host side: unplugs a gamepad and tells the subscribers, each on its own as Unity would report a failing handler.
		internal static void DetachDevice(InputDevice device)
		{
			if (!devices.Remove(device)) return;
			device.IsAttached = false;
			device.ReleaseAll();
			if (activeDevice == device) activeDevice = devices.Count > 0 ? devices[devices.Count - 1] : null;
			if (OnDeviceDetached == null) return;
			foreach (Action<InputDevice> handler in OnDeviceDetached.GetInvocationList())
			{
				try { handler(device); }
				catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
			}
		}

		[ModuleInitializer]
		internal static void Hook()
		{
			Engine.FrameStart += Update;
			Engine.Resetting += Reset;
		}

		static void Update()
		{
			foreach (InputDevice device in devices)
				if (device.Advance()) activeDevice = device;
			foreach (PlayerActionSet set in actionSets.ToArray()) set.Advance();
		}

		static void Reset()
		{
			foreach (InputDevice device in devices) device.IsAttached = false;
			devices.Clear();
			actionSets.Clear();
			activeDevice = null;
			OnDeviceDetached = null;
			InputDevice.Null.StopVibration();
		}
	}
}
