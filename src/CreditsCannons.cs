/*
 * Starts every Cannon on this object or its children at scene start.
 */
using UnityEngine;

public class CreditsCannons : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Cannon[] cannons = GetComponentsInChildren<Cannon>();
		
		foreach (Cannon cannon in cannons) {
			cannon.StartShooting();
		}
	}
}
