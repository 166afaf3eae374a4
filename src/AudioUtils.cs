/*
 * Plays sound clips through short-lived GameObjects placed at a world position, and handles
 * looping on AudioSources that the caller supplies. A static sfxOn flag gates every play path. The
 * public play methods check that flag and hand off to a PlayOneShotDestroy overload. That overload
 * builds a source with linear rolloff out to 40 units, starts it, and schedules the object's
 * destruction for when playback ends. The looping helpers create nothing; they only change the
 * caller's own AudioSource.
 */
using UnityEngine;

public class AudioUtils {
    /// <summary>
    /// Shared by every method here. When false, all play methods do nothing, but the Stop methods
    /// still run.
    /// </summary>
    private static bool sfxOn = true;

    public static bool SfxOn { set { sfxOn = value; } get { return sfxOn; } }

    //Plays the sound clip at the given position once.
    public static void PlayClipAtPoint(AudioClip soundClip, Vector3 position) {
        if (sfxOn) {
            PlayOneShotDestroy(soundClip, position);
        }
    }

    public static void PlayClipAtPointWithPitchAndVolume(AudioClip soundClip, Vector3 position, float pitch, float volume) {
        if (sfxOn) {
            PlayOneShotDestroy(soundClip, position, pitch, volume);
        }
    }

    static void PlayOneShotDestroy(AudioClip soundClip, Vector3 position){
        if(sfxOn){
            GameObject gameObject = new GameObject("Custom One shot audio");
            gameObject.transform.position = position;
            AudioSource audioSource = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
            audioSource.clip = soundClip;
            audioSource.bypassEffects = true;
            audioSource.maxDistance = 40;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.Play();
            // Destroys the object once the clip has played through at normal pitch, so temporary
            // sources don't pile up.
            Object.Destroy(gameObject, soundClip.length);
        }
    }

    static void PlayOneShotDestroy(AudioClip soundClip, Vector3 position, float pitch, float volume) {
        if (sfxOn) {
            GameObject gameObject = new GameObject("Custom One shot audio");
            gameObject.transform.position = position;
            AudioSource audioSource = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
            audioSource.clip = soundClip;
            // A negative pitch plays the clip backwards, so playback starts from the end of the
            // clip.
            if (pitch < 0) {
                audioSource.time = soundClip.length;
            }
            audioSource.bypassEffects = true;
            audioSource.maxDistance = 40;
            audioSource.pitch = pitch;
            audioSource.volume = volume;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.Play();
            // Playing time scales inversely with pitch. A 3-second clip lasts 1.5 s at pitch 2 and
            // 6 s at pitch -0.5, and Abs keeps the delay positive for reverse playback.
            Object.Destroy(gameObject, soundClip.length / Mathf.Abs(pitch));
        }
    }

    /// <summary>
    /// Plays the given sound clip once at the position of 'audioSource'.
    /// </summary>
    /// <param name="audioSource">Audio source.</param>
    /// <param name="soundClip">Sound clip.</param>
    static public void PlaySoundClip(AudioSource audioSource, AudioClip soundClip){
        if(sfxOn){
            // Only the source's position is used. A new temporary source plays the clip, and
            // audioSource itself is left untouched.
            PlayOneShotDestroy(soundClip, audioSource.transform.position);
        }
    }
    
    /// <summary>
    /// Restarts only when the clip changes; with the same clip, a running source keeps playing.
    /// </summary>
    static public void PlayLoopingSound(AudioSource audioSource, AudioClip soundClip){
        if(sfxOn){
            if(audioSource.clip != soundClip){
                audioSource.Stop();
                audioSource.clip = soundClip;
            }
            audioSource.loop = true;
            if(!audioSource.isPlaying){
                audioSource.Play();
            }
        }
    }
    
    // Stopps a looping sound added by the method above.
    static public void StopLoopingSound(AudioSource audioSource, AudioClip soundClip){
        // Looping is cleared even when another clip is loaded, so that clip finishes its current
        // pass and then stops.
        audioSource.loop = false;
        if(audioSource.clip == soundClip){
            audioSource.Stop();
        }
    }

    /// <summary>
    /// Clears looping without stopping, so the current pass plays to its end.
    /// </summary>
    static public void StopLoopingSounds(AudioSource audioSource) {
        audioSource.loop = false;
    }
    
}
