using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Sets up an act intro screen from the next level's name: title, description, image, a random tip
/// and music, then fades to the vendor scene.
/// </summary>
public class ActIntro : MonoBehaviour {
	public Text actText;
	public Image actImage;
	public Text actDescription;
	public Text tipText;
	public AudioSource musicSource;

	private List<string> tips = new List<string>();
	private string[] defaultTips = {
		"The shield isn't just a luxury, it's essential in places",	// Shield is vital in some places
		"Upgrade your pistol's cool-down if you're a button-masher",	// Less risk of firing too fast with faster cool-down
		"In adventure mode you retain half your coins on final death",	// In adventure mode, you retain half your coins on death
		"Falling before jumping allows you to jump even further",	// Can jump further while moving
		"Weapon upgrades are lost with your final life",	// Weapon upgrades are lost with your last life
		"A true badass knows when to strafe and when to brace",	// It's sometimes better to strafe
		"Bracing lessens the effects of weapon recoil"	// Crouching can be better in some instances
		};
	// This is for tips that point out something only possible in the adventure mode
	private string[] adventureTips = {
		"Some levels contain secret exits"	// Try jumping in the water in the cave level
		};

	// Use this for initialization
	void Start () {

		// Called before FadeToLevel so the camera fade object exists when that fade starts.
		iTween.CameraFadeAdd();	// Make sure this exists

		// Adventure tips are appended only in adventure mode, so the tip pool differs by mode.
		tips.AddRange(defaultTips);
		if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Adventure)
			tips.AddRange(adventureTips);

		// The level info is used without a null check, so every level name sent here needs an
		// entry.
		LevelInfo levelInfo = LevelInfoManager.GetLevelInfo(StateManager.Instance.NextLevelName);

		// The description, sprite and music are all loaded by the same level name under different
		// resource folders. If one is missing, that asset is skipped and the rest still load.
		TextAsset levelDescription = Resources.Load("Text/" + StateManager.Instance.NextLevelName) as TextAsset;

		actText.text = "Act " + levelInfo.actNumber + ": " + levelInfo.name;

		if (levelDescription != null) {
			actDescription.text = levelDescription.text;
		} else {
			actDescription.text = string.Empty;
			Debug.LogWarning("Text not loaded");
		}

		Sprite s = Resources.Load<Sprite>("Sprites/ActIntro/" + StateManager.Instance.NextLevelName);
		
		if (s != null) {
			actImage.sprite = s;
		} else {
			Debug.LogWarning("Sprite not loaded");
		}

		// Load random tip
		if (tipText != null && tips.Count > 0) {
			// The int overload of Random.Range excludes the maximum, so every index from 0 to
			// Count-1 can be picked.
			tipText.text = "TIP: " + tips[UnityEngine.Random.Range(0, tips.Count)];
		}

		// Find and start music
		AudioClip actMusic = Resources.Load<AudioClip>("Sounds/ActIntro-" + StateManager.Instance.NextLevelName);
		if (actMusic != null) {
			musicSource.clip = actMusic;
			musicSource.Play();
		}

		// Start walk animation on fallen player
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject g in players) {
			Animator a = g.GetComponent<Animator>();
			if (a) {
				a.Play("Walk");
			}
		}

		// Leaves the intro after 10 seconds, and input does not skip it.
		Global.Instance.FadeToLevel("Vendor", 10f);
	}

}
