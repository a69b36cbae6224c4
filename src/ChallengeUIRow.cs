/*
 * One row of the challenge select menu. Configure fills in the level's display name, par time and
 * saved best time for the scene, and a click passes the stored scene name back to the menu, so
 * Configure must run before OnClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUIRow : MonoBehaviour
{
    public ChallengeSelectMenu menu;
    public Button levelButton;
    public Text levelButtonText;
    public Text parTimeText;
    public Text yourTimeText;

    private string challengeSceneName;
    private LevelInfo levelInfo;

    public void OnClick()
    {
        menu.OnClick_Challenge(challengeSceneName);
    }

    public void Configure(string challengeSceneName)
    {
        this.challengeSceneName = challengeSceneName;
        this.levelInfo = LevelInfoManager.GetLevelInfo(challengeSceneName);

        this.levelButtonText.text = levelInfo.name.ToUpper();
        this.parTimeText.text = levelInfo.parTime.ToString();

        if (SaveGame.data.challengeParTimes.ContainsKey(challengeSceneName))
        {
            int yourTime;
            SaveGame.data.challengeParTimes.TryGetValue(challengeSceneName, out yourTime);
            this.yourTimeText.text = yourTime.ToString();
        }
        else
        {
            // Shown when the level has no recorded time yet.
            this.yourTimeText.text = "---";
        }
    }
}
