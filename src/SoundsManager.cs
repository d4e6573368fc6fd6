using UnityEngine;

public class SoundsManager : MonoBehaviour
{
    public static SoundsManager instance;

    // Seconds since 2016-01-01 UTC of the last landing, set by PlatformColliderScript.
    public int previousTime;
    public AudioClip landedClip;
    public float landedSoundCurrentPitch = 1;
    public float pitchStep = 0.1f;

    AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void increasePitch()
    {
        landedSoundCurrentPitch += pitchStep;
    }

    public void resetPitch()
    {
        landedSoundCurrentPitch = 1;
    }

    public void playSound(AudioClip clip, float pitch)
    {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(clip);
    }
}
