using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip crashingClip;
    public AudioClip powerupClip;

    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayCrashingSound()
    {
        PlaySoundWithRandomVariation(crashingClip, 0.8f, 1.0f);
    }

    public void PlayPowerupSound()
    {
        PlaySoundWithRandomVariation(powerupClip, 0.8f, 1.0f);
    }

    public void PlaySoundWithRandomVariation(AudioClip clip, float minVolume, float maxVolume)
    {
        audioSource.PlayOneShot(clip, Random.Range(minVolume, maxVolume));
    }
}
