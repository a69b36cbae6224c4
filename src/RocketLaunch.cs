/*
 * Launches a target object once, either when a player enters this trigger or when this object
 * first becomes visible, as chosen by launchOnVisible. The launch can also place a pooled warning
 * marker above the target. The triggered flag keeps both paths from firing again.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class RocketLaunch : MonoBehaviour
{
    public GameObject target;
    public float warningHeight = 16;
    public bool relativeWarning;
    public bool launchOnVisible;
    public GameObject warningPrefab;

    bool triggered;
    public bool muteAudio;

    void DoLaunch()
    {
        target.SendMessage("Launch");
        var col = GetComponent<Collider2D>();
        // Disabling a trigger collider stops further enter events. The triggered flag covers
        // colliders that are not triggers.
        if (col.isTrigger)
        {
            col.enabled = false;
        }
        if (warningPrefab != null)
        {
            // The warning goes at the target's x. Its height is warningHeight, or warningHeight
            // added to the target's y when relativeWarning is set. With 16 and a target at y 4,
            // the relative height is 20.
            var posY = warningHeight;
            if (relativeWarning)
            {
                posY += target.transform.position.y;
            }
            var go = ObjectPool.instance.GetObjectForType(warningPrefab.name, false);
            go.transform.position = new Vector2(target.transform.position.x, posY);
            go.GetComponent<RocketWarning>().muteAudio = muteAudio;
            go.GetComponent<RocketWarning>().Warn();
        }
        triggered = true;
    }

    void OnTriggerEnter2D(Collider2D other) 
	{
        if (triggered)
        {
            return;
        }
	    // In launchOnVisible mode, a player entering the trigger does nothing.
	    if (other.CompareTag("Player") && !launchOnVisible)
	    {
            DoLaunch();
	    }
    }

    void OnBecameVisible()
    {
        if (triggered)
        {
            return;
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Became visible");
        }
        if (launchOnVisible)
        {
            DoLaunch();
        }
    }
}
