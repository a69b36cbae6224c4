/*
 * Trigger at the end of a challenge level that stores the player's finish time, in whole seconds
 * since the scene loaded, as the level's best time in the save data. It reloads the save before
 * editing and saves afterwards. It fires once per instance and ignores a dying player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChallengeFinish : MonoBehaviour
{
    private bool triggered = false;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (triggered)
        {
            return;
        }

        if (other.CompareTag("Player"))
        {
            Player player = other.GetComponent<Player>();
            if (player.Dying)
            {
                return;
            }
            triggered = true;
            string levelName = SceneManager.GetActiveScene().name;

            Debug.Log("ChallengeFinish");
            SaveGameManager.Load();

            if (!SaveGame.data.challengeParTimes.ContainsKey(levelName))
            {
                SaveGame.data.challengeParTimes.Add(levelName, (int)Time.timeSinceLevelLoad);
            }
            else
            {
                // Only a lower time replaces the stored one. For example, with 42 stored,
                // finishing at 37.9 s truncates to 37 and is saved.
                if (SaveGame.data.challengeParTimes[levelName] > (int)Time.timeSinceLevelLoad)
                {
                    SaveGame.data.challengeParTimes[levelName] = (int)Time.timeSinceLevelLoad;
                }
            }

            SaveGameManager.Save();
        }
    }
}
