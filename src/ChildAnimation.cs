/*
 * Fires a child's sit and unseat animation triggers and plays footstep and chair sounds through
 * the AudioSource found on a parent object in Start.
 */
using UnityEngine;

public class ChildAnimation : StudentAnimation
{
	private AudioSource audioSource;

	private void Start()
	{
		audioSource = GetComponentInParent<AudioSource>();
	}

	public void Footstep()
	{
		audioSource.PlayOneShot(ChildSoundManager.instance.footstep());
	}

	public override void Sit()
	{
		animator.SetTrigger("sit");
		SnapToChair();
		DeskManager.instance.ChairNoise(audioSource);
	}

	public override void Unseat()
	{
		animator.SetTrigger("unseat");
		DeskManager.instance.ChairNoise(audioSource);
	}
}
