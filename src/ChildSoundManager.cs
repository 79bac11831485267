/*
 * Holds the clips for child footsteps, toilet and morph sounds, and publishes the instance in
 * Awake so other code can fetch clips through it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChildSoundManager : MonoBehaviour
{
    public static ChildSoundManager instance;

    [Header("Footsteps")]
    public List<AudioClip> footsteps = new List<AudioClip>();

    [Header("Toilet")]
    public List<AudioClip> toilet = new List<AudioClip>();

    [Header("Morph")]
    public AudioClip childToPineappleMorph;
    public AudioClip pineappleToChildMorph;

    void Awake()
    {
        instance = this;
    }

    public AudioClip footstep() {
        // Upper bound is exclusive, so every clip can be chosen. An empty list makes this indexer
        // throw.
        return(footsteps[UnityEngine.Random.Range(0, footsteps.Count)]);
    }
}
