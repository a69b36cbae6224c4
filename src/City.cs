/*
 * On scene start, sets the global transitioning flag, resets the active players' attributes, and
 * starts a coroutine that clears the flag again eight seconds later.
 */
using UnityEngine;
using System.Collections;

public class City : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Global.Instance.Transitioning = true;
		
		if (Debug.isDebugBuild)
			Debug.Log("Setting transition mode to true");

		StartCoroutine(StopTransition());

		StateManager.Instance.ResetActivePlayerAttributes();
	}

	IEnumerator StopTransition() {
		yield return new WaitForSeconds(8.0f);

		Global.Instance.Transitioning = false;

		if (Debug.isDebugBuild)
			Debug.Log("Setting transition mode to false");
	}
}
