/*
 * Leaves the credits for the scene named in nextScene when a command, action, Escape or left mouse
 * press arrives.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour {
	public string nextScene;

	IEnumerator LoadMainMenuDelayed() {
		yield return new WaitForSeconds(5f);

		Global.Instance.FadeToLevel(nextScene, 0f);
	}

	// Update is called once per frame
	void Update () {
		// Ignoring input while a fade runs keeps a press from starting another fade.
		if (Global.Instance.Transitioning)
			return;

		if (InControl.InputManager.ActiveDevice.Command.WasPressed || InControl.InputManager.ActiveDevice.Action1.WasPressed || Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
		{
			Global.Instance.FadeToLevel(nextScene, 0f);
		}
	}
}
