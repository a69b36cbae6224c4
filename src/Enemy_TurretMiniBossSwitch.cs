/*
 * When a player projectile hits, hides the shield and glow and shows them again five seconds
 * later; StopAllCoroutines cancels any pending reactivation, so each hit restarts the full
 * five-second wait.
 */
using System.Collections;
using UnityEngine;


public class Enemy_TurretMiniBossSwitch : MonoBehaviour
{
    public GameObject selfIllum;
    public Shield shield;


    private IEnumerator ReactivateShield()
    {
        yield return new WaitForSeconds(5);
        shield.gameObject.SetActive(true);
        selfIllum.SetActive(true);
    }


    public void Hit(GameObject other)
    {
        if (other.CompareTag("PlayerProjectile"))
        {
            StopAllCoroutines();
            shield.gameObject.SetActive(false);
            StartCoroutine(ReactivateShield());
            selfIllum.SetActive(false);
        }
    }
}
