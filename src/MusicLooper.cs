/*
 * Plays an intro clip followed by a seamless loop on two AudioSources it creates, both routed to
 * mixerGroup. Playback starts in Start when there is no Collider2D or a FadeOutMusic is present,
 * otherwise when the player enters the trigger. Update then schedules the loop once, at the DSP
 * time where the intro ends.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicLooper : MonoBehaviour
{
    public AudioClip intro;
    public AudioClip loop;
    public AudioMixerGroup mixerGroup;
    
    private AudioSource introAudioSource;
    private AudioSource loopAudioSource;
    private double loopStartTime;
    private bool done;
    private bool started;

    public AudioSource ActiveAudioSource
    {
        get
        {
            // Intro first, then loop; null before playback or once both have stopped.
            if (introAudioSource && introAudioSource.isPlaying)
                return introAudioSource;
            else if (loopAudioSource && loopAudioSource.isPlaying)
                return loopAudioSource;
            else
                return null;
        }
    }

   	private void Start ()
	{
		if (GetComponent< Collider2D >() == false || GetComponent< FadeOutMusic >() != null)
			StartPlaying ();
	}
    void StartPlaying()
    {
        // Set first so a later player trigger cannot create a second pair of sources.
        started = true;
        // Create the intro audio source
        introAudioSource = gameObject.AddComponent<AudioSource>();
        loopAudioSource = gameObject.AddComponent<AudioSource>();

        introAudioSource.clip = intro;
        introAudioSource.loop = false;
        introAudioSource.bypassEffects = true;
        introAudioSource.bypassListenerEffects = true;
        introAudioSource.bypassReverbZones = true;
        introAudioSource.outputAudioMixerGroup = mixerGroup;
        introAudioSource.priority = 0;
        
        // The intro is scheduled a moment ahead on the DSP clock, so the loop, scheduled from the
        // same start, lines up with the end of the intro.
        double introStartTime = AudioSettings.dspTime + 0.1;
        loopStartTime = introStartTime + intro.length;
        introAudioSource.PlayScheduled(introStartTime);
    }
	
	private void OnTriggerEnter2D (Collider2D other)
	{
		if (!started && other.CompareTag("Player"))
			StartPlaying ();
	}
    void Update()
    {
        if (done) return;

        if (introAudioSource == false) return;
        if (introAudioSource.isPlaying == false) return;

        // With dspTime 100 and a 30 second intro, loopStartTime is 130.1 and the loop is scheduled
        // once dspTime passes 128.1; done then stops further checks.
        if (AudioSettings.dspTime + 2 > loopStartTime)
        {
            loopAudioSource.clip = loop;
            loopAudioSource.loop = true;
            loopAudioSource.bypassEffects = true;
            loopAudioSource.bypassListenerEffects = true;
            loopAudioSource.bypassReverbZones = true;
            loopAudioSource.outputAudioMixerGroup = mixerGroup;
            loopAudioSource.priority = 0;
            loopAudioSource.PlayScheduled(loopStartTime);

            done = true;
        }
    }

}
