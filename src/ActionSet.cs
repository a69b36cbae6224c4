/*
 * Defines every player input action on an InControl action set and builds two ready-made copies,
 * one for keyboard and mouse and one for a gamepad. The constructor creates each named action and
 * joins the four direction actions into a single two-axis move action. Each static factory makes a
 * fresh set and only adds default bindings, so callers pick the factory that matches the input
 * type and then read the actions.
 */
using InControl;
using UnityEngine;

public class ActionSet : PlayerActionSet
{
	const float LOWER_DEADZONE = 0.2f;
	const float UPPER_DEADZONE = 0.8f;
	// Controlling the player.
	public PlayerAction moveLeft;
	public PlayerAction moveRight;
	public PlayerAction moveUp;
	public PlayerAction moveDown;
	public PlayerTwoAxisAction move;
	public PlayerAction useWhiskey;
	public PlayerAction useShield;
	public PlayerAction useShieldAlt;
	public PlayerAction brace;
	public PlayerAction strafe;
	public PlayerAction jump;
	public PlayerAction shoot;
	public PlayerAction respawn;

	public PlayerAction pause;
	
	public ActionSet ()
	{
		moveLeft = CreatePlayerAction( "MoveLeft" );
		moveLeft.Raw = false;
		moveRight = CreatePlayerAction( "MoveRight" );
		moveRight.Raw = false;
		moveUp = CreatePlayerAction( "MoveUp" );
		moveUp.Raw = false;
		moveDown = CreatePlayerAction( "MoveDown" );
		moveDown.Raw = false;

		// Arguments run negative X, positive X, negative Y, positive Y, so right gives move a
		// positive X value, left a negative one, up a positive Y and down a negative Y.
		move = CreateTwoAxisPlayerAction(moveLeft, moveRight, moveDown, moveUp);

		useWhiskey = CreatePlayerAction ("UseWhiskey");
		useShield = CreatePlayerAction ("UseShield");
		useShieldAlt = CreatePlayerAction("UseShieldAlt");
		brace = CreatePlayerAction("Brace");
		strafe = CreatePlayerAction("Strafe");
		jump = CreatePlayerAction("Jump");
		shoot = CreatePlayerAction("Shoot");
		respawn = CreatePlayerAction("Respawn");
		pause = CreatePlayerAction("Pause");
		
	}
	
	/// <summary>
	/// UseShieldAlt, strafe and respawn get no keyboard binding here; shield and shoot are read
	/// from the right and left mouse buttons.
	/// </summary>
	public static ActionSet CreateWithKeyboardBindings()
	{
		var actions = new ActionSet();

		actions.moveLeft.AddDefaultBinding( Key.A );
		actions.moveRight.AddDefaultBinding( Key.D );
		actions.moveUp.AddDefaultBinding( Key.W );
		actions.moveDown.AddDefaultBinding( Key.S );
		actions.useWhiskey.AddDefaultBinding( Key.B );
		actions.useShield.AddDefaultBinding( Mouse.RightButton );
		actions.brace.AddDefaultBinding( Key.LeftShift );
		actions.jump.AddDefaultBinding( Key.Space );
		actions.shoot.AddDefaultBinding( Mouse.LeftButton );
		actions.pause.AddDefaultBinding( Key.Escape );
		
		return actions;
	}
	
	
	/// <summary>
	/// Every action gets a gamepad binding, with the two shield actions on opposite bumpers and
	/// brace and strafe on the triggers.
	/// </summary>
	public static ActionSet CreateWithJoystickBindings()
	{
		var actions = new ActionSet();

		actions.moveLeft.AddDefaultBinding( InputControlType.LeftStickLeft);
		actions.moveRight.AddDefaultBinding(InputControlType.LeftStickRight);
		actions.moveUp.AddDefaultBinding( InputControlType.LeftStickUp);
		actions.moveDown.AddDefaultBinding( InputControlType.LeftStickDown);
		actions.useWhiskey.AddDefaultBinding( InputControlType.Action2);
		actions.useShield.AddDefaultBinding( InputControlType.LeftBumper);
		actions.useShieldAlt.AddDefaultBinding( InputControlType.RightBumper);
		actions.brace.AddDefaultBinding( InputControlType.LeftTrigger);
		actions.strafe.AddDefaultBinding( InputControlType.RightTrigger);
		actions.jump.AddDefaultBinding( InputControlType.Action1);
		actions.shoot.AddDefaultBinding( InputControlType.Action3);
		actions.respawn.AddDefaultBinding( InputControlType.Action4);
		actions.pause.AddDefaultBinding( InputControlType.Command);
		
		return actions;
	}
}
