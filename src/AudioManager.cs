/*
 * Mixer asset that resets the audio mixer to its snapshot and default group volumes, and mutes
 * music in movie mode. It also provides coroutines that lower a mixer parameter toward -80 in
 * steps taken every 0.1 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class AudioManager : ScriptableObject
{
    public AudioMixer mixer;
    public AudioMixerSnapshot mixerSnapshot;

    // Random pitch adjustment range.
    public const float PITCH_RANDOM = 0.05f;

    public void Initialize()
    {
        if (mixerSnapshot)
        {
            mixerSnapshot.TransitionTo(0);
        }
        if (mixer)
        {
            // Clearing these exposed parameters returns control to the snapshot's values, which
            // undoes any earlier SetFloat such as a finished fade.
            mixer.ClearFloat("MasterVolume");
            mixer.ClearFloat("MusicVolume");
            mixer.ClearFloat("SFXVolume");

            if (StateManager.Instance.MovieMode)
            {
                mixer.SetFloat("MusicVolume", -80);
            }
        }
    }

    public IEnumerator FadeOut(string parameter, float fadeSpeed)
    {
        float value;
        mixer.GetFloat(parameter, out value);

        // Each step subtracts fadeSpeed / 10, so fadeSpeed is the drop per second. For example,
        // with 80 a fade starting at 0 reaches -80 after ten steps, about one second.
        while (value > -80)
        {
            value -= fadeSpeed * 0.1f;
            mixer.SetFloat(parameter, value);

            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator FadeOutMusic()
    {
        float fadeSpeed = 80;

        string parameter = "MusicVolume";
        float value;
        mixer.GetFloat(parameter, out value);

        while (value > -80)
        {
            value -= fadeSpeed * 0.1f;
            mixer.SetFloat(parameter, value);

            yield return new WaitForSeconds(0.1f);
        }
    }
}
