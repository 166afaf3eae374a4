/*
 * Plays voice clips on AudioSources the caller supplies, gated by the static vfxOn flag. PlayTaunt
 * picks a random taunt by mode and tone and loads it from Resources. The instance methods
 * PlayVoice and PlayVoiceWithTimeout share lastPlayStartTime and currentAudioLength through the
 * lazily created Instance, and use them to space out positional voice lines played via AudioUtils.
 */
using UnityEngine;

public class VoiceManager {
    /// <summary>
    /// Each name is appended to a folder path, so it must match an asset name under that folder.
    /// </summary>
    private static readonly string[] TauntsVersusPositive = {"Excuisite", "Flawless", "Sweet"};
    private static readonly string[] TauntsVersusNegative = { "BadLuck", "HadToHurt", "NastyBoy", "WhatKnightAreYou", "Woopsie" };
    private static readonly string[] TauntsCoopPositive = { "DoingGreat", "Excellent", "GreatJob", "NiceShot", "ThatsIt",
                                                            "ThatsMoreLikeIt", "ThatsMyBoy", "WellDone", "Yes" };
    private static readonly string[] TauntsCoopNegative = { "GetAMoveOn", "MuffinsAreGood", "Noo", "TryAgain" };

    private static bool vfxOn = true;
    public static bool VfxOn { set { vfxOn = value; } }

    // Lady talking features
    public static void PlayTaunt(AudioSource audioSource, bool versusMode, bool positiveTaunt) {
        if (versusMode) {  // versus mode
            if (positiveTaunt) {
                // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1
                // can be chosen.
                PlayLadyVoice(audioSource, ResourceLoader.LoadAudioClip("VFX/Taunts/Versus/Positive/" +
                    TauntsVersusPositive[Random.Range(0, TauntsVersusPositive.Length)]));
            } else {
                PlayLadyVoice(audioSource, ResourceLoader.LoadAudioClip("VFX/Taunts/Versus/Negative/" +
                    TauntsVersusNegative[Random.Range(0, TauntsVersusNegative.Length)]));
            }
        } else {    // co-op mode
            if (positiveTaunt) {
                PlayLadyVoice(audioSource, ResourceLoader.LoadAudioClip("VFX/Taunts/COOP/Positive/" +
                    TauntsCoopPositive[Random.Range(0, TauntsCoopPositive.Length)]));
            }
            else {
                PlayLadyVoice(audioSource, ResourceLoader.LoadAudioClip("VFX/Taunts/COOP/Negative/" +
                    TauntsCoopNegative[Random.Range(0, TauntsCoopNegative.Length)]));
            }
        }
    }

    private static VoiceManager instance;

    public static VoiceManager Instance {
        get {
            if(instance == null) {
                instance = new VoiceManager();
            }
            return instance;
        }
    }

    public static void StopLadyVoice(AudioSource audioSource) {
        if (audioSource.isPlaying) {
            audioSource.Stop();
        }
    }

    public static void PlayLadyVoice(AudioSource audioSource, AudioClip audioClip) {
        if (vfxOn) {
            // Stops the current clip before swapping. PlayLadyTaunt uses PlayOneShot instead,
            // which can overlap whatever is playing.
            if (audioSource.isPlaying) {
                audioSource.Stop();
            }
            audioSource.clip = audioClip;
            audioSource.Play();
        }
    }

    public static void PlayLadyTaunt(AudioSource audioSource, AudioClip audioClip) {
        if (vfxOn) {
            audioSource.PlayOneShot(audioClip);
        }
    }

    private const float TIMEOUT_BETWEEN_PLAYS = 2f;

    /// <summary>
    /// Starts at -1 with a length of 0. PlayVoice therefore always passes on its first call, while
    /// PlayVoiceWithTimeout passes only once Time.time exceeds 1.
    /// </summary>
    float lastPlayStartTime = -1;
    float currentAudioLength;

    public void PlayVoiceWithTimeout(AudioClip audioClip, Vector3 position) {
        // Plays only when more than 2 s have passed since the previous clip ended. After a 1.5 s
        // clip started at 10, the next one is allowed after 13.5.
        if (Time.time - lastPlayStartTime - currentAudioLength - TIMEOUT_BETWEEN_PLAYS > 0) {
            // Pitch varies randomly between 0.7 and 1.3. Playback is gated by AudioUtils.SfxOn
            // rather than vfxOn, and the timestamps below update even when nothing plays.
            AudioUtils.PlayClipAtPointWithPitchAndVolume(audioClip, position, 1 + Random.Range(-0.3f, 0.3f), 1.3f);
            lastPlayStartTime = Time.time;
            currentAudioLength = audioClip.length;
        }
    }

    public void PlayVoice(AudioClip audioClip, Vector3 position)
    {
        // Same throttle with no gap: a new clip may start as soon as the previous one has ended.
        if (Time.time - lastPlayStartTime - currentAudioLength > 0)
        {
            AudioUtils.PlayClipAtPointWithPitchAndVolume(audioClip, position, 1 + Random.Range(-0.2f, 0.2f), 1.3f);
            lastPlayStartTime = Time.time;
            currentAudioLength = audioClip.length;
        }
    }
}
