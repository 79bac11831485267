/*
 * Plays a rotating vignette clip whenever the time manager reports a new block event and stops
 * playback on other events. Both are skipped while no teachers exist or time is fast-forwarding.
 * It also plays win or lose clips and acts as a music producer whose volume MetaSoundManager
 * scales against a 0.4 maximum.
 */
using UnityEngine;
 
[RequireComponent (typeof (AudioSource))]
public class MusicManager : MonoBehaviour, IMusicProducer
{
    [Header("Vingettes")]
    public AudioClip[] vingettes;
     
    int vcount = 0;
     
    [Header("Win/Lose")]
    public AudioClip win;
    public AudioClip lose;
     
    AudioSource audioSource;
 
    public static MusicManager instance;
 
    // Use this for initialization
    void Awake ()
    {
        instance = this;
    }
 
    void OnEnable() {
        // The audio source is fetched before the TimeManager check, so volume and pause calls work
        // even when the subscription is skipped.
        audioSource = GetComponent<AudioSource> ();
        if (TimeManager.instance == null)
            return;
         
        TimeManager.instance.newEvent += playClip;
    }

    // The time manager may wake after this one: subscribe once it is there, and once only.
    void Start() {
        OnDisable();
        OnEnable();
    }
     
    //Need check or it queues up null reference exeptions
    void OnDisable() {
        if (TimeManager.instance == null)
            return;
         
        TimeManager.instance.newEvent -= playClip;
    }

    void playClip()
    {
        if (TeacherManager.instance.teachers.Count == 0)
            return;

        if (TimeManager.instance.isFastFoward)
        {
            return;
        }

        SchoolEventType evt = TimeManager.instance.currentEvent;

        if (SchoolEvent.isBlock(evt))
        {
            // Clips play in order and wrap around: with three vignettes the sequence is 0, 1, 2,
            // 0.
            audioSource.PlayOneShot(vingettes[vcount]);
            vcount++;
        
            if (vcount >= vingettes.Length)
                vcount = 0;
        } else if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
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

    public void WinLose(bool isWin)
    {
        AudioClip song = isWin ? win : lose;
        audioSource.PlayOneShot(song);
    }
}
