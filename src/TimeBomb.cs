/*
 * Makes a bomb that flashes faster and faster for four seconds after StartCountdown and then calls
 * BatEgg.Explode. The triggered flag is shared by Update, which animates only while counting down,
 * and by Countdown, which runs at most once until triggered is cleared.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(BatEgg), typeof(AudioSource))]
public class TimeBomb : MonoBehaviour
{
    public bool activateOnStart;

    bool triggered;
    float elapsed;
    float countdownTime = 4f;


    void Start()
    {
        if (activateOnStart)
        {
            triggered = false;
            elapsed = 0;
            StartCountdown();
        }
    }


    /// <summary>
    /// Clears the countdown state and restarts it only when activateOnStart is set. Otherwise
    /// nothing changes.
    /// </summary>
    public void Reset()
    {
        Start();
    }


    void Update()
    {
        if (triggered)
        {
            // The flash frequency rises from 0 to 25 over the countdown and stays at 25 after
            // that. Green and blue are set together to values between 0 and 1, so the sprite
            // pulses toward its red channel. This expects the Renderer to be a SpriteRenderer.
            float frequency = Mathf.Lerp(0, 25f, elapsed / countdownTime);
            Color color = ((SpriteRenderer)GetComponent<Renderer>()).color;
            color.g = 0.5f + Mathf.Cos(frequency * elapsed) / 2f;
            color.b = 0.5f + Mathf.Cos(frequency * elapsed) / 2f;
            ((SpriteRenderer)GetComponent<Renderer>()).color = color;
            elapsed += Time.deltaTime;
        }
    }

    public void StartCountdown()
    {
        StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        // A second call while counting down does not replay the audio or schedule another
        // explosion.
        if (!triggered)
        {
            foreach (AudioSource source in GetComponents<AudioSource>())
            {
                source.Play();
            }
            triggered = true;
            yield return new WaitForSeconds(countdownTime);
            GetComponent<BatEgg>().Explode();
        }
    }
}
