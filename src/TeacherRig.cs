/*
 * Sound and anatomy rig for a teacher model: it finds the Teacher above it in Start, reports that
 * teacher's gender to the base rig, and plays the teacher clips through the inherited audio
 * source.
 */
using UnityEngine;

[RequireComponent(typeof(CoValence))]
[RequireComponent(typeof(QuantificationAnimation))]
[RequireComponent(typeof(MemorizerAnimation))]
[RequireComponent(typeof(IambicSynecdoche))]
[RequireComponent(typeof(Televiser))]
public class TeacherRig : AdultRig {

    [Header("Anatomy")]
    public Transform rightHand;
    public Transform leftHand;
    public Transform jaw;

    Teacher teacher;

    AudioClip memorizer { get { return TeacherSoundManager.instance.memorizer; } }
    AudioClip televiser { get { return TeacherSoundManager.instance.televiser; } }
    AudioClip fizzle { get { return TeacherSoundManager.instance.fizzle; } }

    protected override void Start () {
        base.Start();
        // Set in Start, so GetGender depends on Start having run.
        teacher = GetComponentInParent<Teacher>();
    }

    protected override Gender GetGender()
    {
        return teacher.gender;
    }

    public void Memorizer()
    {
        // The clip is read from the sound manager on each call.
        audioSource.PlayOneShot(memorizer);
    }

    public void Televiser()
    {
        audioSource.PlayOneShot(televiser);
    }

    public void Fizzle()
    {
        audioSource.PlayOneShot(fizzle);
    }
}
