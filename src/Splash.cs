using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the splash canvas and moves to nextScene after 5 seconds, or sooner on any confirm, escape
/// or click.
/// </summary>
public class Splash : MonoBehaviour {
	public string nextScene;
	public Canvas canvas;
	public bool autoContinue = true;

	void Start () {
		// The canvas may be left inactive in the scene, so it is switched on here.
		canvas.gameObject.SetActive(true);

		if (autoContinue)
			StartCoroutine(LoadMainMenuDelayed());
	}

	IEnumerator LoadMainMenuDelayed() {
		yield return new WaitForSeconds(5f);

		// A fade that a press has already started is not started again.
		if (!Global.Instance.Transitioning)
			Global.Instance.FadeToLevel(nextScene, 0f);
	}
	
	// Update is called once per frame
	void Update () {
		// Stops input during a fade so a press can't restart it.
		if (Global.Instance.Transitioning)
			return;

		if (InControl.InputManager.ActiveDevice.Command.WasPressed || InControl.InputManager.ActiveDevice.Action1.WasPressed || Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
		{
			Global.Instance.FadeToLevel(nextScene, 0f);
		}
	}
}
