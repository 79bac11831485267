/*
 * Plays the pause-screen music on its own audio source, with inverted calls: Pause starts the
 * music when the game pauses and UnPause stops it. Awake loads the clip without playing it, and
 * volume is scaled against a 0.4 maximum.
 */
using UnityEngine;
 
[RequireComponent (typeof (AudioSource))]
public class PauseMusicManager : MonoBehaviour, IMusicProducer
{
    public static PauseMusicManager instance;
 
    AudioSource audioSource;
 
    public AudioClip pauseMusic;
 
    // Use this for initialization
    void Awake () {
        instance = this;
         
        audioSource = GetComponent<AudioSource> ();
        audioSource.clip = pauseMusic;
        audioSource.Pause ();
    }
     
    public void Pause() {
        audioSource.Play ();
    }
     
    public void UnPause() {
        audioSource.Pause ();
    }

    public float GetMaxVolume()
    {
        return .4f;
    }

    public void SetVolumeTo(float amount)
    {
        audioSource.volume = amount;
    }

    public AudioSource GetAudioSource()
    {
        return audioSource;
    }
}
