/*
 * Plays three configured sound clips through one shared AudioSource via static methods, which work
 * only after Awake has stored this instance and its AudioSource in static fields. Fall and eyeball
 * volumes rise toward full as the level grows.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioClipPlayer : MonoBehaviour {

    public AudioClip itsFallClip;
    public float     itsFallVolume;
    public AudioClip itsEyeballClip;
    public float     itsEyeballVolume;
    public AudioClip itsOverflowClip;
    public float     itsOverflowVolume;

    private static AudioClipPlayer  itsPlayerInstance;
    private static AudioSource      itsAudio;

    
    private void Awake() {
        itsPlayerInstance = this;
        itsAudio = GetComponent<AudioSource>();
    }

    public static void PlayFall(int theLevel) {
        // Level 1 gives the configured volume; a volume of 0.4 at level 3 gives 1 - 0.6/3 = 0.8.
        itsAudio.PlayOneShot(itsPlayerInstance.itsFallClip, 1f - (1f - itsPlayerInstance.itsFallVolume) / theLevel);
    }

    public static void PlayEyeball(int theLevel) {
        itsAudio.PlayOneShot(itsPlayerInstance.itsEyeballClip, 1f - (1f - itsPlayerInstance.itsEyeballVolume) / theLevel);
    }

    public static void PlayOverflow() {
        itsAudio.PlayOneShot(itsPlayerInstance.itsOverflowClip, itsPlayerInstance.itsOverflowVolume);
    }

}
