/*
 * Difficulty choice screen: each button stores its StateManager.Difficulty, then moves on to
 * player select in single player or to input assignment in multiplayer. Hovering a button shows
 * its lives and health recovery summary until the pointer leaves. Back returns to the game mode
 * menu in single player and to the main menu otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyMenu : MenuBase
{
    public Text difficultyModeDescText;

    private void Update()
    {
        base.Update();
        if (IsBackWasPressed())
        {
            OnClick_Back();
        }
    }

    public void OnPointerEnter_Easy()
    {
        difficultyModeDescText.text = "3 lives, 200% health recovery";
    }

    public void OnPointerEnter_Normal()
    {
        difficultyModeDescText.text = "3 lives, regular health recovery";
    }

    public void OnPointerEnter_Hard()
    {
        difficultyModeDescText.text = "1 life, regular health recovery";
    }

    public void OnPointerEnter_HardcoreBadass()
    {
        difficultyModeDescText.text = "1 life, 50% health recovery";
    }

    /// <summary>
    /// Unlike the Back path, this loads the next scene straight away with Application.LoadLevel, so
    /// the panel does not slide out first.
    /// </summary>
    private void NextMenu()
    {
        if (StateManager.Instance.IsSinglePlayer)
        {
            Application.LoadLevel("MainMenu-SinglePlayer-PlayerSelect");
        }
        else
        {
            Application.LoadLevel("MainMenu-Multiplayer-InputAssignment");
        }
    }

    public void OnClick_Easy()
    {
        StateManager.Instance.SetDifficulty(StateManager.Difficulty.Easy);
        NextMenu();
    }

    public void OnClick_Normal()
    {
        StateManager.Instance.SetDifficulty(StateManager.Difficulty.Normal);
        NextMenu();
    }

    public void OnClick_Hard()
    {
        StateManager.Instance.SetDifficulty(StateManager.Difficulty.Hard);
        NextMenu();
    }

    public void OnClick_HardcoreBadass()
    {
        StateManager.Instance.SetDifficulty(StateManager.Difficulty.HardcoreBadass);
        NextMenu();
    }

    public void OnPointerExit()
    {
        difficultyModeDescText.text = string.Empty;
    }

    public void OnClick_Back()
    {
        // Multiplayer reaches this menu straight from the main menu's two-player button, so its
        // Back skips the game mode menu.
        if (StateManager.Instance.IsSinglePlayer)
        {
            TransitionToLevel("MainMenu-GameMode");
        }
        else
        {
            TransitionToLevel("MainMenu");
        }
    }
}
