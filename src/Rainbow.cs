/*
 * Cycles a sprite's colour every 0.1 seconds, either through a rainbow or as a red on-off flash,
 * starting each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class Rainbow : MonoBehaviour {
    private float cycleStep;
    private float frequency = 0.3f;
    private float cycleLength = 32;
    private float timeScale = 0.1f;
    public float alpha = 1;
    public bool flash = false;

    void OnEnable() {
        // A random starting step keeps several rainbows out of sync.
        cycleStep = UnityEngine.Random.Range(0f, cycleLength);
        StartCoroutine(Cycle());
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    IEnumerator Cycle() {
        while (true) {
            Color c = ((SpriteRenderer)GetComponent<Renderer>()).color;
            if (flash) {
                c = Color.red;
                // The whole part of cycleStep goes up by one each tick, so alpha alternates between
                // 0 and 1.
                c.a = (int)cycleStep % 2;
            } else {
                // The red, green and blue sine waves are a third of a cycle apart, offset by 0.5.
                c.r = Mathf.Sin(frequency * cycleStep) + 0.5f;
                c.g = Mathf.Sin(frequency * cycleStep + 2 * Mathf.PI / 3) + 0.5f;
                c.b = Mathf.Sin(frequency * cycleStep + 4 * Mathf.PI / 3) + 0.5f;
                c.a = alpha;
            }
            ((SpriteRenderer)GetComponent<Renderer>()).color = c;
            cycleStep++;
            // The step wraps to 0 once it passes 32.
            if (cycleStep > cycleLength) {
                cycleStep = 0;
            }

            yield return new WaitForSeconds(timeScale);
        }
    }
}
