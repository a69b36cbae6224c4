/// <summary>
/// How a player or the menus are controlled. Multiple means "any input" (a Tooltip shown for every
/// scheme).
/// </summary>
public enum InputType {
	Unassigned = 0,
	Joystick = 1,
	KeyboardMouse = 2,
	Multiple = 3,
}
