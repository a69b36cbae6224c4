using UnityEngine;

/// <summary>
/// Update is empty, so the component has no effect.
/// </summary>
public class TestScript : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
