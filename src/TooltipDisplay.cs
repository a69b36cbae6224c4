using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the sign text a Tooltip writes into tooltipText. Tooltip resets elapsed while a player
/// stands in its trigger; once elapsed passes displayTime the text is hidden.
/// </summary>
public class TooltipDisplay : MonoBehaviour {
	public Text tooltipText;
	public float displayTime = 1f;

	[HideInInspector]
	public float elapsed;

	void Awake() {
		// Hidden until a Tooltip writes to it.
		elapsed = displayTime;
	}

	void Update() {
		elapsed += Time.deltaTime;
		tooltipText.enabled = elapsed < displayTime;
	}
}
