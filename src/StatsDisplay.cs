/*
 * Shows the end-of-level stats screen and picks the scene that follows. Start loads the finished
 * level's par time and par score and the player attributes into fields the base class declares,
 * then calls base.Start. Update lets a held button or mouse speed up the count and, once the state
 * reaches Done, a press calls NextLevel, which chooses between the act intro, ending, final stats
 * and credits scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class StatsDisplay : StatsDisplayBase
{
    private LevelInfo levelInfo;

    public Text levelClearedText;

	void Start()
    {
        bool fakeValues = false;

        // Run from the editor with no level finished, the screen seeds a two-player Adventure game
        // after City with sample stats so it can be shown on its own.
        if (Application.isEditor && StateManager.Instance.LastLevelName == null)
        {
            StateManager.Instance.SetGameMode(StateManager.GameModeEnum.Adventure);
            StateManager.Instance.SetSinglePlayer(false);
            StateManager.Instance.ResetPlayerAttributes();
            StateManager.Instance.InitializePlayerAttributes(1);
            StateManager.Instance.InitializePlayerAttributes(2);

            StateManager.Instance.SetLastLevel("City");
            StateManager.Instance.SetNextLevel("Default");

            fakeValues = true;
        }

        levelInfo = LevelInfoManager.GetLevelInfo(StateManager.Instance.LastLevelName);
        
        // parTime, parScore and attr are inherited fields and must be set before base.Start runs
        // at the end.
        parTime = levelInfo.parTime;
        parScore = levelInfo.parScore;

        attr = StateManager.Instance.GetPlayerAttributes();

        if (fakeValues)
        {
            // Sample stats: equal times, with player 1 ahead on points and on hits per shot (40 of
            // 50 against 40 of 60).
            attr[0].lives = -1;
            attr[0].levelStats.pointsEarned = 3750;
            attr[0].levelStats.time = 90f;
            attr[0].levelStats.shotsFired = 50f;
            attr[0].levelStats.enemiesHit = 40f;
            attr[1].lives = 0;
            attr[1].levelStats.pointsEarned = 3350;
            attr[1].levelStats.time = 90f;
            attr[1].levelStats.shotsFired = 60f;
            attr[1].levelStats.enemiesHit = 40f;
        }

        levelClearedText.text = levelInfo.name + "  cleared!";
        
        base.Start();
    }

    void NextLevel()
    {
		if (Debug.isDebugBuild)
	        Debug.Log("STATS REPORT FOR LEVEL: " + levelInfo.name);
		if (Debug.isDebugBuild)
	        Debug.Log("> Difficulty: " + StateManager.Instance.DifficultyLevel.ToString());
		// In debug builds each player's time and points are logged, numbered from 1.
		if (Debug.isDebugBuild)
	        for (int i = 0; i < attr.Length; i++)
	        {
	            Debug.Log("> [p" + (i + 1) + "] Time: " + attr[i].levelStats.time);
	            Debug.Log("> [p" + (i + 1) + "] Points: " + attr[i].levelStats.pointsEarned);
	        }

        // The run ends after Space unless SuperSecret comes next, or after SuperSecret; any other
        // level continues through ActIntro.
        if ((StateManager.Instance.LastLevelName == "Space" && StateManager.Instance.NextLevelName != "SuperSecret")
            || StateManager.Instance.LastLevelName == "SuperSecret")
        {
            // A run that began at Intro gets Ending after Space or FinalStats after SuperSecret; a
            // run begun at any other level goes straight to Credits.
            if (StateManager.Instance.FirstLevelName == "Intro")
            {
                if (StateManager.Instance.LastLevelName == "Space")
                {
                    Application.LoadLevel("Ending");
                }
                else
                {
                    Application.LoadLevel("FinalStats");
                }
            }
            else
            {
                Application.LoadLevel("Credits");
            }
        }
        else
        {
            Application.LoadLevel("ActIntro");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Input is ignored while a scene change is in progress.
        if (Global.Instance.Transitioning)
        {
            return;
        }

        if (currentState != StatsState.Done)
        {
            //hold A or left-click to speed up
            if (InputManager.ActiveDevice.Action1.IsPressed || Input.GetMouseButton(0))
            {
                // Holding Action1 or the left mouse button doubles both the drum roll pitch and
                // the increment rate; releasing sets both back to 1.
                drumRoll.pitch = 2f;
                incrementModifier = 2f;
            }
            else
            {
                drumRoll.pitch = 1f;
                incrementModifier = 1f;
            }
        }
        else if (InputManager.ActiveDevice.Command.WasPressed || Input.GetMouseButtonDown(0))
        {
            // Once counting is Done, a Command press or a click loads the next scene.
            NextLevel();
        }
    }
}
