/*
 * Single-player input choice: the chosen scheme is stored on player 1's attributes, then StartGame
 * routes by game mode to the tutorial, level select, challenge select or intro sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class InputSchemeMenu : MenuBase
{
    public Text inputSchemeDescText;

    private void Update()
    {
        base.Update();
        if (IsBackWasPressed())
        {
            OnClick_Back();
        }
    }

    private void StartGame()
    {
        // Tutorial, Adventure and Challenge each go to their own scene; any other mode, such as
        // Competition, starts at the Intro scene, which is also recorded as the first level.
        if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Tutorial)
        {
            TransitionToLevel("Tutorial");
        }
        else if(StateManager.Instance.GameMode == StateManager.GameModeEnum.Adventure)
        {
            TransitionToLevel("MainMenu-LevelSelect");
        }
        else if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Challenge)
        {
            TransitionToLevel("MainMenu-ChallengeSelect");
        }
        else
        {
            StateManager.Instance.SetFirstLevel("Intro"); // Hardcoded intro sequence!
            TransitionToLevel("Intro");
        }
    }

    public void OnPointerEnter_Gamepad()
    {
        inputSchemeDescText.text = "Strongly recommended!";
    }

    public void OnPointerEnter_KeyboardMouse()
    {
        inputSchemeDescText.text = string.Empty;
    }

    public void OnClick_Gamepad()
    {
        // Element 0 of the attributes array is written back as player number 1.
        PlayerAttributes attr = StateManager.Instance.GetPlayerAttributes()[0];
        attr.input.inputType = InputType.Joystick;
        // Binds player 1 to whichever device is active at the moment of the click.
        attr.input.inputDevice = InputManager.ActiveDevice;
        StateManager.Instance.SetPlayerAttributes(1, attr);
        StartGame();
    }

    public void OnClick_KeyboardMouse()
    {
        PlayerAttributes attr = StateManager.Instance.GetPlayerAttributes()[0];
        // Keyboard and mouse set no device here, so inputDevice keeps whatever value it already
        // held.
        attr.input.inputType = InputType.KeyboardMouse;
        StateManager.Instance.SetPlayerAttributes(1, attr);
        StartGame();
    }

    public void OnClick_Back()
    {
        // Challenge mode came here directly from the game mode menu, skipping player select.
        if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Challenge)
        {
            TransitionToLevel("MainMenu-GameMode");
        }
        else
        {
            TransitionToLevel("MainMenu-SinglePlayer-PlayerSelect");
        }
    }

    public void OnPointerExit()
    {
        inputSchemeDescText.text = string.Empty;
    }
}
