/*
 * Returns to the main menu on a controller, keyboard or mouse press. The Transitioning check keeps
 * repeated presses during the fade from starting it again.
 */
using UnityEngine;
using InControl;

public class GameOver : MonoBehaviour 
{
	void Update () 
	{
		if ( InputManager.ActiveDevice.Command.WasPressed
          || InputManager.ActiveDevice.Action1.WasPressed 
          || InputManager.ActiveDevice.Command.WasPressed
          || Input.GetKeyDown(KeyCode.Escape)
          || Input.GetMouseButtonDown(0))
		{
            if (!Global.Instance.Transitioning)
            {
                Global.Instance.FadeToLevel("MainMenu", 0);
            }
		}
	}
}
