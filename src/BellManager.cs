/*
 * Plays school bell sounds and a new-day fanfare through the AudioSource that the RequireComponent
 * attribute guarantees. Awake caches that source and publishes the static instance. Start then
 * subscribes handlers to the shared SchoolEvent.EventActionMap, so playback is driven by school
 * events. It also exposes volume control through IMusicProducer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Scenario;

[RequireComponent(typeof(AudioSource))]
public class BellManager : MonoBehaviour, IMusicProducer
{
    public AudioClip newDay;
    public List<AudioClip> bells = new List<AudioClip>();
    /// <summary>
    /// Assigned in Awake, so other scripts can reach it from their Start methods or later.
    /// </summary>
    public static BellManager instance;
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Without a TimeManager in the scene no handlers are subscribed, and school events never
        // ring bells.
        if (TimeManager.instance == null) return;
        SchoolEvent.EventActionMap[SchoolEventType.Recess] += Ring;
        SchoolEvent.EventActionMap[SchoolEventType.MidClass] += Ring;
        SchoolEvent.EventActionMap[SchoolEventType.SwitchClass] += Ring;
        SchoolEvent.EventActionMap[SchoolEventType.ClassDone] += Ring;
        SchoolEvent.EventActionMap[SchoolEventType.Dismissal] += Ring;
        SchoolEvent.EventActionMap[SchoolEventType.SummoningElevator] += Ring;
        SchoolEvent.EventActionMap[SchoolEventType.CafeteriaAssignment] += Ring;
        // Lunch is routed to the fanfare, not to a random bell.
        SchoolEvent.EventActionMap[SchoolEventType.Lunch] += NewDayFanfare;
    }

    void Ring(SchoolEvent e)
    {
        // Range(int, int) excludes its upper bound, so with 3 clips it picks index 0, 1 or 2. An
        // empty list yields 0, and the indexer throws.
        audioSource.PlayOneShot(bells[Random.Range(0, bells.Count)]);
    }

    void NewDayFanfare(SchoolEvent e)
    {
        // Assigns the clip and calls Play, which replaces whatever clip the source was playing.
        // Bells are played with PlayOneShot and overlap instead.
        audioSource.clip = newDay;
        audioSource.Play();
    }

    public void ForceFanfare()
    {
        // The event argument is never read, so a default value is enough.
        NewDayFanfare(default(SchoolEvent));
    }

    public float GetMaxVolume()
    {
        return 0.25f;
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
