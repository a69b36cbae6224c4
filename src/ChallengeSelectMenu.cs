using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TordeVo;

/// <summary>
/// Builds one row per challenge scene by cloning a template row, and selects the first row for
/// gamepad navigation.
/// </summary>
public class ChallengeSelectMenu : MenuBase
{
    // Public
    public string[] challengesSceneNames; // Aded via the inspector
    public ChallengeUIRow challengeRowArchetype; // Added via the inspector

    /// <summary>
    /// Use this for initialization
    /// </summary>
	private void Start ()
    {
        // Save data is loaded first so that each row's Configure call can read it.
        SaveGameManager.Load();        
        
        Debug.Log("ChallengeMenuSelect.Start()");

        // Build each row of the challenge menu.
        int index = 0;
        GameObject firstChallengeButtonGameObject = null;
        foreach (string challengeSceneName in challengesSceneNames)
        {
            Debug.Log("Cloning challengeRowArchetype");
            var challengeRow = Instantiate(challengeRowArchetype.gameObject);
            // Passing false keeps the clone's local layout, so it sits in the parent's layout like
            // the template.
            challengeRow.transform.SetParent(challengeRowArchetype.transform.parent, false);
            if (index == 0)
            {
                firstChallengeButtonGameObject = challengeRow.GetComponentInChildren<Button>().gameObject;
                EventSystem.current.firstSelectedGameObject = firstChallengeButtonGameObject;
            }

            ChallengeUIRow challengeRowComp = challengeRow.GetComponent<ChallengeUIRow>();
            challengeRowComp.Configure(challengeSceneName);

            index++;
        }

        // With no challenge scenes nothing gets selected, and the template is still destroyed.
        if (firstChallengeButtonGameObject != null)
            EventSystem.current.SetSelectedGameObject(firstChallengeButtonGameObject);

        // Delete the archetype.
        Destroy(challengeRowArchetype.gameObject);

        // Challenge runs always start from a fresh single player one.
        StateManager.Instance.ResetActivePlayerAttributes(1);

        // The base start runs last so its intro animation covers the rows that were just built.
        base.Start();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
	private void Update ()
    {
        base.Update();
        if (IsBackWasPressed())
        {
            OnClick_Back();
        }
    }

    /// <summary>
    /// User pressed on the given challenge
    /// </summary>
    /// <param name="challengeSceneName">Name of the challenge associated with what the user clicked on...if any.</param>
    public void OnClick_Challenge(string challengeSceneName)
    {
        TransitionToLevel(challengeSceneName);
    }

    public void OnClick_Back()
    {
        TransitionToLevel("MainMenu-SinglePlayer-InputScheme");
    }
}
