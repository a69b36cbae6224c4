/*
 * Sign that feeds its text to a shared tooltip display while a player stands in its trigger,
 * optionally limited to one input type. At Start a sign meant for another input type than player
 * 1's is removed, and escaped line breaks in the text become real ones.
 */
using UnityEngine;

public class Tooltip : MonoBehaviour {

    public TooltipDisplay tooltipDisplay;
    public string tooltipText;

    public InputType forInputType = InputType.Multiple;

    void Start () {
        // Only a lone Tooltip destroys the object; an object carrying several keeps them all, and
        // the check in OnTriggerStay2D silences the ones that don't match.
        if (forInputType != InputType.Multiple && Global.Instance.GetPlayerByNum(1).Attributes.input.inputType != forInputType && GetComponents<Tooltip>().Length == 1 ) {
            if (Debug.isDebugBuild) {
                Debug.Log("Destroying sign " + gameObject.name);
            }
            Destroy(gameObject);
        }
        
        // Turns the two characters backslash and n, as typed in the inspector, into a newline.
        tooltipText = tooltipText.Replace("\\n", "\n");
    }

    private void OnTriggerStay2D(Collider2D other) {
        if ( forInputType != InputType.Multiple && Global.Instance.GetPlayerByNum(1).Attributes.input.inputType != forInputType ) {
            return;
        }

        if (other.CompareTag("Player")) {
            if (tooltipDisplay != null) {
                // Resetting elapsed on every stay step keeps the display counting from zero while
                // the player remains.
                tooltipDisplay.elapsed = 0f;
                tooltipDisplay.tooltipText.text = tooltipText;
            } else {
                Debug.LogWarning("tooltipDisplay is null, triggered by: " + other.name);
            }
        }
    }
}
