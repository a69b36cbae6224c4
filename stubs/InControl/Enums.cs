// Stand-in for InControl's Key, Mouse and InputControlType enums (only the values the game binds, plus what the host presses); the real package is not available here.
namespace InControl
{
	public enum Key { A, B, D, S, W, Space, Escape, LeftShift }

	public enum Mouse { LeftButton, RightButton }

	public enum InputControlType
	{
		LeftStickLeft, LeftStickRight, LeftStickUp, LeftStickDown,
		DPadLeft, DPadRight, DPadUp, DPadDown,
		Action1, Action2, Action3, Action4,
		LeftBumper, RightBumper, LeftTrigger, RightTrigger,
		Command, Start, Back
	}
}
