/*
 * Records the chosen level as the first level, then slides to it; Back returns to multiplayer
 * input assignment.
 */
using UnityEngine;

public class DeathMatchLevelSelectMenu : MenuBase
{
    public void OnClick_Level(string levelName)
    {
        StateManager.Instance.SetFirstLevel(levelName);
        TransitionToLevel(levelName);
    }

    public void OnClick_Back()
    {
        TransitionToLevel("MainMenu-Multiplayer-InputAssignment");
    }
}
