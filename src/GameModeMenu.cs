/*
 * Game mode choice screen: Adventure and Competition record the mode and move on to difficulty,
 * while Challenge sets up a fixed single-player setup and goes straight to input scheme selection.
 * Hovering a button fills the description text and leaving it clears the text; Back returns to the
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeMenu : MenuBase
{
    public Text gameModeDescText;
    public Button competitionModeButton;
    public Button challengeModebutton;

    private void Start ()
    {
        base.Start();

        // In multiplayer only Adventure stays usable; the other two buttons are disabled after
        // base.Start runs.
        if (!StateManager.Instance.IsSinglePlayer)
        {
            competitionModeButton.interactable = false;
            challengeModebutton.interactable = false;
        }
    }

    private void Update ()
    {
        base.Update();
        if (IsBackWasPressed())
        {
            OnClick_Back();
        }
    }

    public void OnClick_Adventure()
    {
        StateManager.Instance.GameMode = StateManager.GameModeEnum.Adventure;
        TransitionToLevel("MainMenu-Difficulty");
    }

    public void OnClick_Competition()
    {
        StateManager.Instance.GameMode = StateManager.GameModeEnum.Competition;
        TransitionToLevel("MainMenu-Difficulty");
    }

    public void OnClick_Challenge()
    {
        // Challenge skips the difficulty menu: it always uses HardcoreBadass, and player 1 always
        // plays as Badass.Army.
        StateManager.Instance.SetDifficulty(StateManager.Difficulty.HardcoreBadass);
        StateManager.Instance.InitializePlayerAttributes(1);
        // GetPlayerAttributes is indexed from 0 while SetPlayerAttributes takes a 1-based player
        // number, so attrs[0] is written back as player 1.
        var attrs = StateManager.Instance.GetPlayerAttributes();
        attrs[0].badass = Badass.Army;
        StateManager.Instance.SetPlayerAttributes(1, attrs[0]);
        StateManager.Instance.SetGameMode(StateManager.GameModeEnum.Challenge);
        // InputSchemeMenu sends Challenge mode on to the challenge select screen, and its Back
        // button returns here.
        TransitionToLevel("MainMenu-SinglePlayer-InputScheme");
    }

    public void OnClick_Back()
    {
        TransitionToLevel("MainMenu");
    }

    public void OnPointerEnter_Adventure()
    {
        gameModeDescText.text = "An epic adventure through the Operation Hardcore world. Unlimited continues, retain half your coins on final death. Start here!";
    }

    public void OnPointerEnter_Competition()
    {
        gameModeDescText.text = "No secret exits,\nno continues.\nNot for the faint of heart.";
    }

    public void OnPointerEnter_Challenge()
    {
        gameModeDescText.text = "Test your skills with these quick-hit challenge levels!";
    }

    public void OnPointerExit()
    {
        gameModeDescText.text = string.Empty;
    }
}
