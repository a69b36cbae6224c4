/*
 * Hides the dialog by disabling its Canvas; the object stays in the scene.
 */
using UnityEngine;

[RequireComponent (typeof(Canvas))]
public class InfoDialog : MonoBehaviour
{
	public void OnClick_Dismiss()
    {
        GetComponent<Canvas>().enabled = false;
    }
}
