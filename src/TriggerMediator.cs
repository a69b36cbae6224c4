/*
 * On every frame of trigger overlap, calls Hit on the overlapping collider's object, passing this
 * object, and ignores objects that have no Hit.
 */
using UnityEngine;


public class TriggerMediator : MonoBehaviour
{
    public virtual void OnTriggerStay2D(Collider2D other)
    {
        if (other != null)
        {
            other.SendMessage("Hit", gameObject, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Debug.LogWarning("OnTriggerEnter2D triggered by null object");
        }
    }
}
