using UnityEngine;
using System.Collections.Generic;	// Needed for the list

/// <summary>
/// Gives grounded, unparented players a constant velocity while they stand in the trigger, and
/// clears it once they leave the ground or are disabled.
/// </summary>
public class TogglePlayerCV : MonoBehaviour {
	public Vector2 targetVelocity;

	private List<GameObject> triggered;
	
	void Awake() {
		triggered = new List<GameObject>();
	}
	
	System.Collections.IEnumerator ExitCheck() {
		while (true) {
			// Goes backwards so RemoveAt doesn't skip the next entry.
			for (int i = (triggered.Count - 1); i > -1; i--) {
				// Leaving is detected by polling every 0.2 seconds rather than by OnTriggerExit2D,
				// so the velocity can last up to 0.2 seconds past the edge.
				if (!triggered[i].gameObject || !triggered[i].gameObject.activeInHierarchy || !triggered[i].gameObject.GetComponent<Player>().controller.isGrounded) {
					// A destroyed player has no name to log and no velocity to clear.
					if (triggered[i].gameObject) {
						if (Debug.isDebugBuild)
							Debug.Log(triggered[i].gameObject.name + " exited  (via ExitCheck)");

						triggered[i].GetComponent<Player>().constantVelocity = new Vector2(0f, 0f);
					}
					
					triggered.RemoveAt(i);
				} 
			}

			yield return new WaitForSeconds(.2f);
		}
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(ExitCheck());
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnTriggerStay2D(Collider2D other) {
		// Contains keeps a player from being added twice while the stay callback fires each
		// physics step.
		if (other.CompareTag("Player") && other.transform.parent == null && !triggered.Contains(other.gameObject) && 
			other.GetComponent<Player>().controller.isGrounded) {
			triggered.Add(other.gameObject);

			Player p = other.GetComponent<Player>();
			p.constantVelocity = targetVelocity;
		}
		
	}

}
