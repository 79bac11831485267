/*
 * Supplies an adult character's animator and footstep sounds, picking the male or female list by
 * the subclass's gender.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public abstract class AdultRig : MonoBehaviour
{
	#region Variables
	Animator _animator;
	[HideInInspector]
	public AudioSource audioSource;
	#endregion

	#region Properties
	public Animator anim {
		get { return _animator; }
	}
	#endregion

	#region Abstract Methods
	protected abstract Gender GetGender ();
	#endregion

	#region Virtual Methods

	protected virtual List<AudioClip> GetFootsteps ()
	{
		Gender gender = GetGender ();
		if (gender.Equals (Gender.m)) {
			return TeacherSoundManager.instance.footstepsMale;
		}
		return TeacherSoundManager.instance.footstepsFemale;
	}

	public void Walk ()
	{
		// The integer Random.Range excludes its maximum, so the index stays in range; an empty
		// list would throw.
		audioSource.PlayOneShot (GetFootsteps () [Random.Range (0, GetFootsteps ().Count)]);
	}

	#endregion

	#region Unity Methods

	protected virtual void Start ()
	{
		// Found on this object or a parent.
		audioSource = GetComponentInParent<AudioSource> ();
		_animator = GetComponent<Animator> ();
	}
	#endregion
}
