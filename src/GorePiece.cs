/*
 * Keeps the object alive for lifetime seconds, then fades its alpha to zero over fadeTime with
 * iTween and deactivates it once the fade finishes.
 */
using UnityEngine;
using System.Collections;

public class GorePiece : MonoBehaviour
{
    public float lifetime = 30f;
    public float fadeTime = 1f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(TimedFadeOut());
        iTween.Init(gameObject);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    IEnumerator TimedFadeOut()
    {
        yield return new WaitForSeconds(lifetime);
        Hashtable args = new Hashtable();
        // This string must match the Deactivate method's name, because iTween calls that method by
        // name when the fade ends.
        args.Add("oncomplete", "Deactivate");
        args.Add("time", fadeTime);
        args.Add("alpha", 0f);
        iTween.FadeTo(gameObject, args);
    }
}
