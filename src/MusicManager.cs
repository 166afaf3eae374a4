/*
 * Drives one gameplay AudioSource. It starts and stops the clip, eases pitch over scaled game
 * time, and fades volume between the pause-menu and gameplay levels over unscaled real time. The
 * static musicOn flag gates StartMusic, and when it is off FadeGameplayMusic stops the source
 * instead of fading. FadePitch starts its own coroutine, while FadeGameplayMusic returns an
 * IEnumerator that the caller must run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour {
	
	public AudioSource gamePlayAudioSource;	
	public AudioClip gamePlayAudioClip;	
	
	public float musicFadeOutLength;
	public float musicFadeInLength;
	public float volumeGamePlayMusic;
	public float volumePauseMenuMusic;
	
	private static bool musicOn = true;
	/// <summary>
	/// Write-only, so code here can read the flag but other code can only set it.
	/// </summary>
	public static bool MusicOn { set { musicOn = value; } }
	
	
	public void FadePitch(float targetPitch, float fadeTime){
		StartCoroutine(FadePitchCR(targetPitch, fadeTime));
	}
	
	/// <summary>
	/// Interpolates from the starting pitch to targetPitch as timer drops from fadeTime to 0; a
	/// fadeTime of 0 sets targetPitch at once.
	/// </summary>
	private IEnumerator FadePitchCR(float targetPitch, float fadeTime){
		float currentPitch = gamePlayAudioSource.pitch;
		float timer = fadeTime; 
		
		while(timer > 0){
			// t runs from 1 down to 0, so the Lerp moves from the starting pitch toward the
			// target. With a start of 1, a target of 0.5, fadeTime 2 and timer 1, pitch is 0.75.
			gamePlayAudioSource.pitch = Mathf.Lerp(targetPitch, currentPitch, timer / fadeTime);
			// Time.deltaTime is scaled, so this fade stalls while Time.timeScale is 0.
			timer -= Time.deltaTime;
			yield return null;
		}
		gamePlayAudioSource.pitch = targetPitch;
	}

	public void StopMusic()
	{
		gamePlayAudioSource.Stop();
	}

	public void StartMusic()
	{
		if(musicOn)
		{
			AudioSource audioSource = gamePlayAudioSource;
			AudioClip audioClip = gamePlayAudioClip;
			
			if(audioSource.clip != audioClip){
				audioSource.clip = audioClip;
			}
			
			// Starts at the pause-menu level; FadeGameplayMusic(true) later raises it to
			// volumeGamePlayMusic.
			audioSource.volume = volumePauseMenuMusic;
			
			Debug.Log("udioClip.loadState" + audioClip.loadState);
			
			if(!audioSource.isPlaying){
				audioSource.Play();
			}
		}
	}

    public IEnumerator FadeGameplayMusic(bool fadeIn)
    {
        AudioSource audioSource = gamePlayAudioSource;
        AudioClip audioClip = gamePlayAudioClip;

        if (audioSource.clip != audioClip)
        {
            audioSource.clip = audioClip;
        }

        // The source is started before musicOn is checked, so with music off it starts here and is
        // stopped in the else branch below.
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

        if (musicOn)
        {

            if (!fadeIn)
            {
                float fadeTime = musicFadeOutLength;
                float initVolume = audioSource.volume;

                float timer = fadeTime;

                // Real time keeps the fade moving even while Time.timeScale is 0.
                float lastTime = Time.realtimeSinceStartup;

                float deltaTime = 0;

                while (timer > 0)
                {
                    deltaTime = Time.realtimeSinceStartup - lastTime;

                    // On the last step timer can go below zero, which the assignment after the
                    // loop corrects.
                    timer -= deltaTime;
                    lastTime = Time.realtimeSinceStartup;

                    // Linear blend from the starting volume to the target; with initVolume 1,
                    // target 0.2 and half the time left, volume is 0.6.
                    audioSource.volume = volumePauseMenuMusic
                            + (initVolume - volumePauseMenuMusic)
                            * timer / fadeTime;
                    yield return null;
                }
                // Snaps to the exact target. When fadeTime is 0 the loop never runs, so this line
                // alone sets the volume.
                audioSource.volume = volumePauseMenuMusic;
            }
            else
            {
                float fadeTime = musicFadeInLength;
                float initVolume = audioSource.volume;

                float timer = fadeTime;
                float lastTime = Time.realtimeSinceStartup;

                float deltaTime = 0;

                while (timer > 0)
                {
                    deltaTime = Time.realtimeSinceStartup - lastTime;

                    timer -= deltaTime;
                    lastTime = Time.realtimeSinceStartup;

                    // Same blend toward the gameplay level. With initVolume 0.2, a target of 1 and
                    // a quarter of the time left, volume is 0.8.
                    audioSource.volume = volumeGamePlayMusic
                            + (initVolume - volumeGamePlayMusic)
                            * timer / fadeTime;

                    yield return null;
                }
                audioSource.volume = volumeGamePlayMusic;
            }
        }
        else
        {

            // Music is off, so any playback started above is halted.
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }

    }
}
