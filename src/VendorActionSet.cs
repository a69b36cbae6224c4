/*
 * Two InControl actions, TabLeft and TabRight; CreateWithJoystickBindings returns a new set with
 * them bound by default to the left and right bumpers.
 */
using InControl;


public class VendorActionSet : PlayerActionSet
{
	public PlayerAction tabLeft;
	public PlayerAction tabRight;

	public VendorActionSet()
	{
		tabLeft = CreatePlayerAction( "TabLeft" );
		tabRight = CreatePlayerAction( "TabRight" );
	}
	
	public static VendorActionSet CreateWithJoystickBindings()
	{
		var actions = new VendorActionSet();
		actions.tabLeft.AddDefaultBinding( InputControlType.LeftBumper );
		actions.tabRight.AddDefaultBinding( InputControlType.RightBumper );
		return actions;
	}
}
