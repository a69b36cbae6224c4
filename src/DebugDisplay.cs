/*
 * Writes debug text into the required Text component every half second: either the first player's
 * level statistics or that player's input type and device.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class DebugDisplay : MonoBehaviour {

	public enum DebugType {Stats, Player};
	public DebugType debugType;

	// Use this for initialization
	void Start () {
		StartCoroutine(UpdateStats());
	}

	/// <summary>
	/// Reads the first player's attributes again on each pass, so the text follows changes made
	/// between refreshes.
	/// </summary>
	IEnumerator UpdateStats() {
		PlayerStats stats = StateManager.Instance.GetPlayerAttributes()[0].levelStats;
		PlayerAttributes attributes = StateManager.Instance.GetPlayerAttributes()[0];

		Text uiText = GetComponent<Text>();

		switch (debugType) {
			case DebugType.Stats:
				uiText.text = "Shots fired: " + stats.shotsFired + "\n" +
					"Enemies hit: " + stats.enemiesHit + "\n" +
					"Coins collected: " + stats.coinsCollected + "\n" +
					"Whiskeys used: " + stats.whiskeysUsed + "\n" +
					"Total shield time: " + stats.shieldTime + "\n" +
					"Total time: " + stats.time;
				break;
			case DebugType.Player:
				uiText.text = "Input tyep: " + attributes.input.inputType + "\n";
				// Device name and meta are added only for joystick input with a known device;
				// otherwise nothing is appended.
				uiText.text += (attributes.input.inputType == InputType.Joystick && attributes.input.inputDevice != null) ?
					"Input device: " + attributes.input.inputDevice.Name + "\n" +
					"Input meta: " + attributes.input.inputDevice.Meta :
					string.Empty; 

				break;
		}

		// Each pass starts a new run after this wait, so refreshing continues until the coroutine
		// is stopped.
		yield return new WaitForSeconds(.5f);

		// Continue checking
		StartCoroutine(UpdateStats());
	}

}
