/*
 * Plays one-shot clips through an assigned audio source.
 */
using UnityEngine;

public abstract class SchoolAgentSounds : MonoBehaviour {

	public AudioSource audioSource;

	public void Play(AudioClip audio)
	{
		audioSource.PlayOneShot (audio);
	}
}
