/*
 * Holds the audio clips for teachers: footstep lists split by gender, and one clip for each spell.
 * The clips are set in the inspector, and Awake stores the component in instance so that other
 * code can reach them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeacherSoundManager : MonoBehaviour
{
    public static TeacherSoundManager instance;

    [Header("Footsteps")]
    public List<AudioClip> footstepsMale = new List<AudioClip>();
    public List<AudioClip> footstepsFemale = new List<AudioClip>();

    [Header("Spells")]
    public AudioClip memorizer;
    public AudioClip televiser;
    public AudioClip fizzle;
    public AudioClip aquilizer;
    public AudioClip chandrasekhar;
    public AudioClip covalency;
    public AudioClip iambic;
    public AudioClip invisibleHand;
    public AudioClip reddPraLaundeyat;
    public AudioClip trigPing;

    void Awake()
    {
        instance = this;
    }
}
