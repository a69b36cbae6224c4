using UnityEngine;

/// <summary>
/// The cannon starts firing at once, and the ship destroys itself when no camera renders it.
/// </summary>
public class CityCutSceneShip : MonoBehaviour {
	public Cannon cannon;

	// Use this for initialization
	void Start () {
		cannon.StartShooting();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Unity also calls this when the last camera that could see the object is the Scene view, so
	/// in the editor the ship may survive while the Scene view shows it.
	/// </summary>
	void OnBecameInvisible() {
		Destroy(this.gameObject);	// Clean up!
	}
}
