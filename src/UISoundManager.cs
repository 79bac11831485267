/*
 * Plays the interface's sound clips as one-shots on one AudioSource. Callers pass Play a clip from
 * the grouped fields, and each of the four selection lists returns a random clip per call. As an
 * ISoundProducer it reports a fixed maximum volume and lets the source's volume be set, which
 * scales every one-shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISoundManager : MonoBehaviour, ISoundProducer
{
    public static UISoundManager instance;

    public AudioSource audioSource;

    [Header("Panels")]
    public AudioClip openPanel;
    public AudioClip hidePanel;
    public AudioClip menuButton;
    public AudioClip coolClick;
    public AudioClip checkBox;
    public AudioClip sort;
    public AudioClip apply;
    public AudioClip pin;
    public AudioClip notification;
    public AudioClip sunset;

    [Header("Teachers")]
    public AudioClip hire;
    public AudioClip fireTeacher;
    public AudioClip cannotHire;
    public AudioClip learnSpell;
    public AudioClip cannotLearn;
    public AudioClip selectSpell;
    public AudioClip cancelSupply;
    public AudioClip ramRecharged;
    public AudioClip rts;
    public AudioClip target;

    [Header("Tutorial")]
    public AudioClip tutorialWindow;
    public AudioClip tutorialSkip;

    [Header("Fruitbol")]
    public AudioClip floodlight;

    [Header("Selection")]
    public AudioClip pineappleSelect;
    public List<AudioClip> sethSelect = new List<AudioClip>();
    public List<AudioClip> amandaSelect = new List<AudioClip>();
    public List<AudioClip> alterSelect = new List<AudioClip>();
    public List<AudioClip> watkinsSelect = new List<AudioClip>();

    void Awake()
    {
        instance = this;
    }

    public void Play(AudioClip clip, float volume = 1f)
    {
        // PlayOneShot lets clips overlap instead of cutting one off. Volume multiplies the
        // source's own volume, so 0.5 at a source volume of 0.8 plays at 0.4.
        audioSource.PlayOneShot(clip, volume);
    }

    public AudioClip SethSelectSound() { return RandomClip(sethSelect); }

    public AudioClip AmandaSelectSound() { return RandomClip(amandaSelect); }

    public AudioClip AlterSelectSound() { return RandomClip(alterSelect); }

    public AudioClip WatkinsSelectSound() { return RandomClip(watkinsSelect); }

    AudioClip RandomClip(List<AudioClip> clips)
    {
        // The integer Random.Range leaves out its maximum, so a list of 3 gives index 0, 1 or 2.
        // Each list needs at least one clip: an empty one gives index 0 and indexing throws.
        return clips[Random.Range(0, clips.Count)];
    }

    public float GetMaxVolume()
    {
        return 1f;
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
