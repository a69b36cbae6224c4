/*
 * Standalone damageable part, not derived from Enemy_Base, that takes player projectile damage
 * through Hit. On hits it survives it flashes red and attaches a hit effect to itself. On a fatal
 * hit it spawns a death effect and destroys itself, with no points or knockback involved.
 */
using UnityEngine;
using System.Collections;

public class Enemy_CritterBossHead : MonoBehaviour
{
    public float health = 1.0f;

    public GameObject deathPrefab;
    public GameObject hitPrefab;
    public bool rotateDeathPrefab;

    IEnumerator damageCoroutine;
    float damageEffectTime = 0.25f;


    /// <summary>
    /// Unlike the base version, each pass updates the colour before it checks the time, and
    /// invincibility is not touched.
    /// </summary>
    IEnumerator DamageEffect()
    {
        bool effectActive = true;
        float startTime = Time.timeSinceLevelLoad;

        while (effectActive)
        {

            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                if (r is SpriteRenderer && r.sharedMaterial.HasProperty("_Color"))
                {
                    Color c = r.material.color;
                    // Green and blue ramp from 0 at the hit to 1 after damageEffectTime, reaching
                    // 0.4 at 0.1 s. Lerp clamps, so the final pass sets them to 1.
                    c.g = Mathf.Lerp(0, 1, (Time.timeSinceLevelLoad - startTime) / damageEffectTime);
                    c.b = Mathf.Lerp(0, 1, (Time.timeSinceLevelLoad - startTime) / damageEffectTime);
                    r.material.color = c;
                }
            }

            if (Time.timeSinceLevelLoad > startTime + damageEffectTime)
            {
                effectActive = false;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Cleared so that Hit does not try to stop a coroutine that has already finished.
        damageCoroutine = null;
    }

    public void Hit(GameObject other)
    {
        // Only player projectiles count, and only while health is above zero.
        if (other.CompareTag("PlayerProjectile") && health > 0)
        {
            Projectile proj = other.GetComponent<Projectile>();
            health -= proj.damage;

            if (health > 0)
            {
                // A new hit restarts the flash from full red.
                if (damageCoroutine != null) StopCoroutine(damageCoroutine);
                damageCoroutine = DamageEffect();
                StartCoroutine(damageCoroutine);

                if (hitPrefab)
                {
                    GameObject hitInst = (GameObject)Instantiate(hitPrefab);
                    hitInst.transform.position = other.transform.position;
                    // This hit effect is always newly instantiated and parented to the head, so it
                    // moves with it.
                    hitInst.transform.parent = transform;
                }
            }
            else
            {
                if (deathPrefab)
                {
                    GameObject deathInst;

                    if (rotateDeathPrefab)
                    {
                        deathInst = (GameObject)Instantiate(deathPrefab, transform.position, transform.rotation);
                    }
                    else
                    {
                        deathInst = (GameObject)Instantiate(deathPrefab, transform.position, Quaternion.identity);
                    }

                    // The death effect copies the head's scale and is placed under the head's
                    // parent.
                    deathInst.transform.localScale = transform.localScale;

                    if (transform.parent != null)
                    {
                        deathInst.transform.parent = gameObject.transform.parent;
                    }
                }

                // The head is destroyed outright rather than pooled or deactivated.
                Destroy(gameObject);
            }
        }
    }
}
