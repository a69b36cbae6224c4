/*
 * End-of-game stats screen built on StatsDisplayBase: Start loads the overall par time and score
 * and gathers every player's attributes before handing over to base.Start. In the editor, opening
 * this scene with no last level builds two active players with sample numbers so the screen can be
 * tried. While the report runs, holding Action1 or the left mouse button doubles the drum roll
 * pitch and the increment modifier. Once it is Done, pressing Command or clicking moves on to
 * Credits.
 */
using UnityEngine;
using TordeVo;

public class FinalStatsDisplay : StatsDisplayBase
{
    private void Start ()
    {
        bool fakeForDebug = false;

        parTime = LevelInfoManager.GetFinalParTime();
        parScore = LevelInfoManager.GetFinalParScore();
        if(Debug.isDebugBuild)
        {
            Debug.Log("Par time / score = " + parTime + " / " + parScore);
        }
        // A null LastLevelName in the editor is taken as launching this scene directly, so
        // two-player Adventure attributes are built from scratch.
        if (Application.isEditor && StateManager.Instance.LastLevelName == null)
        {
            // Fake it for testing in the editor
            StateManager.Instance.SetGameMode(StateManager.GameModeEnum.Adventure);
            StateManager.Instance.SetSinglePlayer(false);
            StateManager.Instance.ResetPlayerAttributes();
            StateManager.Instance.InitializePlayerAttributes(1);
            StateManager.Instance.InitializePlayerAttributes(2);
            fakeForDebug = true;
        }

        attr = StateManager.Instance.GetPlayerAttributes();

        // Sample values: 21.5 * 60 = 1290 seconds of play and 40 hits from 40 shots for each
        // player.
        if (fakeForDebug)
        {
            attr[0].active = true;
            attr[0].lives = 1;
            attr[0].score = 35000;
            attr[0].sessionStats.time = 21.5f * 60f;
            attr[0].sessionStats.shotsFired = 40;
            attr[0].sessionStats.enemiesHit = 40;

            attr[1].active = true;
            attr[1].lives = 1;
            attr[1].score = 35000;
            attr[1].sessionStats.time = 21.5f * 60f;
            attr[1].sessionStats.shotsFired = 40;
            attr[1].sessionStats.enemiesHit = 40;
        }

        // Runs last, so attr and the par values are already set when the base class starts.
        base.Start();
    }

    private void Update()
    {
        // No input is read while a scene transition is in progress.
        if (Global.Instance.Transitioning) return;

        if (currentState != StatsState.Done)
        {
            // IsPressed and GetMouseButton report a held button, so the speed-up lasts only while
            // it is held; releasing it restores pitch and modifier to 1 on the next frame.
            if (InControl.InputManager.ActiveDevice.Action1.IsPressed || Input.GetMouseButton(0))
            {
                drumRoll.pitch = 2f;
                incrementModifier = 2f;
            }
            else
            {
                drumRoll.pitch = 1f;
                incrementModifier = 1f;
            }
        }
        // Go to next screen when done with the current report and the player pushes the action button
        else if (InControl.InputManager.ActiveDevice.Command.WasPressed || Input.GetMouseButtonDown(0))
        {
            // Reached only on the frame Command or the left button goes down after the report is
            // Done; the per-player lines are logged in debug builds only.
            if(Debug.isDebugBuild) Debug.Log("FINAL STATS REPORTS");
            if (Debug.isDebugBuild) Debug.Log("> Difficulty: " + StateManager.Instance.DifficultyLevel.ToString());
            for (int i = 0; i < attr.Length; i++)
            {
                if (Debug.isDebugBuild) Debug.Log("> [p" + (i + 1) + "] Time: " + attr[i].sessionStats.time);
                if (Debug.isDebugBuild) Debug.Log("> [p" + (i + 1) + "] Points: " + attr[i].score);
            }
            // Credits loads directly, without the menu slide-out.
            Application.LoadLevel("Credits");
        }
    }
}
