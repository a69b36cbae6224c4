/*
 * Makes a text mesh flicker: it briefly takes a random scale, sometimes bold, then returns to
 * normal for a short random pause, forever.
 */
using UnityEngine;
using System.Collections;

public class ScaleGlitcher : MonoBehaviour {
    private TextMesh _textMesh;

    void Start() {
        _textMesh = GetComponent<TextMesh>();
        StartCoroutine(Glitch());
    }

    IEnumerator Glitch() {
        while (true) {
            // scale
            transform.localScale = new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), 0);
            // The integer Range excludes 2, so bold is picked half the time.
            if (Random.Range(0, 2) == 1) {
                _textMesh.fontStyle = FontStyle.Bold;
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.05f));
            // reset
            transform.localScale = new Vector3(1, 1, 1);
            // Each glitch holds for 0.01 to 0.05 seconds and is followed by a 0.1 to 0.5 second
            // pause.
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            // wait
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.5f));
        }
    }
}
