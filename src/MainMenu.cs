using UnityEngine;
using UnityEngine.UI;
using TordeVo;
using Steamworks;

public class MainMenu : MenuBase
{
    public CanvasGroup canvasGroup;
    public Button exitButton = null;
    public AudioClip clickClip;

    public void Awake()
    {
#if !(UNITY_PS4)
        exitButton.gameObject.SetActive(true);
#else
        exitButton.gameObject.SetActive(false);
#endif
    }

    private void Start ()
    {
        base.Start();

        StateManager.Instance.ResetPlayerAttributes();

        // Call the function to retrieve the user's remote stats from Steam
        if (SteamManager.Initialized && SteamUser.BLoggedOn()) {
            SteamUserStats.RequestCurrentStats();
        }
    }

    public void OnClick_NewGame1()
    {
        StateManager.Instance.SetSinglePlayer(true);
        StateManager.Instance.ResetPlayerAttributes();
        TransitionToLevel("MainMenu-GameMode");
    }

    public void OnClick_NewGame2()
    {
        StateManager.Instance.SetSinglePlayer(false);
        StateManager.Instance.SetGameMode(StateManager.GameModeEnum.Adventure);
        TransitionToLevel("MainMenu-Difficulty");
    }

    public void OnClick_Tutorial()
    {
		StateManager.Instance.SetGameMode(StateManager.GameModeEnum.Tutorial);
		StateManager.Instance.SetDifficulty(StateManager.Difficulty.Normal);
        StateManager.Instance.SetSinglePlayer(true);
        TransitionToLevel("MainMenu-SinglePlayer-PlayerSelect");
    }

    public void OnClick_Credits()
    {
        Global.Instance.FadeToLevel("Credits", 0f);
        canvasGroup.interactable = false;
    }

    public void OnClick_Stats()
    {
        TransitionToLevel("MainMenu-Stats");
    }

    public void OnClick_Exit()
    {
        Application.Quit();
    }
}
