/*
 * Destroys a slat once it is no longer kinematic and no camera sees it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CrateSlat : MonoBehaviour
{
    void OnBecameInvisible()
    {
        if (GetComponent<Rigidbody>().isKinematic == false)
            Destroy(this.gameObject);
    }
}
