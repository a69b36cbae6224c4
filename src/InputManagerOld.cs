/*
 * Static helpers that turn a virtual button into a Unity input query: for joysticks a numbered
 * button name or, for directions, a D-pad axis; for the keyboard a KeyCode or, for Shoot and
 * Shield, mouse buttons 0 and 1. Sticks and triggers are read through axes named with the joystick
 * number, and stick values are reshaped by dead zone, rescaling and snapping.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManagerOld
{
	public enum VirtualButton
	{
		Up, Left, Down, Right, Shoot, Jump, Whiskey, Shield, Start, Pause, A, B, LB, RB
	}

	public enum InputType
	{
		Unassigned, Joystick, Keyboard
	}

	static float deadZone = 0.2f;
	static Vector2 axialSnap = new Vector2(0.3f, 0.3f);
	static float axisSnapThreshold = 0.9f;

	/// <summary>
	/// Several buttons share an index: A and Jump use 0, B and Whiskey 1, Shield and RB 5, Start
	/// and Pause 7. Directions are absent, which sends them to the D-pad checks.
	/// </summary>
	static Dictionary<VirtualButton, int> joystickButtonMapping = new Dictionary<VirtualButton, int> ()
	{
		{ VirtualButton.A, 0 },
        { VirtualButton.B, 1 },
        { VirtualButton.Shoot, 2 },
        { VirtualButton.Jump, 0 },
		{ VirtualButton.Shield, 5 },
		{ VirtualButton.Whiskey, 1 },
		{ VirtualButton.Start, 7 },
		{ VirtualButton.Pause, 7 },
		{ VirtualButton.LB, 4 },
		{ VirtualButton.RB, 5 }
    };
	
	/// <summary>
	/// Return serves A and Start, Escape serves B and Pause; Shoot and Shield are absent, so they
	/// fall through to the mouse.
	/// </summary>
	static Dictionary<VirtualButton, KeyCode> keyboardButtonMapping = new Dictionary<VirtualButton, KeyCode>() 
	{
		{ VirtualButton.A, KeyCode.Return },
        { VirtualButton.B, KeyCode.Escape },
        { VirtualButton.Jump, KeyCode.Space },
		{ VirtualButton.Whiskey, KeyCode.B },
		{ VirtualButton.Start, KeyCode.Return },
		{ VirtualButton.Pause, KeyCode.Escape }
    };
	
	public static Vector2 SnapToAxis (Vector2 v)
	{
		// X is checked first and zeroes y, so when both exceed 0.9 x wins: (0.95, -0.92) becomes
		// (1, 0), while (0.5, -0.92) becomes (0, -1).
		if (Mathf.Abs (v.x) >= axisSnapThreshold) {
			v.x = 1f * Mathf.Sign (v.x);
			v.y = 0f;
		}
		
		if (Mathf.Abs (v.y) >= axisSnapThreshold) {
			v.x = 0f;
			v.y = 1f * Mathf.Sign (v.y);
		}
		
		return v;
	}
 	
 	public static Vector2 ProcessStickInput(Vector2 pos)
	{
		// Values from 0.2 up to 0.3 pass this check but are zeroed by the snap below, so 0.25
		// becomes 0.
		if (Mathf.Abs (pos.x) < deadZone) {
			pos.x = 0;
		}
		
		if (Mathf.Abs (pos.y) < deadZone) {
			pos.y = 0;
		}
		
		if (Mathf.Abs (pos.y) < axialSnap.y) {
			pos.y = 0f;
		} else {
			// Maps 0.3 to 1 onto 0 to 1 keeping the sign: 0.65 gives 0.35 / 0.7 = 0.5, and -1
			// gives -1.
			float t = (Mathf.Abs (pos.y) - axialSnap.y) / (1f - Mathf.Abs (axialSnap.y));
			if (pos.y < 0f) {
				pos.y = t * -1;
			} else {
				pos.y = t;
			}
		}
		
		if (Mathf.Abs (pos.x) < axialSnap.x) {
			pos.x = 0f;
		} else {
			float t2 = (Mathf.Abs (pos.x) - axialSnap.x) / (1f - Mathf.Abs (axialSnap.x));
			if (pos.x < 0f) {
				pos.x = t2 * -1f;
			} else {
				pos.x = t2;
			}
		}
		
		return pos;
	}
	
	public static bool GetButtonDown (InputType inputType, int joystick, VirtualButton virtualButton)
    {
		if (inputType == InputType.Joystick) {
			int id;
			if (joystickButtonMapping.TryGetValue(virtualButton, out id))
			{
				// Builds Unity's joystick key name, so joystick 1 asking for Shoot reads "joystick
				// 1 button 2".
				return Input.GetKeyDown("joystick " + joystick + " button " + id);
			}
			
			// If it's not in the mapping, check for certain specialties
			if (Input.GetAxisRaw("j" + joystick + "_HorizontalDPad") > 0f && virtualButton == VirtualButton.Right) 
			{
				return true;
			}
			if (Input.GetAxisRaw("j" + joystick + "_HorizontalDPad") < 0f && virtualButton == VirtualButton.Left) 
			{
				return true;
			}
			if (Input.GetAxisRaw("j" + joystick + "_VerticalDPad") > 0f && virtualButton == VirtualButton.Up) 
			{
				return true;
			}
			if (Input.GetAxisRaw("j" + joystick + "_VerticalDPad") < 0f && virtualButton == VirtualButton.Down) 
			{
				return true;
			}
		} else if (inputType == InputType.Keyboard) {
			KeyCode keyCode;
			if (keyboardButtonMapping.TryGetValue(virtualButton, out keyCode)) {
				return Input.GetKeyDown(keyCode);
			}
			
			// Mouse corrections
			if (virtualButton == VirtualButton.Shoot) {
				return Input.GetMouseButtonDown(0);
			} else if (virtualButton == VirtualButton.Shield) {
				return Input.GetMouseButtonDown(1);
			}
		}
		
		return false;
    }
	
	public static bool GetButtonUp (InputType inputType, int joystick, VirtualButton virtualButton)
    {
		if (inputType == InputType.Joystick) {
			int id;
			if (joystickButtonMapping.TryGetValue(virtualButton, out id))
			{
				return Input.GetKeyUp("joystick " + joystick + " button " + id);
			}
		} else if (inputType == InputType.Keyboard) {
			KeyCode keyCode;
			if (keyboardButtonMapping.TryGetValue(virtualButton, out keyCode)) {
				return Input.GetKeyUp(keyCode);
			}
			
			// Mouse corrections
			if (virtualButton == VirtualButton.Shoot) {
				return Input.GetMouseButtonUp(0);
			} else if (virtualButton == VirtualButton.Shield) {
				return Input.GetMouseButtonUp(1);
			}
		}
		
		return false;
    }
	
	public static bool GetButton (InputType inputType, int joystick, VirtualButton virtualButton)
    {
		if (inputType == InputType.Joystick) {
			int id;
			if (joystickButtonMapping.TryGetValue(virtualButton, out id))
			{
				return Input.GetKey("joystick " + joystick + " button " + id);
			}
		} else if (inputType == InputType.Keyboard) {
			KeyCode keyCode;
			if (keyboardButtonMapping.TryGetValue(virtualButton, out keyCode)) {
				return Input.GetKey(keyCode);
			}
			
			// Mouse corrections
			if (virtualButton == VirtualButton.Shoot) {
				return Input.GetMouseButton(0);
			} else if (virtualButton == VirtualButton.Shield) {
				return Input.GetMouseButton(1);
			}
		}
		
		return false;
    }
	
	public static bool GetLeftTriggerDown (InputType inputType, int joystick) 
	{
		// Both triggers share one axis per joystick: positive means left, negative right, and 0
		// neither.
		if (Input.GetAxisRaw("j" + joystick + "_Trigger") > 0f)
		{
			return true;
		}
		
		return false;
	}
	
	public static bool GetRightTriggerDown (InputType inputType, int joystick) 
	{
		if (Input.GetAxisRaw("j" + joystick + "_Trigger") < 0f)
		{
			return true;
		}
		
		return false;
	}
	
	public static Vector2 GetLeftStickRaw (InputType inputType, int joystick) 
	{
		return new Vector2 (Input.GetAxisRaw ("j" + joystick + "_Horizontal"), Input.GetAxisRaw ("j" + joystick + "_Vertical")); 
	}
	
	/// <summary>
	/// Same raw axes as GetLeftStickRaw, passed through ProcessStickInput; SnapToAxis is not
	/// applied.
	/// </summary>
	public static Vector2 GetLeftStick (InputType inputType, int joystick) 
	{
		Vector2 pos = new Vector2(Input.GetAxisRaw ("j" + joystick + "_Horizontal"), Input.GetAxisRaw ("j" + joystick + "_Vertical"));
		return ProcessStickInput (pos);
	}
}
